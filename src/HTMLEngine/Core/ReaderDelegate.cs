/*
 * Callback type that receives a Reader and returns a bool result.
 */
namespace HTMLEngine.Core
{
    internal delegate bool ReaderDelegate(Reader reader);
}
