/// <summary>
/// Declares one method that receives a ByteBuffer for writing bytes.
/// </summary>
public interface ErlBytesWriter
{
    void bytesWrite(ByteBuffer data);
}
