/// <summary>
/// An atom such as ok or money (tag 100, two-byte length, UTF-8 bytes). Value is the bare name;
/// getValueString gives it in double quotes, as the handlers compare it ("\"ok\"").
/// </summary>
public class ErlAtom : ErlType
{
    public string Value;

    public ErlAtom() : base(100)
    {
    }

    public ErlAtom(string value) : base(100)
    {
        Value = value;
    }

    public override string getValueString()
    {
        return "\"" + Value + "\"";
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
