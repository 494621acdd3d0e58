/*
 * Checks the game's wire codec and the request time-out. The first test writes one ErlKVMessage
 * holding every term kind through a loopback TCP pair, reads it back on the other end, and checks
 * the serial, the command, each value and the end-of-stream result. The second test flips a byte
 * in an encoded frame and expects reading it to fail. The third test shortens ErlConnect.timeOut
 * and leaves a login unanswered, so that the r_timeOut event names the waiting handler.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>The game's own wire format and its time-out path (design.md, "The protocol").</summary>
public class ProtocolTests
{
    [Fact]
    public void EveryTermKindCrossesALoopbackSocket()
    {
        ErlKVMessage msg = new ErlKVMessage("/zqtx/role/get_user");
        msg.addValue("msg", new ErlArray(new ErlType[] {
            new ErlString("教练 Coach"), new ErlInt(-70000), new ErlByte(7), new ErlAtom("ok"),
            new ErlList(new ErlType[] { new ErlArray(new ErlType[] { new ErlAtom("money"), new ErlInt(6000) }) }),
            new ErlList(new ErlType[0]) }));
        msg.addValue("status", new ErlByte(255));

        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint for the
        // client to connect to.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using (TcpClient client = new TcpClient())
        {
            client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                ErlCodec.writeMessage(client.GetStream(), 42, msg);
                int serial;
                // The serial written with the message (42) comes back through the out parameter,
                // apart from the message's own values.
                ErlKVMessage got = ErlCodec.readMessage(server.GetStream(), out serial);

                Assert.Equal(42, serial);
                Assert.Equal("/zqtx/role/get_user", got.Cmd);
                // a reply's handlers read its first value at Value[1], after the serial
                Assert.Same(got.getValue("msg"), got.Value[1]);
                ErlArray array = (ErlArray)got.getValue("msg");
                Assert.Equal("教练 Coach", array.Value[0].getValueString());
                Assert.Equal(-70000, ((ErlInt)array.Value[1]).Value);
                Assert.Equal(7, ((ErlByte)array.Value[2]).Value);
                Assert.Equal("ok", ((ErlAtom)array.Value[3]).Value);
                ErlArray pair = (ErlArray)((ErlList)array.Value[4]).Value[0];
                Assert.Equal("money", ((ErlAtom)pair.Value[0]).Value);
                Assert.Equal("6000", pair.Value[1].getValueString());
                Assert.Empty(((ErlList)array.Value[5]).Value);
                Assert.Equal(255, ((ErlByte)got.getValue("status")).Value);

                client.GetStream().Close();
                // After the client closes its stream, readMessage returns null instead of
                // throwing, and that null is what marks the end of the connection.
                Assert.Null(ErlCodec.readMessage(server.GetStream(), out serial));
            }
        }
        listener.Stop();
    }

    [Fact]
    public void ACorruptedBodyIsRefused()
    {
        MemoryStream stream = new MemoryStream();
        ErlCodec.writeMessage(stream, 1, new ErlKVMessage("role"));
        byte[] frame = stream.ToArray();
        // XOR with 0x5a changes the frame's last body byte. readMessage must notice the change and
        // throw an IOException rather than return a message.
        frame[frame.Length - 1] ^= 0x5a;
        int serial;
        Assert.Throws<IOException>(() => ErlCodec.readMessage(new MemoryStream(frame), out serial));
    }

    [Fact]
    public void AnUnansweredRequestTimesOutWithItsHandler()
    {
        float timeOut = ErlConnect.timeOut;
        // timeOut is a static setting, so it is set to 1 to make the test quick and restored in
        // finally. Otherwise later tests would run with the short time-out.
        ErlConnect.timeOut = 1;
        try
        {
            using (GameRun run = new GameRun("# no reply for the login\n"))
            {
                run.AtLogin();
                ReceiveFun timedOut = null;
                // The handler keeps the receiveFun carried by the time-out event, which is the
                // callback that was waiting on the unanswered request.
                MsgManager.GetSingel().eventSrv.SubscribeEvent("r_timeOut",
                    e => timedOut = (e as tagMsgEvent).msg.getValue("receiveFun") as ReceiveFun);
                run.Do("type AccountInput coach1");
                run.Do("click StartButton");
                Assert.True(run.RunUntil(() => timedOut != null));
                Assert.Equal("OnRecLoginMsg", timedOut.Method.Name);
                // Single shows that the time-out did not resend the login request.
                Assert.Single(run.Requests("/zqtx/user_login"));
            }
        }
        finally
        {
            ErlConnect.timeOut = timeOut;
        }
    }
}
