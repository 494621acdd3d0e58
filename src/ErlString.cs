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
        Value = data.readText();
    }

    public override void bytesWrite(ByteBuffer data)
    {
        data.writeByte(tag);
        data.writeText(Value);
    }
}
