/// <summary>
/// A list [a,b,...] (tag 108, four-byte length, the elements, then the nil tail 106). The empty
/// list is the nil tag alone.
/// </summary>
public class ErlList : ErlType
{
    public ErlType[] Value;

    public ErlList() : base(108)
    {
    }

    public ErlList(ErlType[] value) : base(108)
    {
        Value = value;
    }

    public override string getValueString()
    {
        return "[" + joinValueString(Value) + "]";
    }

    public override void bytesRead(ByteBuffer data)
    {
        if (data.readUnsignedByte() == 106)
        {
            Value = new ErlType[0];
            return;
        }
        Value = new ErlType[data.readInt()];
        for (int i = 0; i != Value.Length; ++i)
        {
            Value[i] = ErlType.read(data);
        }
        data.readUnsignedByte();
    }

    public override void bytesWrite(ByteBuffer data)
    {
        if (Value.Length != 0)
        {
            data.writeByte(tag);
            data.writeInt(Value.Length);
            for (int i = 0; i != Value.Length; ++i)
            {
                Value[i].bytesWrite(data);
            }
        }
        data.writeByte(106);
    }
}
