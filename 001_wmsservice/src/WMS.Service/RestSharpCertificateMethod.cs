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
            var _client = new RestClient(url);
            var _request = new RestRequest(method);
            _request.Timeout = 300000;
            if (isToken)
            {
                _client.AddDefaultHeader("token", "");
            }

            if (CacheInfo.args != null)
            {
                _request.AddParameter("AccCode", CacheInfo.args.AccCode == null ? string.Empty : CacheInfo.args.AccCode, ParameterType.Cookie);
                _request.AddParameter("CompanyId", CacheInfo.args.CompanyId.ToString(), ParameterType.Cookie);
                _request.AddParameter("Lang", CacheInfo.args.Lang == null ? string.Empty : CacheInfo.args.Lang, ParameterType.Cookie);
                _request.AddParameter("LangId", CacheInfo.args.LangId.ToString(), ParameterType.Cookie);
                _request.AddParameter("ServerId", CacheInfo.args.ServerId.ToString(), ParameterType.Cookie);
                _request.AddParameter("SyUserEmpId", CacheInfo.args.SyUserEmpId.ToString(), ParameterType.Cookie);
                _request.AddParameter("SyUserId", CacheInfo.args.SyUserId.ToString(), ParameterType.Cookie);
                _request.AddParameter("SyUserName", CacheInfo.args.SyUserName == null ? string.Empty : CacheInfo.args.SyUserName, ParameterType.Cookie);
                _request.AddParameter("Token", CacheInfo.args.Token == null ? string.Empty : CacheInfo.args.Token, ParameterType.Cookie);
                _request.AddParameter("UserId", CacheInfo.args.UserId.ToString(), ParameterType.Cookie);
                _request.AddParameter("Account", CacheInfo.args.Account == null ? string.Empty : CacheInfo.args.Account, ParameterType.Cookie);
                _request.AddParameter("Slclient", CacheInfo.args.Slclient == null ? string.Empty : CacheInfo.args.Slclient, ParameterType.Cookie);
                _request.AddParameter("OAUserId", CacheInfo.args.OaUserId.ToString(), ParameterType.Cookie);
            }
           
            switch (method)
            {
                case Method.GET:
                     _request.AddHeader("Content-Type", "application/json;chartset=UTF-8");
                    if (isJson)
                    {
                        _request.AddJsonBody(pms);
                    }
                    break;
                case Method.POST:
                    if (isJson)
                    {
                        _request.AddHeader("Content-Type", "application/json");
                        _request.AddJsonBody(pms);
                    }
                    else
                    {
                        _request.AddHeader("Content-Type", "application/json");
                        _request.AddParameter("application/x-www-form-urlencoded", pms, ParameterType.RequestBody);
                    }
                    break;
                case Method.PUT:
                    _request.AddHeader("Content-Type", "application/json");
                    break;
                case Method.DELETE:
                    _request.AddHeader("Content-Type", "application/json");
                    break;
                default:
                    _request.AddHeader("Content-Type", "application/json");
                    break;
            }

            var response = await _client.ExecuteAsync(_request);
            return response.Content;
        }
    }
}
