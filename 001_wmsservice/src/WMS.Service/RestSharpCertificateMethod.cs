/*
 * Builds and sends one RestSharp request per call and returns the raw response body as a string.
 * When CacheInfo.args is set, its session values are attached as cookies. The HTTP method decides
 * the Content-Type header and whether pms is attached as a body. Failures are not thrown here;
 * callers such as GetRequest check the returned content for null or empty.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Threading.Tasks;
using WMS.Common.Contract;

namespace WMS.Service
{
    public class RestSharpCertificateMethod
    {
        public async Task<string> RequestBehavior(string url, Method method, string pms, bool isToken = true, bool isJson = true)
        {
            // A new RestClient is built from the full URL on every call, so no client state
            // carries over between calls.
            var client = new RestClient(url);
            var request = new RestRequest(method);
            // The timeout is in milliseconds, so 300000 is five minutes.
            request.Timeout = 300000;
            // With isToken set, a "token" default header with an empty value is added to the
            // client.
            if (isToken)
            {
                client.AddDefaultHeader("token", "");
            }

            if (CacheInfo.args != null)
            {
                // Null strings become empty so that every cookie is always sent; numeric ids are
                // sent as their ToString text.
                request.AddParameter("AccCode", CacheInfo.args.AccCode == null ? string.Empty : CacheInfo.args.AccCode, ParameterType.Cookie);
                request.AddParameter("CompanyId", CacheInfo.args.CompanyId.ToString(), ParameterType.Cookie);
                request.AddParameter("Lang", CacheInfo.args.Lang == null ? string.Empty : CacheInfo.args.Lang, ParameterType.Cookie);
                request.AddParameter("LangId", CacheInfo.args.LangId.ToString(), ParameterType.Cookie);
                request.AddParameter("ServerId", CacheInfo.args.ServerId.ToString(), ParameterType.Cookie);
                request.AddParameter("SyUserEmpId", CacheInfo.args.SyUserEmpId.ToString(), ParameterType.Cookie);
                request.AddParameter("SyUserId", CacheInfo.args.SyUserId.ToString(), ParameterType.Cookie);
                request.AddParameter("SyUserName", CacheInfo.args.SyUserName == null ? string.Empty : CacheInfo.args.SyUserName, ParameterType.Cookie);
                request.AddParameter("Token", CacheInfo.args.Token == null ? string.Empty : CacheInfo.args.Token, ParameterType.Cookie);
                request.AddParameter("UserId", CacheInfo.args.UserId.ToString(), ParameterType.Cookie);
                request.AddParameter("Account", CacheInfo.args.Account == null ? string.Empty : CacheInfo.args.Account, ParameterType.Cookie);
                request.AddParameter("Slclient", CacheInfo.args.Slclient == null ? string.Empty : CacheInfo.args.Slclient, ParameterType.Cookie);
                request.AddParameter("OAUserId", CacheInfo.args.OaUserId.ToString(), ParameterType.Cookie);
            }
           
            // GET and POST attach pms; PUT, DELETE and other methods set only the header, so pms
            // is not sent for them.
            switch (method)
            {
                case Method.GET:
                     request.AddHeader("Content-Type", "application/json;chartset=UTF-8");
                    if (isJson)
                    {
                        request.AddJsonBody(pms);
                    }
                    break;
                case Method.POST:
                    if (isJson)
                    {
                        request.AddHeader("Content-Type", "application/json");
                        request.AddJsonBody(pms);
                    }
                    else
                    {
                        request.AddHeader("Content-Type", "application/json");
                        // When isJson is false, pms goes into the raw request body under the form
                        // content-type name.
                        request.AddParameter("application/x-www-form-urlencoded", pms, ParameterType.RequestBody);
                    }
                    break;
                case Method.PUT:
                    request.AddHeader("Content-Type", "application/json");
                    break;
                case Method.DELETE:
                    request.AddHeader("Content-Type", "application/json");
                    break;
                default:
                    request.AddHeader("Content-Type", "application/json");
                    break;
            }

            var response = await client.ExecuteAsync(request);
            return response.Content;
        }
    }
}
