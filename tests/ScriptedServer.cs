using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Client;
namespace Tests
{
    /// <summary>
    /// A listener on 127.0.0.1 that records the request of each connection and answers it with the
    /// next scripted reply; once the replies run out it closes each connection with no reply.
    /// </summary>
    class ScriptedServer
    {
        public List<string> Requests = new List<string>();
        public TestServer Cfg = new TestServer();
        public TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
        public ScriptedServer(params string[] replies)
        {
            Listener.Start();
            Cfg.Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
            Task.Factory.StartNew(() =>
            {
                for (int i = 0; ; i++)
                    using (TcpClient c = Listener.AcceptTcpClient())
                    {
                        Requests.Add(new BinaryReader(c.GetStream()).ReadString());
                        if (i < replies.Length) new BinaryWriter(c.GetStream()).Write(replies[i]);
                    }
            }, TaskCreationOptions.LongRunning);
        }
    }
}
