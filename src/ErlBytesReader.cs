/// <summary>
/// Declares one method that receives a ByteBuffer for reading bytes.
/// </summary>
public interface ErlBytesReader
{
    void bytesRead(ByteBuffer data);
}
