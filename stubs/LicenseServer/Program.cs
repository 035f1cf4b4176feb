// Stand-in for the licence server, which can't be had here. It holds no active code: a check gets
// notActiveState and every other request is refused. It never grants anything.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
namespace LicenseServer
{
    class Program
    {
        /// <summary>
        /// Listens on 127.0.0.1, port 11024 or the port given, and answers one request a connection
        /// until stopped.
        /// </summary>
        static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 11024);
            listener.Start();
            Console.WriteLine("Listening on " + listener.LocalEndpoint);
            while (true)
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    string request;
                    // A connection that closes with no request, as a connection test does, is let go.
                    try { request = new BinaryReader(c.GetStream()).ReadString(); }
                    catch (IOException) { continue; }
                    Console.WriteLine(request);
                    string kind = request.Split(';')[0];
                    new BinaryWriter(c.GetStream()).Write(kind == "check" ? "check;operationSucceeded;;notActiveState;" : kind + ";operationFailed;ActivationError");
                }
            }
        }
    }
}
