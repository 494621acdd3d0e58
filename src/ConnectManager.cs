using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the open server connections by address. Everything here runs on the main thread; the
/// connections' reads run on their own threads and are handed over in update.
/// </summary>
public class ConnectManager
{
    private static ConnectManager m_manager = null;

    private List<ErlConnect> m_listConnect = new List<ErlConnect>();

    // 连接成功的回调, 下一帧调用
    private List<CallBackHandle> m_listConnected = new List<CallBackHandle>();

    public static ConnectManager manager()
    {
        if (m_manager == null)
        {
            m_manager = new ConnectManager();
        }
        return m_manager;
    }

    public void init(GameObject obj)
    {
        obj.AddComponent<ErlConnectFactory>();
    }

    /// <summary>
    /// The open connection to ip:port, or a new one connected before this returns. onConnected
    /// runs at the next frame's update, not in here, so the caller can keep the connection
    /// first. A failed connect returns a connection whose socket is not connected, and
    /// onConnected never runs.
    /// </summary>
    public Connect getInstance(string ip, int port, CallBackHandle onConnected)
    {
        ErlConnect connect = find(ip, port);
        if (connect == null)
        {
            connect = new ErlConnect(ip, port);
            if (connect.connect())
            {
                m_listConnect.Add(connect);
                if (onConnected != null)
                {
                    m_listConnected.Add(onConnected);
                }
            }
        }
        return connect;
    }

    /// <summary>
    /// Sends msg on the open connection to ip:port; its reply goes to handle (none expected when
    /// handle is null). arg is not used.
    /// </summary>
    public void sendMessage(string ip, int port, ErlKVMessage msg, ReceiveFun handle, object arg)
    {
        ErlConnect connect = find(ip, port);
        if (connect != null)
        {
            connect.send(msg, handle);
        }
    }

    public void closeAllConnects()
    {
        foreach (ErlConnect connect in m_listConnect)
        {
            connect.close();
        }
        m_listConnect.Clear();
        m_listConnected.Clear();
    }

    /// <summary>
    /// Called by ErlConnectFactory each frame. Works on copies, as the callbacks may open or close
    /// connections.
    /// </summary>
    public void update()
    {
        List<CallBackHandle> listConnected = new List<CallBackHandle>(m_listConnected);
        m_listConnected.Clear();
        foreach (CallBackHandle onConnected in listConnected)
        {
            onConnected();
        }
        foreach (ErlConnect connect in new List<ErlConnect>(m_listConnect))
        {
            connect.update();
        }
    }

    private ErlConnect find(string ip, int port)
    {
        foreach (ErlConnect connect in m_listConnect)
        {
            if (connect.isActive && connect.ip == ip && connect.port == port)
            {
                return connect;
            }
        }
        return null;
    }
}
