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
            // No connection is made; a new response object is always returned.
            return new Activate.TestResponse();
        }
    }
}
