// Stand-in for the game's server: listens on 127.0.0.1, decodes each request with the game's own
// protocol classes, prints it, and answers it from the reply files. It holds no game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class Request
    {
        public int Port;
        public ErlKVMessage Message;

        public string Path { get { return Message.Cmd; } }

        /// <summary>The request's value under key, as Erlang text ("coach1" for a string).</summary>
        public string Text(string key)
        {
            object value = Message.getValue(key);
            return value == null ? null : ReplyBook.ToText(value);
        }
    }

    public class StandInServer : IDisposable
    {
        private readonly ReplyBook m_book;
        private readonly TextWriter m_log;
        private readonly List<TcpListener> m_listeners = new List<TcpListener>();
        private readonly List<TcpClient> m_clients = new List<TcpClient>();
        private readonly List<Request> m_received = new List<Request>();

        public StandInServer(ReplyBook book, TextWriter log)
        {
            m_book = book;
            m_log = log;
        }

        /// <summary>The requests received so far, in order.</summary>
        public List<Request> Received
        {
            get { lock (m_received) { return new List<Request>(m_received); } }
        }

        public void Listen(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            m_listeners.Add(listener);
            new Thread(() => AcceptLoop(listener, port)) { IsBackground = true }.Start();
        }

        private void AcceptLoop(TcpListener listener, int port)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (m_clients) { m_clients.Add(client); }
                    new Thread(() => Serve(client, port)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        private void Serve(TcpClient client, int port)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    int serial;
                    ErlKVMessage msg = ErlCodec.readMessage(stream, out serial);
                    if (msg == null)
                    {
                        break;
                    }
                    lock (m_received) { m_received.Add(new Request { Port = port, Message = msg }); }
                    Log(port + " < " + Describe(msg));
                    Reply reply = m_book.Next(msg.Cmd);
                    if (reply == null)
                    {
                        Log(port + "   no reply line for " + msg.Cmd + ": no answer");
                        continue;
                    }
                    lock (m_clients)
                    {
                        ErlCodec.writeMessage(stream, serial, reply.Answer);
                        Log(port + " > " + Describe(reply.Answer));
                        foreach (ErlKVMessage push in reply.Pushes)
                        {
                            ErlCodec.writeMessage(stream, 0, push);
                            Log(port + " > push " + Describe(push));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // the game closed the connection
            }
            lock (m_clients) { m_clients.Remove(client); }
            client.Close();
        }

        /// <summary>Sends a push to every game connected now.</summary>
        public void Push(ErlKVMessage msg)
        {
            lock (m_clients)
            {
                foreach (TcpClient client in m_clients)
                {
                    ErlCodec.writeMessage(client.GetStream(), 0, msg);
                    Log(" > push " + Describe(msg));
                }
            }
        }

        private static string Describe(ErlKVMessage msg)
        {
            string text = msg.Cmd;
            foreach (string key in msg.Keys)
            {
                if (key == "serial")
                {
                    continue;
                }
                text += " " + key + "=" + ReplyBook.ToText(msg.getValue(key));
            }
            return text;
        }

        private void Log(string line)
        {
            if (m_log != null)
            {
                lock (m_log) { m_log.WriteLine(line); m_log.Flush(); }
            }
        }

        public void Dispose()
        {
            foreach (TcpListener listener in m_listeners)
            {
                listener.Stop();
            }
            lock (m_clients)
            {
                foreach (TcpClient client in m_clients)
                {
                    client.Close();
                }
            }
        }
    }
}
