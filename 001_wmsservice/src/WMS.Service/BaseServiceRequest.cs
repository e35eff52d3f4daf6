/*
 * Sends a BaseRequest to its route and turns the text reply into T, either through the RestSharp
 * sender (GetRequest) or through a plain WebRequest GET decoded with a chosen charset
 * (GetWmsRequest via GetWeb). Both paths build the URL from route plus getParameter, send two
 * specific service paths to a fixed host instead, and throw when the reply contains
 * "System.Exception". Replies that are not JSON are wrapped in a small JSON shape and deserialized
 * into T, so only T members named like those fields get values. When GetRequest gets an empty
 * reply, it pings CacheInfo.pingAddress through pingHelper to tell a network outage from an API
 * failure.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using RestSharp;
using WMS.Common.Contract;
using WMS.Core.Request;
using WMS.Core.Response;

namespace WMS.Service
{
    public class BaseServiceRequest<T>
    {
        /// <summary>
        /// One sender per instance; every GetRequest call goes through it.
        /// </summary>
        public RestSharpCertificateMethod restSharp = new RestSharpCertificateMethod();

        public static int ReaquesCount = 0;

        public async Task<T> GetRequest(BaseRequest request, Method method = Method.GET)
        {
            // The serialized request properties become the body string handed to RequestBehavior.
            string pms = request.GetPropertiesObject();
            string url = request.route;
            // getParameter is appended as is, so it must carry its own "?" or separator; for
            // example, route ".../GetX" plus "?id=5" gives ".../GetX?id=5".
            if (!string.IsNullOrWhiteSpace(request.getParameter))
            {
                url = request.route + request.getParameter;
            }
            // IndexOf > 0 rather than >= 0, so a match at position 0 is not redirected. The new
            // URL is rebuilt from the fixed host and getParameter only.
            if (url.IndexOf("10.0.0.201:814/WebService/OASForCsSystem.svc/GetBRTTPS") > 0)
            {
                url = "http://oas.example/WebService/OASForCsSystem.svc/GetBRTTPS" + request.getParameter;
            }
            if (url.IndexOf("10.0.0.201:814/WebService/OASForCsSystem.svc/OperateSeurLabel") > 0)
            {
                url = "http://oas.example/WebService/OASForCsSystem.svc/OperateSeurLabel" + request.getParameter;
            }
            var resp = await restSharp.RequestBehavior(url, method, pms);
            if (!string.IsNullOrEmpty(resp))
            {
                // For GenerateInvoicePDF URLs the reply is not parsed, and the caller gets
                // default(T), which is null for reference types.
                if (url.IndexOf("GenerateInvoicePDF") > 0)
                {
                    return default(T);
                }
                // A reply counts as JSON only if its first character is "{". Leading whitespace or
                // a JSON array falls to the else branch.
                if (resp.StartsWith("{"))
                {
                    return JsonConvert.DeserializeObject<T>(resp);
                }
                else
                {
                    if (resp.IndexOf("System.Exception") >= 0)
                    {
                        throw new Exception(resp);
                    }
                    else
                    {
                        // The round trip through BaseResponse<T> lets a plain-text reply reach the
                        // caller as success=false with the text as message, mapped onto T by
                        // property name.
                        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(new BaseResponse<T>()
                        {
                            success = false,
                            message = resp
                        }));
                    }
                }
            }
            else
            {
                var baseResponse = new BaseResponse<T>();
                baseResponse.success = false;
                var helper = new pingHelper(true);
                var pingTime = helper.pingTime(CacheInfo.pingAddress);

                // pingTime returns 99999 when the ping fails or throws, so that value is read as
                // no network.
                if (pingTime == 99999)
                {
                    baseResponse.message = "No Network,Please Check The Network";
                }
                else
                {
                    baseResponse.message = url + " ApiErr";
                }

                return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(baseResponse));
            }
        }


        /// <summary>
        /// gps物流商代用
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<T> GetWmsRequest(BaseRequest request)
        {
            string pms = request.GetPropertiesObject();
            string url = request.route;
            if (!string.IsNullOrWhiteSpace(request.getParameter))
            {
                url = request.route + request.getParameter;
            }
            if(url.IndexOf("10.0.0.201:814/WebService/OASForCsSystem.svc/GetBRTTPS")>0)
            {
                url = "http://oas.example/WebService/OASForCsSystem.svc/GetBRTTPS" + request.getParameter;
            }
            if (url.IndexOf("10.0.0.201:814/WebService/OASForCsSystem.svc/OperateSeurLabel") > 0)
            {
                url = "http://oas.example/WebService/OASForCsSystem.svc/OperateSeurLabel" + request.getParameter;
            }
            // The reply is decoded as GBK; GetWeb registers the code-page provider this name
            // needs.
            var resp = await GetWeb(url, "GBK");
            if (!string.IsNullOrEmpty(resp))
            {
                // Unlike GetRequest, the exception text check runs before any JSON check, so even
                // a JSON reply containing that text throws.
                if (resp.IndexOf("System.Exception") >= 0)
                {
                    throw new Exception(resp);
                }                
                else
                {
                    if (url.IndexOf("GenerateInvoicePDF") > 0)
                    {
                        // This drops any prefix before the first "{"; for example, "abc{...}"
                        // becomes "{...}".
                        int index = resp.IndexOf("{");
                        resp = index >= 0 ? resp.Substring(index) : resp;
                    }
                    // Here a "{" anywhere counts as JSON, a looser test than the StartsWith check
                    // in GetRequest.
                    if (resp.IndexOf("{") >= 0)
                    {
                        return JsonConvert.DeserializeObject<T>(resp);
                    }
                    else
                    {
                        // Non-JSON text is wrapped with Status -1 and a fixed Chinese message
                        // prefix followed by the reply.
                        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(new { Message = "找中国IT部处理该异常.异常信息：" + resp, Status = -1 }));
                    }
                        
                }
            }            
            // An empty reply returns default(T) without the ping diagnosis that GetRequest
            // performs.
            return default(T);
        }

        /// <summary>
        /// 获取网页内容
        /// </summary>
        /// <param name="webUrl">访问的URL</param>
        /// <param name="charset">编码格式GB2312;</param>
        /// <returns>网页内容</returns>
        public Task<string> GetWeb(string webUrl, string charset)
        {
            // The blocking WebRequest work runs on a thread-pool thread so callers can await it.
            return Task.Run(() =>
            {
                if (charset.Equals("GBK"))
                {
                    // Registering CodePagesEncodingProvider lets GetEncoding resolve code-page
                    // names such as GBK. Other names are passed to GetEncoding unchanged.
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                }
                // Errors such as a WebException from GetResponse surface through the returned
                // Task.
                Stream stream = WebRequest.Create(webUrl).GetResponse().GetResponseStream();
                StreamReader sr = new StreamReader(stream, Encoding.GetEncoding(charset));
                string webcontent = sr.ReadToEnd();
                sr.Dispose();
                sr.Close();
                stream.Dispose();
                stream.Close();
                return webcontent;
            });
        }
    }
}
