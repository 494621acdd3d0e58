/*
 * Computes CRC-32 and Adler-32 checksums over a byte range of a ByteBuffer. A 256-entry lookup
 * table for the reflected CRC polynomial is built once when the class loads, and every CRC32 call
 * reuses it. Both checksum methods first clamp start and len into the buffer. CRC32 bounds them by
 * data.top, while Adler32 bounds them by data.length().
 */
using System;

public class ChecksumUtil
{
    //---------------------init-------------crc32-------------------
    private static UInt32[] crcTable = makeCRCTable();
    /// <summary>
    /// For each byte value n, shifts right eight times and XORs in 0xEDB88320 whenever the bit
    /// shifted out was 1, so entry n holds the CRC remainder of that single byte.
    /// </summary>
    private static UInt32[] makeCRCTable()
    {
        UInt32[] crcTable = new UInt32[256];
        for (UInt32 n = 0; n < 256; n++)
        {
            UInt32 c;
            UInt32 k = n;
            for (c = 0; c < 8; c++)
            {
                if ((k & 1) == 1)
                {
                    k = (0xEDB88320 ^ (k >> 1));
                }
                else
                {
                    k = (k >> 1);
                }
            }
            crcTable[n] = k;
        }

        return crcTable;
    }

    //little endian  （第一个字节是低位) ,start  zero offset,1th . len-->> lengthOFbytes
    public static UInt32 CRC32(ByteBuffer data, UInt32 start, UInt32 len)
    {
        // Clamping: a start past the end becomes the end, len 0 means "to the end", and an
        // overlong len is cut. Example: top=10, start=4, len=0 gives len=6.
        if (start >= data.top)
        {
            start = (UInt32)data.top;
        }
        if (len == 0)
        {
            len = (UInt32)data.top - start;
        }
        if (len + start > data.top)
        {
            len = (UInt32)data.top - start;
        }

        // Standard table-driven CRC-32: the register starts at all ones, each byte indexes the
        // table with the low 8 bits, and the result is inverted on return.
        UInt32 crc = 0xffffffff;
        for (UInt32 pos = start; pos < (start + len); pos++)
        {
            crc = crcTable[(crc ^ data.getArray()[pos]) & 0xff] ^ (crc >> 8);
        }

        return crc ^ 0xFFFFFFFF;
    }

    // 包自校验--32位
    static public UInt32 Adler32(ByteBuffer data)
    {
        return Adler32(data, 0, 0);
    }

    /*
     * Adler32算法将字符串的每一个字符的ASCII码累加，然后通过取模得到一个整数。
s1    =  字符串所有字符的Ascii码之和 % 65521
s2    =  (字符串第1个字符的Ascii码值 + 第2个字符的Ascii码值 + ... + 第n个字符的Ascii码值)%65521
adler32    =  s2 * 65536 + s1
另外：65536等于2的16次幂；65521是小于216次幂的最大素数(素数是指：只能被1和自身整除的正整数(1不是素数))；

根据上面的计算方式，会发现字符的顺序不同，只会影响s2的结果，即只是参数d的值会不同。当字符串比较长时，就很可能会发生冲突

Adler-32算法是Mark Adler开发出来的，作为同级zlib与zip数据格式校验的一部分。Adler-32算法的实现是一种CRC（循环冗余校验），要比传统CRC运行速度快，可靠性却不逊于CRC-32。

深入研究使用Adler-32更详细的信息可从RFC 1950查到。
     */
    // 包自校验--32位
    static public UInt32 Adler32(ByteBuffer data, UInt32 start, UInt32 len)
    {
        if (start >= data.length())
        {
            start = (UInt32)data.length();
        }
        if (len == 0)
        {
            len = (UInt32)data.length() - start;
        }
        if (len + start > data.length())
        {
            len = (UInt32)data.length() - start;
        }

        UInt32 Base = 65521;	// largest prime smaller than 65536
        // sum1 starts at 1, so an empty range returns 1.
        UInt32 sum1 = 1;
        UInt32 sum2 = 0;
        UInt32 pos;
        for (pos = start; pos < (start + len); pos++)
        {
            sum1 = (sum1 + data.toArray()[pos]) % Base;
            sum2 = (sum1 + sum2) % Base;
        }

        // sum2 goes in the high 16 bits and sum1 in the low 16; each is already below 65521.
        return (sum2 << 16) | sum1;
    }
}
