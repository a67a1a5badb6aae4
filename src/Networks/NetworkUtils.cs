using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ConvenientLib.Networks
{
    public static class NetworkUtils
    {
        public static IPAddress GetLocalIpAddress()
        {
            return Dns.GetHostEntry(Dns.GetHostName()).AddressList.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork).FirstOrDefault();
        }

        public static void DownloadFile(string url, string fileName)
        {
            using (var client = new WebClient())
            {
                client.DownloadFile(url, fileName);
            }
        }
    }
}
