/*
 * Posts JSON envelopes to a service and unwraps its status/msg/data reply. The constructor fixes
 * the system name and serializer settings. Each Request call puts the payload into the shared Req
 * envelope and uploads it with a WebClient whose timeout is given in seconds. It returns data when
 * status is 200 and otherwise throws ApplicationException with msg.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Text;

namespace WMS.Service
{
    public class WebServiceRequest {

        private readonly string _baseUrl;
        private readonly Req _req;
        private readonly JsonSerializerSettings _jss;

        public WebServiceRequest(string baseUrl, string sys)
        {
            _jss = new JsonSerializerSettings();
            // These settings apply to both the outgoing envelope and reply parsing; null members,
            // such as the unset whs and project, are left out of the body.
            _jss.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            _jss.NullValueHandling = NullValueHandling.Ignore;
            _baseUrl = baseUrl;
            _req = new Req();
            _req.System = sys;
        }

        public TR Request<TR>(string uri, object data = null, int timeout = 0)
        {
            // _req is reused across calls, so concurrent Request calls on one instance share the
            // same Data field.
            _req.Data = data;
            string body = JsonConvert.SerializeObject(_req, _jss);
            string content;
            using (var client = new TimeoutWebClient(timeout))
            {
                // UploadString sends a POST by default, and uri is used exactly as given.
                content = client.UploadString(uri, body);
            }
            if (string.IsNullOrEmpty(content))
            {
                return default(TR);
            }
            // Replies without "{" are ignored and give default(TR), as an empty reply does.
            if (content.IndexOf("{") >= 0)
            {
                var res = JsonConvert.DeserializeObject<Res<TR>>(content, _jss);
                if (res.Status != 200)
                {
                    throw new ApplicationException(res.Message);
                }
                return res.Data;
            }
            return default(TR);
        }

        private class Req
        {
            [JsonProperty("sys")]
            public string System { get; set; }
            [JsonProperty("whs")]
            public string Warehouse { get; set; }
            [JsonProperty("project")]
            public string Project { get; set; }
            [JsonProperty("data")]
            public object Data { get; set; }
        }

        private class Res<TR>
        {
            [JsonProperty("status")]
            public int Status { get; set; }
            [JsonProperty("msg")]
            public string Message { get; set; }
            [JsonProperty("data")]
            public TR Data { get; set; }
        }

        private class TimeoutWebClient : WebClient
        {
            private readonly int _timeout;

            public TimeoutWebClient(int timeout)
            {
                this.Encoding = Encoding.UTF8;
                this.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The timeout is given in seconds, so 30 becomes 30000 ms; zero or a negative
                // value leaves the WebRequest default in place.
                this._timeout = timeout * 1000;
            }

            protected override WebRequest GetWebRequest(Uri address)
            {
                var req = base.GetWebRequest(address);
                if (req != null && _timeout > 0)
                {
                    req.Timeout = _timeout;
                }

                return req;
            }
        }
    }
}
