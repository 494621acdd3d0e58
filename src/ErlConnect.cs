using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// A TCP connection to the game server speaking ErlCodec. A background thread reads and queues
/// the messages; update (main thread, each frame) routes them: a reply to the handler of its
/// request through the global event GLOBAL_EVENT_REC_MSG (MsgCommunicationsPanel calls it), a
/// push to DataAccess.defaultHandle, and a request unanswered after timeOut seconds to
/// defaultHandle as an "r_timeOut" message holding the handler under "receiveFun".
/// </summary>
public class ErlConnect : Connect
{
    // 请求超时(秒)
    public static float timeOut = 10.0f;

    // 连接超时(毫秒)
    private const int CONNECT_TIMEOUT = 3000;

    private class tagRequest
    {
        public int serial;
        public ReceiveFun fun;
        public float fSendTime;
    }

    public Socket socket;

    // true from a successful connect until close or a drop
    public volatile bool isActive = false;

    public string ip;
    public int port;

    private NetworkStream m_stream = null;
    private int m_serial = 0;
    private List<tagRequest> m_listRequest = new List<tagRequest>();

    // filled by the read thread: serial and message; a null message marks the end of the stream
    private Queue<KeyValuePair<int, ErlKVMessage>> m_received = new Queue<KeyValuePair<int, ErlKVMessage>>();

    public ErlConnect(string ip, int port)
    {
        this.ip = ip;
        this.port = port;
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    }

    /// <summary>
    /// Connects, waiting at most CONNECT_TIMEOUT, and starts the read thread. False when the
    /// server cannot be reached; the socket is then closed.
    /// </summary>
    public bool connect()
    {
        try
        {
            IAsyncResult result = socket.BeginConnect(ip, port, null, null);
            if (result.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT))
            {
                socket.EndConnect(result);
            }
        }
        catch (Exception)
        {
        }
        if (!socket.Connected)
        {
            socket.Close();
            return false;
        }
        m_stream = new NetworkStream(socket);
        isActive = true;
        Thread thread = new Thread(read);
        thread.IsBackground = true;
        thread.Start();
        return true;
    }

    /// <summary>
    /// Sends msg with the next serial; handle, when not null, waits for the reply.
    /// </summary>
    public void send(ErlKVMessage msg, ReceiveFun handle)
    {
        tagRequest request = new tagRequest();
        request.serial = ++m_serial;
        request.fun = handle;
        request.fSendTime = Time.realtimeSinceStartup;
        if (handle != null)
        {
            m_listRequest.Add(request);
        }
        try
        {
            ErlCodec.writeMessage(m_stream, request.serial, msg);
        }
        catch (Exception)
        {
            // a broken connection ends the read thread too, which reports the drop
        }
    }

    public void close()
    {
        isActive = false;
        socket.Close();
    }

    private void read()
    {
        ErlKVMessage msg;
        do
        {
            int serial = 0;
            try
            {
                msg = ErlCodec.readMessage(m_stream, out serial);
            }
            catch (Exception)
            {
                msg = null;
            }
            lock (m_received)
            {
                m_received.Enqueue(new KeyValuePair<int, ErlKVMessage>(serial, msg));
            }
        }
        while (msg != null);
    }

    /// <summary>
    /// Routes what arrived, in order, then times out old requests. The end of the stream closes
    /// the connection here, after the messages before it were handled (a handler may still
    /// disconnect the socket itself).
    /// </summary>
    public void update()
    {
        while (true)
        {
            KeyValuePair<int, ErlKVMessage> received;
            lock (m_received)
            {
                if (m_received.Count == 0)
                {
                    break;
                }
                received = m_received.Dequeue();
            }

            if (received.Value == null)
            {
                close();
            }
            else if (received.Key == 0)
            {
                defaultHandle(received.Value);
            }
            else
            {
                tagRequest request = m_listRequest.Find(r => r.serial == received.Key);
                if (request != null)
                {
                    m_listRequest.Remove(request);
                    tagGlobalRecMsgEvent evt = new tagGlobalRecMsgEvent();
                    evt.fun = request.fun;
                    evt.connect = this;
                    evt.message = received.Value;
                    Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_REC_MSG, evt);
                }
            }
        }

        float fTime = Time.realtimeSinceStartup;
        foreach (tagRequest request in m_listRequest.FindAll(r => fTime - r.fSendTime >= timeOut))
        {
            m_listRequest.Remove(request);
            ErlKVMessage msg = new ErlKVMessage("r_timeOut");
            msg.addValue("receiveFun", request.fun);
            defaultHandle(msg);
        }
    }

    private void defaultHandle(ErlKVMessage msg)
    {
        ReceiveFun handle = DataAccess.getInstance().defaultHandle;
        if (handle != null)
        {
            handle(this, msg);
        }
    }
}
