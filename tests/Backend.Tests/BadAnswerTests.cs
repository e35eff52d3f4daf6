/*
 * Runs the service against the local stub server to check how it turns unusual answers into
 * results or exceptions. BadAnswerTests registers an answer for each path, or none at all, and
 * then calls service methods. WebServiceRequestTests builds a WebServiceRequest directly on the
 * stub's address, then checks both the envelope it sends and how it unwraps or rejects each reply.
 * Some tests also read what the stub recorded through Api.Requests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WMS.Common.Contract;
using WMS.Core.Entity;
using WMS.Service;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// 接口答复异常时调用的结果
    /// </summary>
    public class BadAnswerTests : ServiceTestBase
    {
        /// <summary>
        /// With nothing registered, the stub answers with an empty body; the first call expects the
        /// failure message to be the full request URL, query included, followed by " ApiErr".
        /// </summary>
        [Fact]
        public async Task EmptyAnswerGivesApiErrWhenThePingAnswersAndNoNetworkWhenItDoesNot()
        {
            var apiErr = await Service.GetServer("5");

            Assert.False(apiErr.success);
            Assert.Equal(Api.Address + "api/Account/GetServer?serverId=5 ApiErr", apiErr.message);

            // Clearing the ping address makes the same empty answer be reported as a network
            // failure instead.
            CacheInfo.pingAddress = "";
            var noNetwork = await Service.IsAllowDo(9, "print");

            Assert.False(noNetwork.success);
            Assert.Equal("No Network,Please Check The Network", noNetwork.message);
        }

        /// <summary>
        /// A body that is not JSON becomes a failed result whose message is that text, while data
        /// stays at its default value: null for GetServer and 0 for GetMaxBultos.
        /// </summary>
        [Fact]
        public async Task PlainTextAnswerBecomesAFailedResultCarryingTheText()
        {
            Answer("api/Account/GetServer", "Server busy");
            Answer("api/SellCatOutDepot/GetMaxBultos", "Bill locked");

            var server = await Service.GetServer("5");
            var bultos = await Service.GetMaxBultos(88, 1);

            Assert.False(server.success);
            Assert.Equal("Server busy", server.message);
            Assert.Null(server.data);
            Assert.Equal("Bill locked", bultos.message);
            Assert.Equal(0, bultos.data);
        }

        /// <summary>
        /// An answer holding a System.Exception text is thrown as an Exception whose message is the
        /// whole text, on both the WMS route and the OAS route.
        /// </summary>
        [Fact]
        public async Task AnswerHoldingSystemExceptionThrowsIt()
        {
            Answer("api/Account/GetServer", "System.Exception: Timeout expired");
            Answer("WebService/OASForCsSystem.svc/GetStandardLabelFile", "System.Exception: no label");

            var wms = await Assert.ThrowsAsync<Exception>(() => Service.GetServer("5"));
            var oas = await Assert.ThrowsAsync<Exception>(() => Service.GetStandardLabelFile(1, 88, "XS1", "Sample", "GLS", "c1"));

            Assert.Equal("System.Exception: Timeout expired", wms.Message);
            Assert.Equal("System.Exception: no label", oas.Message);
        }

        /// <summary>
        /// An empty OAS answer yields null rather than a failed result. The recorded path starts
        /// with a slash because the stub stores the URL's absolute path, and exactly one request
        /// was sent.
        /// </summary>
        [Fact]
        public async Task OasEmptyAnswerGivesNoResult()
        {
            Assert.Null(await Service.OperateSeurLabel(1, 88, "XS1", "Sample", "print"));
            Assert.Equal("/WebService/OASForCsSystem.svc/OperateSeurLabel", Api.Requests.Single().Path);
        }
    }

    /// <summary>
    /// WebServiceRequest：JSON 信封 {sys, whs, project, data} 的发送与 {status, msg, data} 的解包
    /// </summary>
    public class WebServiceRequestTests : ServiceTestBase
    {
        /// <summary>
        /// The expected body shows that null members such as note are left out and that the whs and
        /// project keys are absent. It also shows the DateTime written as yyyy-MM-dd HH:mm:ss, with
        /// no T and no offset. The reply's inner data object is read into GOutDepot.
        /// </summary>
        [Fact]
        public void PostsTheEnvelopeAndUnwrapsTheData()
        {
            Answer("wcs/task", "{\"status\":200,\"msg\":\"ok\",\"data\":{\"Bill_Code\":\"XS1\",\"IsCancel\":1}}");
            var request = new WebServiceRequest(Api.Address, "WMS");

            var result = request.Request<GOutDepot>(Api.Address + "wcs/task", new { code = "XS1", at = new DateTime(2026, 5, 10, 8, 30, 0), note = (string)null });

            Assert.Equal("XS1", result.Bill_Code);
            Assert.Equal(1, result.IsCancel);
            var received = Api.Requests.Single();
            Assert.Equal("POST", received.Method);
            Assert.Equal("{\"sys\":\"WMS\",\"data\":{\"code\":\"XS1\",\"at\":\"2026-05-10 08:30:00\"}}", received.Body);
        }

        /// <summary>
        /// Status 500 throws an ApplicationException carrying msg as its message, while a
        /// plain-text body and an empty body both give null instead of throwing.
        /// </summary>
        [Fact]
        public void StatusOtherThan200ThrowsItsMessageAndOtherAnswersGiveNoResult()
        {
            var request = new WebServiceRequest(Api.Address, "WMS");
            var uri = Api.Address + "wcs/task";

            Answer("wcs/task", "{\"status\":500,\"msg\":\"busy\"}");
            Assert.Equal("busy", Assert.Throws<ApplicationException>(() => request.Request<GOutDepot>(uri, 1)).Message);

            Answer("wcs/task", "down");
            Assert.Null(request.Request<GOutDepot>(uri));

            Answer("wcs/task", "");
            Assert.Null(request.Request<GOutDepot>(uri));
        }
    }
}
