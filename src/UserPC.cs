using System.Net;
using System.Net.NetworkInformation;
namespace UserPC
{
    public class HostName
    {
        public override string ToString() { return Dns.GetHostName(); }
    }
    /// <summary>
    /// Identifies this computer by the physical address of its first network adapter that has one,
    /// or by its host name where none has.
    /// </summary>
    public class PCID
    {
        public override string ToString()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                string mac = ni.GetPhysicalAddress().ToString();
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac != "") return mac;
            }
            return Dns.GetHostName();
        }
    }
}
