/*
 * Sends JSON requests over one shared HttpClient and turns the JSON reply into a typed object.
 * GetAsync, PostAsync and PutAsync all pass through SendRequestAsync, which appends query
 * parameters, attaches a JSON body for POST and PUT, adds headers and sends the request. A
 * non-success status goes to HandleErrorResponseAsync, which always throws an ApiException, so the
 * body is only deserialized into T for successful responses.
 */
using ConvenientLib.Common.Utils;
using ConvenientLib.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace ConvenientLib.APIs
{
    /// <summary>
    /// 레스트풀 API 클래스
    /// </summary>
    public static class RestAPI
    {
        /// <summary>
        /// HTTP 클라이언트
        /// </summary>
        private static readonly HttpClient _httpClient;


        /// <summary>
        /// 생성자
        /// </summary>
        static RestAPI()
        {
            // One client is created in the static constructor and reused by every call. Per-call
            // headers go on each request message, not on the client.
            _httpClient = new HttpClient();
            try
            {
                // These ServicePointManager settings are process-wide, not limited to this class.
                // If setting them fails, the failure is logged and the client created above is
                // still used.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }
            catch (Exception ex)
            {
                LogUtils.Save(ex.ToString());
            }
        }


        /// <summary>
        /// API 호출하기
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static async Task<T> SendRequestAsync<T>(string url, HttpMethod method, object data =null, Dictionary<string, string> queryParams = null,  Dictionary<string, string> headers = null)
        {
            // Builds "?k=v&k=v" from the dictionary, escaping only the values. Example: {q: "a b",
            // n: "1"} appends "?q=a%20b&n=1". A '?' is always appended, so url should not already
            // carry a query.
            if (queryParams != null && queryParams.Count > 0)
            {
                var queryString = new StringBuilder("?");
                foreach (var param in queryParams)
                {
                    queryString.Append($"{param.Key}={Uri.EscapeDataString(param.Value)}&");
                }
                // TrimEnd drops the trailing '&' that the loop leaves after the last pair.
                url += queryString.ToString().TrimEnd('&');
            }

            var request = new HttpRequestMessage(method, url);

            // A body is only attached for POST and PUT; data passed with any other method is
            // dropped.
            if (data != null)
            {
                if (method == HttpMethod.Post || method == HttpMethod.Put)
                {
                    string jsonString = JsonHelper.Serialize(data);
                    request.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");
                }
            }

            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // HttpRequestHeaders.Add rejects content headers such as Content-Type; those
                    // belong on request.Content.
                    request.Headers.Add(header.Key, header.Value);
                }
            }

            using (HttpResponseMessage response = await _httpClient.SendAsync(request))
            {

                // HandleErrorResponseAsync never returns normally, so control reaches the
                // deserialization below only for success statuses.
                if (!response.IsSuccessStatusCode)
                {
                    await HandleErrorResponseAsync(response, url);
                }

                using (var content = response.Content)
                {
                    // The success body is deserialized to T with JsonHelper, the same helper that
                    // serialized the request body.
                    return JsonHelper.Deserialize<T>(await content.ReadAsStringAsync());
                }
            }
        }

        /// <summary>
        /// HTTP GET 요청을 보내는 메서드
        /// </summary>
        /// <param name="url"></param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static Task<T> GetAsync<T>(string url, Dictionary<string, string> queryParams = null, Dictionary<string, string> headers = null)
        {
            // GET takes query parameters but never a body.
            return SendRequestAsync<T>(url, HttpMethod.Get, null, queryParams, headers);
        }


        /// <summary>
        /// HTTP POST 요청을 보내는 메서드
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static Task<T> PostAsync<T>(string url, object data, Dictionary<string, string> headers = null)
        {
            // POST and PUT take a body but no query parameters; any query must already be part of
            // url.
            return SendRequestAsync<T>(url, HttpMethod.Post, data, null, headers);
        }

        /// <summary>
        /// HTTP PUT 요청을 보내는 메서드
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static Task<T> PutAsync<T>(string url, object data, Dictionary<string, string> headers = null)
        {
            return SendRequestAsync<T>(url, HttpMethod.Put, data, null, headers);
        }





        /// <summary>
        /// 에러 반환
        /// </summary>
        /// <param name="response"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        /// <exception cref="ApiException"></exception>
        private static async Task HandleErrorResponseAsync(HttpResponseMessage response, string url)
        {
            // The error body is read first, so the server's own error JSON can supply the message,
            // status code, timestamp and path when it maps to ApiExceptionDto.
            string errorContent = await response.Content.ReadAsStringAsync();

            // 에러 JSON을 DTO로 변환하여 예외 처리
            var errorDto = JsonHelper.Deserialize<ApiExceptionDto>(errorContent);

            if (errorDto != null)
            {
                // Here the status code comes from the error body, not from response.StatusCode.
                throw new ApiException(errorDto.Message, errorDto);
            }
            else
            {
                // Used when JsonHelper yields no DTO. The status comes from the HTTP response, the
                // time is the current UTC time, and the path is the full requested url including
                // any query. The exception message is this fixed text, not the DTO's Message.
                throw new ApiException("API 요청 실패", new ApiExceptionDto
                {
                    StatusCode = (int)response.StatusCode,
                    Timestamp = DateTime.UtcNow,
                    Path = url,
                    Message = "예기치 않은 오류 발생"
                });
            }
        }
    }
}
