/// <summary>
/// A 32-bit signed integer (tag 98, four bytes big-endian).
/// </summary>
public class ErlInt : ErlType
{
    public int Value;

    public ErlInt() : base(98)
    {
    }

    public ErlInt(int value) : base(98)
    {
        Value = value;
    }

    public override string getValueString()
    {
        return Value.ToString();
    }

    public override void bytesRead(ByteBuffer data)
    {
        data.readUnsignedByte();
        // Four bytes are read most significant first. For example, 0,0,1,2 gives 258.
        Value = data.readInt();
    }

    public override void bytesWrite(ByteBuffer data)
    {
        data.writeByte(tag);
        // Written most significant byte first, so a negative value keeps its two's-complement
        // bits.
        data.writeInt(Value);
    }
}
