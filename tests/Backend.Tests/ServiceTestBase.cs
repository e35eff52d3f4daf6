/*
 * Base for service tests. Each test instance starts a WmsApiStub, points every CacheInfo address
 * at it and fills CacheInfo.args with a fixed user, so WMSService calls reach the stub. CacheInfo
 * is static and shared by all tests, so the assembly attribute turns off parallel test runs. Call
 * checks the single request the stub received during one call against an expected "METHOD
 * path?query" string and, when one is given, against a body.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using WMS.Common.Contract;
using WMS.Core.Common;
using WMS.Service;
using WmsApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// 每个测试启动远程接口的替身，并把 CacheInfo 的地址指向它
    /// </summary>
    public abstract class ServiceTestBase : IDisposable
    {
        protected readonly WmsApiStub Api = new WmsApiStub();
        protected readonly WMSService Service = new WMSService();

        protected ServiceTestBase()
        {
            CacheInfo.serverUrl = Api.Address;
            CacheInfo.oasAddress = Api.Address;
            CacheInfo.agbsAddress = Api.Address;
            // AgbsApiAddress is stored with any trailing slash trimmed, unlike the other
            // addresses.
            CacheInfo.AgbsApiAddress = Api.Address.TrimEnd('/');
            CacheInfo.pingAddress = "127.0.0.1";
            // WMSServiceJobTests expects these exact values back as request cookies.
            CacheInfo.args = new UserArgs { AccCode = "ES01", CompanyId = 3, Lang = "es", LangId = 2, ServerId = 1, SyUserId = 7, SyUserName = "ana", Token = "tk", UserId = 9, Account = "ana01" };
        }

        /// <summary>
        /// 替身对该路径的答复
        /// </summary>
        protected void Answer(string route, string content, Encoding encoding = null) => Api.Answer("/" + route, content, encoding);

        /// <summary>
        /// 调用一次接口，检查替身收到的唯一请求（方法、路径和查询串，以及给出时的正文）
        /// </summary>
        protected async Task<T> Call<T>(string expected, Func<Task<T>> call, string body = null)
        {
            // Counting the requests first lets Single fail the test when the call sent none or
            // more than one.
            var before = Api.Requests.Count;
            var result = await call();
            var received = Api.Requests.Skip(before).Single();
            // The leading slash is dropped so the expectation reads like the route given to
            // Answer, followed directly by the query string.
            Assert.Equal(expected, $"{received.Method} {received.Path.TrimStart('/')}{received.Query}");
            // A null body means the caller does not compare the body.
            if (body != null)
            {
                Assert.Equal(body, received.Body);
            }
            return result;
        }

        public void Dispose() => Api.Dispose();
    }
}
