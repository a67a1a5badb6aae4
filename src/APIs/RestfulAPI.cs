/*
 * Thin JSON-over-HTTP helpers that create a fresh HttpClient for each call and dispose of it when
 * the call ends. GetAsync returns the raw body text. PostAsync serializes data with
 * Newtonsoft.Json, sends it, and deserializes the reply into TRes.
 */
using System.Net.Http;
using System.Net.Security;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace ConvenientLib.APIs
{
    /// <summary>
    /// RESTFul API 클래스
    /// </summary>
    public class RestfulAPI
    {
        /// <summary>
        /// GET 요청
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static async Task<string> GetAsync(string url)
        {
            using (var httpClient = new HttpClient())
            {
                // The body is returned whatever the status code, so an error response comes back
                // as ordinary text.
                HttpResponseMessage res =  await httpClient.GetAsync(url);

                return await res.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// POST 요청
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<TRes> PostAsync<TRes>(string url, object data)
        {
            // Passes an empty dictionary because the header loop below enumerates headers without
            // a null check.
            return await PostAsync<TRes>(url, data, new Dictionary<string, string>());
        }

        /// <summary>
        /// POST 요청
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static async Task<TRes> PostAsync<TRes>(string url, object data, Dictionary<string, string> headers)
        {
            using (var httpClient = new HttpClient())
            {
                var str = JsonConvert.SerializeObject(data);
                var stringContent = new StringContent(str, Encoding.UTF8, "application/json");
                // Each header is tried on the client's default request headers first. Names those
                // headers refuse, such as Content-Type, are added to the content's headers
                // instead.
                foreach (var obj in headers)
                    if (!httpClient.DefaultRequestHeaders.TryAddWithoutValidation(obj.Key, obj.Value))
                        stringContent.Headers.Add(obj.Key, obj.Value);

                var res = await httpClient.PostAsync(url, stringContent);
                str = await res.Content.ReadAsStringAsync();
                // Any status of 400 or above throws with the response body as the message;
                // anything lower is deserialized.
                if (res.StatusCode >= HttpStatusCode.BadRequest)
                    throw new HttpRequestException(str);

                var model = JsonConvert.DeserializeObject<TRes>(str);

                return model;
            }
        }


    }
}
