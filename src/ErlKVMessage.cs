using System.Collections.Generic;

/// <summary>
/// A message: a command (the request path, e.g. "/zqtx/user_login", or the push name) and
/// key/value pairs in the order they were added. Value holds the values in that order, Keys the
/// keys. A received request or reply holds its serial as the first pair ("serial"), so a reply's
/// own values start at Value[1] while a push's start at Value[0], as the handlers read them.
/// Values are terms (ErlType) when sent; the time-out message also holds a ReceiveFun.
/// </summary>
public class ErlKVMessage
{
    public string Cmd;

    public List<string> Keys = new List<string>();

    public List<object> Value = new List<object>();

    public ErlKVMessage(string cmd)
    {
        Cmd = cmd;
    }

    public void addValue(string key, object value)
    {
        Keys.Add(key);
        Value.Add(value);
    }

    /// <summary>
    /// The value of the first pair with this key, or null when there is none.
    /// </summary>
    public object getValue(string key)
    {
        int index = Keys.IndexOf(key);
        return index < 0 ? null : Value[index];
    }
}
