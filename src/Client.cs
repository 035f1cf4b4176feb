/*
 * Base for the request clients: it keeps the server configuration, opens a TcpClient to its Ip and
 * Port in connect, and closes it in disconnect.
 */
using System.Net.Sockets;
namespace Client
{
  public class Client
    {
        protected TcpClient _connection;
        protected SerwerConfiguaration _cfg;
        private Client() { if (_cfg == null) _cfg = new SzansaServer(); }
        protected Client(SerwerConfiguaration cfg) { _cfg = cfg; }
        protected void connect() { _connection = new TcpClient(_cfg.Ip, _cfg.Port); }
        protected void disconnect() { if (_connection != null) _connection.Close(); }
  };
}
