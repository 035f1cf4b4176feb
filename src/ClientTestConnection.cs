using System.Net.Sockets;
namespace Client
{
   public  class ClientTestConnection:Client
    {
        public ClientTestConnection(SerwerConfiguaration cfg) : base(cfg) { }
        /// <summary>
        /// Sprawdza połączenie z serwerem.
        /// </summary>
        /// <returns>Odpowiedź z wykorzystaniem wyjątku.</returns>
        public Activate.TestResponse Test()
        {
            // A refused connection is put in es; any other socket error is thrown.
            Activate.TestResponse ret = new Activate.TestResponse();
            try { this.connect(); }
            catch (SocketException ex) when (ex.SocketErrorCode == SocketError.ConnectionRefused) { ret.es = new Activate.ConectionError(); }
            finally { this.disconnect(); }
            return ret;
        }
    }
}
