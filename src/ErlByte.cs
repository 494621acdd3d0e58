/// <summary>
/// A small integer 0..255 (tag 97, one byte).
/// </summary>
public class ErlByte : ErlType
{
    public byte Value;

    public ErlByte() : base(97)
    {
    }

    public ErlByte(byte value) : base(97)
    {
        Value = value;
    }

    public override string getValueString()
    {
        return Value.ToString();
    }

    public override void bytesRead(ByteBuffer data)
    {
        // Skips the tag byte.
        data.readUnsignedByte();
        // The read is unsigned, so a byte 200 comes back as 200.
        Value = (byte)data.readUnsignedByte();
    }

    public override void bytesWrite(ByteBuffer data)
    {
        data.writeByte(tag);
        // writeByte keeps only the low eight bits of its argument.
        data.writeByte(Value);
    }
}
