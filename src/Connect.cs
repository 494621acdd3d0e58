/// <summary>
/// A connection to a server, as a message handler is given it (ReceiveFun). ErlConnect is the one
/// kind there is.
/// </summary>
public class Connect
{
}
