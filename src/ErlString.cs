using System.Text;

/// <summary>
/// A string (tag 107, two-byte length, UTF-8 bytes). getValueString gives the text unquoted.
/// </summary>
public class ErlString : ErlType
{
    public string Value;

    public ErlString() : base(107)
    {
    }

    public ErlString(string value) : base(107)
    {
        Value = value;
    }

    public override string getValueString()
    {
        return Value;
    }

    public override void bytesRead(ByteBuffer data)
    {
        data.readUnsignedByte();
        Value = Encoding.UTF8.GetString(data.readBytes(data.readUnsignedShort()));
    }

    public override void bytesWrite(ByteBuffer data)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(Value);
        data.writeByte(tag);
        data.writeShort(bytes.Length);
        data.writeBytes(bytes);
    }
}
