/// <summary>
/// A tuple {a,b,...} (tag 105, four-byte arity, then the elements).
/// </summary>
public class ErlArray : ErlType
{
    public ErlType[] Value;

    public ErlArray() : base(105)
    {
    }

    public ErlArray(ErlType[] value) : base(105)
    {
        Value = value;
    }

    public override string getValueString()
    {
        return "{" + joinValueString(Value) + "}";
    }

    public override void bytesRead(ByteBuffer data)
    {
        // Skips the tag byte that ErlType.read has already checked.
        data.readUnsignedByte();
        // The arity takes four bytes. Each element is read by its own tag, so nested tuples and
        // lists recurse.
        Value = new ErlType[data.readInt()];
        for (int i = 0; i != Value.Length; ++i)
        {
            Value[i] = ErlType.read(data);
        }
    }

    public override void bytesWrite(ByteBuffer data)
    {
        data.writeByte(tag);
        // For example, {a,b} writes 105, then 0,0,0,2, then each element.
        data.writeInt(Value.Length);
        for (int i = 0; i != Value.Length; ++i)
        {
            Value[i].bytesWrite(data);
        }
    }
}
