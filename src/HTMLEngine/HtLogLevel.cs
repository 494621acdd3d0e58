/*
 * Log severity levels ordered by value, from Debug at 0 up to Error at 3.
 */
namespace HTMLEngine
{
    public enum HtLogLevel
    {
        Debug = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
    }
}
