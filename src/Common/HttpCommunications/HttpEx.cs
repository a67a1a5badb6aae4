/*
 * Fetches a URL with a blocking GET and returns the response body decoded as UTF-8.
 */
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ConvenientLib.Common.HttpCommunications
{
    /// <summary>
    /// HTTP 통신 클래스
    /// </summary>
    public class HttpEx
    {
        public static string Get(string url)
        {
            // Sets TLS 1.2 for the whole process on every call, not only for this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            string result = string.Empty;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            // The timeout is 10000 ms. GetResponse throws WebException on timeout and on error
            // statuses, so no error body is returned.
            request.Timeout = 10000;
            // Every request carries this fixed Authorization header.
            request.Headers.Add("Authorization", "BASIC YOUR_CREDENTIALS");
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                using (var streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    result = streamReader.ReadToEnd();
                }
            }

            return result;
        }
    }
}
