/*
 * Checks how GetPropertiesObject splits a request's members into a JSON body string (its return
 * value) and a URL-encoded query stored in getParameter. Plain values go to the query. Entity, DTO
 * and generic-list members become the body. A request with no body gives the empty string, and one
 * with no query values leaves getParameter null.
 */
using System.Collections.Generic;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Core.Request;
using WMS.Dto;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// BaseRequest.GetPropertiesObject：每个请求的参数规则
    /// </summary>
    public class BaseRequestTests
    {
        [Fact]
        public void PlainValuesGoIntoTheEncodedQueryAndPreventedMembersStayOut()
        {
            // The expected query shows form encoding: the space becomes + and the & becomes %26.
            var request = new LoginRequest { account = "emp 01&x", password = "pwd" };

            var body = request.GetPropertiesObject();

            // Nothing here is an entity, DTO or list, so the body is the empty string, not null.
            Assert.Equal("", body);
            Assert.Equal("?account=emp+01%26x&password=pwd", request.getParameter);
        }

        [Fact]
        public void RequestWithoutValuesLeavesTheQueryUnset()
        {
            var request = new GetLangsRequest();

            Assert.Equal("", request.GetPropertiesObject());
            // With no values to send, getParameter stays null rather than becoming "?" or an empty
            // string.
            Assert.Null(request.getParameter);
        }

        [Fact]
        public void EntityValueBecomesTheJsonBodyBesidePlainValues()
        {
            // TbInfo's Type and the request's own Type are separate members, so "t" lands in the
            // body and "edit" in the query.
            var request = new SaveToutDepotRets { TbInfo = new TableJson { Head = "h", Body = "b", Type = "t" }, Type = "edit" };

            var body = request.GetPropertiesObject();

            Assert.Equal("{\"Head\":\"h\",\"Body\":\"b\",\"Type\":\"t\"}", body);
            Assert.Equal("?Type=edit", request.getParameter);
        }

        [Fact]
        public void DtoAndGenericCollectionBecomeTheJsonBody()
        {
            var dto = new FhOutDepotTrack { Dto = new T_OutDepotTrackDto() };
            var list = new FHGS1Save { info = new List<SCGoodsList> { new SCGoodsList(), new SCGoodsList() } };

            // A freshly created DTO is expected to give "{}".
            Assert.Equal("{}", dto.GetPropertiesObject());
            Assert.StartsWith("[{", list.GetPropertiesObject());
            // Two list items give a two-element JSON array, and a list alone leaves no query.
            Assert.Equal(2, Newtonsoft.Json.Linq.JArray.Parse(list.GetPropertiesObject()).Count);
            Assert.Null(list.getParameter);
        }

        [Fact]
        public void QueryObjectIsFlattenedIntoTheQuerySkippingEmptyValues()
        {
            // Search is empty and is skipped, so only PageIndex and PageSize reach the query.
            var request = new BasicQueryRequest { parameters = new QueryParameters { PageIndex = 2, PageSize = 20, Search = "" } };

            Assert.Equal("", request.GetPropertiesObject());
            Assert.Equal("?PageIndex=2&PageSize=20", request.getParameter);

            // Once Search has a value, calling GetPropertiesObject again rebuilds getParameter,
            // and "a b" is encoded as a+b.
            request.parameters.Search = "a b";
            request.GetPropertiesObject();
            Assert.Equal("?PageIndex=2&PageSize=20&Search=a+b", request.getParameter);
        }
    }
}
