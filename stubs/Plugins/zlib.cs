// Stands in for zlib.NET (ComponentAce): zlib.ZOutputStream and zlib.zlibConst as src/ZIPUtil.cs
// uses them, handing on to System.IO.Compression.ZLibStream (zlib header + Adler-32 trailer).
using System;
using System.IO;
using System.IO.Compression;

namespace zlib
{
    public sealed class zlibConst
    {
        public const int Z_NO_COMPRESSION = 0;
    }

    /// <summary>
    /// With a level, what is written is deflated into the output stream; without one, what is
    /// written is zlib data that finish() inflates into the output stream.
    /// </summary>
    public class ZOutputStream : IDisposable
    {
        private readonly Stream m_out;
        private ZLibStream m_deflater;
        private MemoryStream m_compressed;
        private bool m_bFinished;

        public ZOutputStream(Stream output)
        {
            m_out = output;
            m_compressed = new MemoryStream();
        }

        public ZOutputStream(Stream output, int level)
        {
            m_out = output;
            CompressionLevel compression = level == 0 ? CompressionLevel.NoCompression
                : level == 1 ? CompressionLevel.Fastest
                : level == 9 ? CompressionLevel.SmallestSize
                : CompressionLevel.Optimal;
            m_deflater = new ZLibStream(output, compression, true);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (m_deflater != null)
            {
                m_deflater.Write(buffer, offset, count);
            }
            else
            {
                m_compressed.Write(buffer, offset, count);
            }
        }

        /// <summary>
        /// Writes everything still pending to the output stream: the deflate end and trailer, or
        /// the inflated data.
        /// </summary>
        public void finish()
        {
            if (m_bFinished)
            {
                return;
            }
            m_bFinished = true;
            if (m_deflater != null)
            {
                m_deflater.Dispose();
            }
            else
            {
                m_compressed.Position = 0;
                using (ZLibStream inflater = new ZLibStream(m_compressed, CompressionMode.Decompress))
                {
                    inflater.CopyTo(m_out);
                }
            }
            m_out.Flush();
        }

        /// <summary>
        /// Finishes and closes the output stream, as zlib.NET's Close does.
        /// </summary>
        public void Dispose()
        {
            finish();
            m_out.Close();
        }
    }
}
