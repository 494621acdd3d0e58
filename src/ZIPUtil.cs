/*
 * Wraps zlib streams to transform whole byte arrays in memory. Compress writes through a
 * ZOutputStream at Z_NO_COMPRESSION, producing zlib-framed stored data. Decompress uses the
 * level-less ZOutputStream constructor, which inflates its input.
 */
using System.IO;
using zlib;

//压缩和解压缩
public class ZIPUtil
{
    //压缩
    public static byte[] Compress(byte[] inputBytes)
    {
        using (MemoryStream outStream = new MemoryStream())
        {
            using (ZOutputStream outZStream = new ZOutputStream(outStream, zlibConst.Z_NO_COMPRESSION))
            {
                outZStream.Write(inputBytes, 0, inputBytes.Length);
                // finish flushes the remaining output and trailer before ToArray reads the memory
                // stream.
                outZStream.finish();
                return outStream.ToArray();
            }
        }
    }

    //解压
    public static byte[] Decompress(byte[] inputBytes)
    {
        using (MemoryStream outStream = new MemoryStream())
        {
            using (ZOutputStream outZStream = new ZOutputStream(outStream))
            {
                outZStream.Write(inputBytes, 0, inputBytes.Length);
                outZStream.finish();
                return outStream.ToArray();
            }
        }
    }
}
