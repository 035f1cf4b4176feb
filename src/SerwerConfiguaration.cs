/*
 * Holds the server Ip and Port that Client.connect uses. Both subclasses set port 11024 with a
 * preset host, and both accept an address that replaces the host.
 */
namespace Client
{
    public class SerwerConfiguaration
    {
        public string Ip { get; set; }
        public int Port { get; set; }
    }
    public class TestServer : SerwerConfiguaration
    {
        public TestServer() { Ip = "127.0.0.1";  Port = 11024; }
        public TestServer(string address) { Ip = address;  Port = 11024; }
    }
    public class SzansaServer : SerwerConfiguaration { public SzansaServer(string where) : this() { Ip = where;} public SzansaServer() { Ip = "203.0.113.10"; Port = 11024; } }
}
