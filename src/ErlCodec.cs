using System.IO;

/// <summary>
/// Writes and reads whole messages on a stream; the game's connection and the server stand-in
/// both use it.
/// Frame: [4-byte length of what follows][4-byte serial][4-byte CRC32 of body][body], integers
/// big-endian. Body: the term {Cmd, [{key, Value}, ...]} with Cmd an ErlString and each key an
/// ErlAtom (tags in ErlType). Serial: a request's number, repeated by its reply; 0 for a push,
/// which answers no request. Reading a message with a serial adds it as the first pair, "serial".
/// </summary>
public class ErlCodec
{
    public static void writeMessage(Stream s, int serial, ErlKVMessage msg)
    {
        ErlType[] pairs = new ErlType[msg.Keys.Count];
        for (int i = 0; i != pairs.Length; ++i)
        {
            pairs[i] = new ErlArray(new ErlType[] { new ErlAtom(msg.Keys[i]), (ErlType)msg.Value[i] });
        }
        ByteBuffer body = new ByteBuffer();
        new ErlArray(new ErlType[] { new ErlString(msg.Cmd), new ErlList(pairs) }).bytesWrite(body);

        ByteBuffer frame = new ByteBuffer();
        frame.writeInt(8 + body.length());
        frame.writeInt(serial);
        frame.writeInt((int)ChecksumUtil.CRC32(body, 0, 0));
        frame.writeBytes(body.toArray());
        s.Write(frame.getArray(), 0, frame.length());
        s.Flush();
    }

    /// <summary>
    /// The next message, or null when the stream ends. A body whose checksum does not match
    /// throws an IOException.
    /// </summary>
    public static ErlKVMessage readMessage(Stream s, out int serial)
    {
        serial = 0;
        byte[] head = readFully(s, 4);
        if (head == null)
        {
            return null;
        }
        byte[] rest = readFully(s, new ByteBuffer(head).readInt());
        if (rest == null)
        {
            return null;
        }
        ByteBuffer frame = new ByteBuffer(rest);
        serial = frame.readInt();
        uint crc = (uint)frame.readInt();
        if (ChecksumUtil.CRC32(frame, 8, 0) != crc)
        {
            throw new IOException("message checksum mismatch");
        }

        ErlArray body = ErlType.read(frame) as ErlArray;
        ErlKVMessage msg = new ErlKVMessage((body.Value[0] as ErlString).Value);
        if (serial != 0)
        {
            msg.addValue("serial", new ErlInt(serial));
        }
        foreach (ErlType pair in (body.Value[1] as ErlList).Value)
        {
            ErlArray kv = pair as ErlArray;
            msg.addValue((kv.Value[0] as ErlAtom).Value, kv.Value[1]);
        }
        return msg;
    }

    // null when the stream ends before len bytes
    private static byte[] readFully(Stream s, int len)
    {
        byte[] data = new byte[len];
        int read = 0;
        while (read < len)
        {
            int n = s.Read(data, read, len - read);
            if (n <= 0)
            {
                return null;
            }
            read += n;
        }
        return data;
    }
}
