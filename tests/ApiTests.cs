using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ConvenientLib.APIs;
using ConvenientLib.Common.HttpCommunications;
using ConvenientLib.Networks;
using Xunit;

namespace ConvenientLib.Tests
{
    /// <summary>
    /// 작업 1-4: 127.0.0.1 의 HttpListener 를 상대로 한 HTTP 호출
    /// </summary>
    public class ApiTests : IDisposable
    {
        public class Echo
        {
            public string Method { get; set; }
            public string Query { get; set; }
            public string Header { get; set; }
            public string Authorization { get; set; }
            public string Body { get; set; }
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _url;

        public ApiTests()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            _url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
            free.Stop();

            _listener.Prefixes.Add(_url);
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                var request = context.Request;
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();

                var status = 200;
                string reply;
                switch (request.Url.AbsolutePath)
                {
                    case "/missing":
                        status = 404;
                        reply = "{\"statusCode\":404,\"timestamp\":\"2026-12-11T01:02:03Z\",\"message\":\"항목 없음\",\"path\":\"/missing\"}";
                        break;
                    case "/broken":
                        status = 500;
                        reply = "<html>Internal Server Error</html>";
                        break;
                    case "/bad":
                        status = 400;
                        reply = "잘못된 요청: " + body;
                        break;
                    case "/text":
                        reply = "안녕 ConvenientLib";
                        break;
                    default:
                        reply = Newtonsoft.Json.JsonConvert.SerializeObject(new Echo
                        {
                            Method = request.HttpMethod,
                            Query = request.QueryString["q"],
                            Header = request.Headers["X-Token"],
                            Authorization = request.Headers["Authorization"],
                            Body = body
                        });
                        break;
                }

                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        [Fact]
        public async Task RestAPI_SendsQueryHeadersAndBodies()
        {
            var headers = new Dictionary<string, string> { { "X-Token", "t-1" } };

            var get = await RestAPI.GetAsync<Echo>(_url + "echo", new Dictionary<string, string> { { "q", "사과 & 배=1" } }, headers);
            Assert.Equal(new[] { "GET", "사과 & 배=1", "t-1" }, new[] { get.Method, get.Query, get.Header });

            var post = await RestAPI.PostAsync<Echo>(_url + "echo", new { Name = "사과" }, headers);
            Assert.Equal(new[] { "POST", "{\"Name\":\"사과\"}", "t-1" }, new[] { post.Method, post.Body, post.Header });

            var put = await RestAPI.PutAsync<Echo>(_url + "echo", new { Id = 3 });
            Assert.Equal(new[] { "PUT", "{\"Id\":3}" }, new[] { put.Method, put.Body });
        }

        [Fact]
        public async Task RestAPI_FailedStatusRaisesApiException()
        {
            var fromServer = await Assert.ThrowsAsync<ApiException>(() => RestAPI.GetAsync<Echo>(_url + "missing"));
            Assert.Equal("항목 없음", fromServer.Message);
            Assert.Equal(404, fromServer.StatusCode);
            Assert.Equal("/missing", fromServer.Path);
            Assert.Equal(new DateTime(2026, 12, 11, 1, 2, 3, DateTimeKind.Utc), fromServer.Timestamp.ToUniversalTime());

            var fallback = await Assert.ThrowsAsync<ApiException>(() => RestAPI.GetAsync<Echo>(_url + "broken"));
            Assert.Equal("API 요청 실패", fallback.Message);
            Assert.Equal(500, fallback.StatusCode);
            Assert.Equal(_url + "broken", fallback.Path);
        }

        [Fact]
        public async Task RestfulAPI_GetPostAndFailure()
        {
            Assert.Equal("안녕 ConvenientLib", await RestfulAPI.GetAsync(_url + "text"));

            var headers = new Dictionary<string, string> { { "X-Token", "t-2" }, { "Authorization", "Bearer t-3" } };
            var post = await RestfulAPI.PostAsync<Echo>(_url + "echo", new { Name = "배" }, headers);
            Assert.Equal(new[] { "POST", "{\"Name\":\"배\"}", "t-2", "Bearer t-3" }, new[] { post.Method, post.Body, post.Header, post.Authorization });

            var error = await Assert.ThrowsAsync<HttpRequestException>(() => RestfulAPI.PostAsync<Echo>(_url + "bad", "x"));
            Assert.Equal("잘못된 요청: \"x\"", error.Message);
        }

        [Fact]
        public void HttpEx_AndNetworkUtils()
        {
            Assert.Equal("안녕 ConvenientLib", HttpEx.Get(_url + "text"));

            var file = Path.GetTempFileName();
            try
            {
                NetworkUtils.DownloadFile(_url + "text", file);
                Assert.Equal("안녕 ConvenientLib", File.ReadAllText(file, Encoding.UTF8));
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal(AddressFamily.InterNetwork, NetworkUtils.GetLocalIpAddress().AddressFamily);
        }
    }
}
