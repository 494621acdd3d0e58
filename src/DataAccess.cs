/// <summary>
/// Holds the handler of every message that answers no request: pushes and request time-outs
/// ("r_timeOut"). MsgManager sets it to its ReceiveMsg.
/// </summary>
public class DataAccess
{
    private static DataAccess m_instance = null;

    public ReceiveFun defaultHandle = null;

    public static DataAccess getInstance()
    {
        if (m_instance == null)
        {
            m_instance = new DataAccess();
        }
        return m_instance;
    }
}
