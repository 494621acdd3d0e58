using System;
using System.Text;

/// <summary>
/// A growable byte array written at top and read from position, big-endian, as the protocol
/// encodes terms and frames. ChecksumUtil reads top, length(), getArray() and toArray().
/// </summary>
public class ByteBuffer
{
    private byte[] m_array;

    // 已写入的字节数
    public int top = 0;

    // 下一个读取的位置
    public int position = 0;

    public ByteBuffer()
    {
        m_array = new byte[64];
    }

    /// <summary>
    /// Wraps bytes already received: all of them count as written, reading starts at 0.
    /// </summary>
    public ByteBuffer(byte[] data)
    {
        m_array = data;
        top = data.Length;
    }

    public int length()
    {
        return top;
    }

    /// <summary>
    /// The backing array itself; it may be longer than top.
    /// </summary>
    public byte[] getArray()
    {
        return m_array;
    }

    /// <summary>
    /// A copy of the written bytes, 0..top.
    /// </summary>
    public byte[] toArray()
    {
        byte[] data = new byte[top];
        Array.Copy(m_array, data, top);
        return data;
    }

    public void writeByte(int b)
    {
        if (top == m_array.Length)
        {
            Array.Resize(ref m_array, m_array.Length * 2);
        }
        m_array[top++] = (byte)b;
    }

    public void writeShort(int v)
    {
        writeByte(v >> 8);
        writeByte(v);
    }

    public void writeInt(int v)
    {
        writeByte(v >> 24);
        writeByte(v >> 16);
        writeByte(v >> 8);
        writeByte(v);
    }

    public void writeBytes(byte[] data)
    {
        for (int i = 0; i != data.Length; ++i)
        {
            writeByte(data[i]);
        }
    }

    /// <summary>Text as strings and atoms carry it: a two-byte length, then the UTF-8 bytes.</summary>
    public void writeText(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        writeShort(bytes.Length);
        writeBytes(bytes);
    }

    public int readUnsignedByte()
    {
        return m_array[position++];
    }

    public int readUnsignedShort()
    {
        return (readUnsignedByte() << 8) | readUnsignedByte();
    }

    public int readInt()
    {
        return (readUnsignedByte() << 24) | (readUnsignedByte() << 16) | (readUnsignedByte() << 8) | readUnsignedByte();
    }

    public string readText()
    {
        return Encoding.UTF8.GetString(readBytes(readUnsignedShort()));
    }

    public byte[] readBytes(int len)
    {
        byte[] data = new byte[len];
        Array.Copy(m_array, position, data, 0, len);
        position += len;
        return data;
    }
}
