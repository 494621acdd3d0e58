using System.IO;

/// <summary>
/// A term of the message protocol. Each kind writes its tag byte and its data (bytesWrite) and
/// reads them back (bytesRead); the tags follow Erlang's external term format: 97 byte, 98 int,
/// 100 atom, 105 tuple (ErlArray), 106 nil (empty ErlList), 107 string, 108 list.
/// </summary>
public abstract class ErlType : ErlBytesReader, ErlBytesWriter
{
    protected int tag;

    protected ErlType(int tag)
    {
        this.tag = tag;
    }

    /// <summary>
    /// True when the term was of the kind with this tag, e.g. isTag(98) for an ErlInt.
    /// </summary>
    public bool isTag(int tag)
    {
        return this.tag == tag;
    }

    /// <summary>
    /// The value as text: a number as digits, a string as it is, an atom in double quotes
    /// ("ok"), a tuple as {a,b} and a list as [a,b].
    /// </summary>
    public abstract string getValueString();

    public abstract void bytesRead(ByteBuffer data);

    public abstract void bytesWrite(ByteBuffer data);

    /// <summary>
    /// Reads the next term of whatever kind its tag names.
    /// </summary>
    public static ErlType read(ByteBuffer data)
    {
        ErlType term;
        switch (data.getArray()[data.position])
        {
            case 97: term = new ErlByte(); break;
            case 98: term = new ErlInt(); break;
            case 100: term = new ErlAtom(); break;
            case 105: term = new ErlArray(); break;
            case 106:
            case 108: term = new ErlList(); break;
            case 107: term = new ErlString(); break;
            default: throw new IOException("unknown term tag " + data.getArray()[data.position]);
        }
        term.bytesRead(data);
        return term;
    }

    /// <summary>
    /// The terms' texts joined by commas, for tuples and lists.
    /// </summary>
    protected static string joinValueString(ErlType[] terms)
    {
        string[] texts = new string[terms.Length];
        for (int i = 0; i != terms.Length; ++i)
        {
            texts[i] = terms[i].getValueString();
        }
        return string.Join(",", texts);
    }
}
