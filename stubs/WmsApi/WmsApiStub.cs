// 替身（stand-in）：代替远程 WMS Web API（ServerAddress）、OAS Web 服务（OasAddress）和 AGBS API（AgbsApiAddress），
// 这些服务在此无法获得。它在 127.0.0.1 上监听，记录收到的每个请求（方法、路径和查询串、Cookie、正文），
// 并以调用方为该路径给出的内容作答（没有给出的路径答以空内容）；它不计算任何业务结果。
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace WmsApi
{
    /// <summary>
    /// 收到的请求
    /// </summary>
    public class ReceivedRequest
    {
        public string Method { get; set; }

        public string Path { get; set; }

        public string Query { get; set; }

        public Dictionary<string, string> Cookies { get; set; }

        public string Body { get; set; }
    }

    /// <summary>
    /// 远程接口的替身
    /// </summary>
    public class WmsApiStub : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, byte[]> _answers = new Dictionary<string, byte[]>();
        private readonly List<ReceivedRequest> _requests = new List<ReceivedRequest>();

        public WmsApiStub()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Address);
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// 监听地址，以 / 结尾
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// 收到的请求（按到达顺序）
        /// </summary>
        public List<ReceivedRequest> Requests
        {
            get { lock (_requests) { return new List<ReceivedRequest>(_requests); } }
        }

        /// <summary>
        /// 对该路径作答的内容，编码默认为 UTF-8
        /// </summary>
        public void Answer(string path, string content, Encoding encoding = null)
        {
            lock (_answers) { _answers[path] = (encoding ?? Encoding.UTF8).GetBytes(content); }
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var request = context.Request;
                var cookies = new Dictionary<string, string>();
                foreach (Cookie cookie in request.Cookies)
                {
                    cookies[cookie.Name] = cookie.Value;
                }
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var path = request.Url.AbsolutePath;
                lock (_requests)
                {
                    _requests.Add(new ReceivedRequest { Method = request.HttpMethod, Path = path, Query = request.Url.Query, Cookies = cookies, Body = body });
                }
                byte[] answer;
                lock (_answers) { _answers.TryGetValue(path, out answer); }
                answer = answer ?? new byte[0];
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
