// 示例：启动远程接口的替身（stubs/WmsApi），把 CacheInfo 指向 127.0.0.1，经 WMSService 调用几个接口，
// 打印得到的结果和替身收到的请求；再用先进先出策略排列几个库位。
using System;
using System.Linq;
using System.Text;
using WMS.Common.Contract;
using WMS.Core.Common;
using WMS.Service;
using WmsApi;
using wms.dto.response.hj;
using wms.service.Service;

// The using declaration disposes the listener only when the program ends, so it keeps answering
// through every call below.
using var api = new WmsApiStub();
// The reply points ServerUrl and OasAddress back at the listener's own address, so any follow-up
// request built from them reaches the same place.
api.Answer("/api/Account/GetServer", "{\"success\":true,\"data\":{\"ServerUrl\":\"" + api.Address + "\",\"OasAddress\":\"" + api.Address + "\"}}");
api.Answer("/api/Account/Login", "{\"success\":true,\"message\":\"welcome\",\"data\":{}}");
api.Answer("/api/SellCatOutDepot/FHOrders", "{\"success\":true,\"data\":[{\"Rv_Id\":5,\"Bill_Code\":\"XS0001\",\"Bill_Rows\":3},{\"Rv_Id\":6,\"Bill_Code\":\"XS0002\",\"Bill_Rows\":1}]}");
api.Answer("/api/SellCatOutDepot/FhCompare", "{\"success\":true,\"data\":[{\"Goods_Id\":7,\"Goods_Code\":\"G7\",\"Jh_Qty\":3,\"Fh_Qty\":2},{\"Goods_Id\":8,\"Goods_Code\":\"G8\",\"Jh_Qty\":1,\"Fh_Qty\":1}]}");
// On .NET Core and later, GBK is not built in, so this registration must come before
// Encoding.GetEncoding("GBK") on the next line or that call throws.
Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
api.Answer("/WebService/OASForCsSystem.svc/GetStandardLabelFile", "{\"ResponseCode\":0,\"ResponseResult\":\"标准面单\"}", Encoding.GetEncoding("GBK"));

// Every CacheInfo address targets the listener; only AgbsApiAddress drops the trailing slash,
// unlike the other three.
CacheInfo.serverUrl = api.Address;
CacheInfo.oasAddress = api.Address;
CacheInfo.agbsAddress = api.Address;
CacheInfo.AgbsApiAddress = api.Address.TrimEnd('/');
CacheInfo.pingAddress = "127.0.0.1";
// Only five UserArgs members are filled, so CompanyId, LangId and the other ids go out as 0.
CacheInfo.args = new UserArgs { AccCode = "ES01", Account = "ana01", UserId = 9, Lang = "es", Token = "tk" };

var service = new WMSService();
var server = await service.GetServer("1");
Console.WriteLine($"GetServer: success={server.success} ServerUrl={server.data.ServerUrl}");
var login = await service.Login("ana01", "secret");
Console.WriteLine($"Login: success={login.success} message={login.message}");
var orders = await service.FHOrders(3);
foreach (var order in orders.data)
{
    Console.WriteLine($"FHOrders: {order.Bill_Code} rows={order.Bill_Rows}");
}
var compare = await service.FhCompare(1, 88);
foreach (var item in compare.data)
{
    // The missing count is picked minus checked: for G7 it is 3 - 2 = 1, and for G8 it is 1 - 1 =
    // 0.
    Console.WriteLine($"FhCompare: {item.Goods_Code} picked={item.Jh_Qty} checked={item.Fh_Qty} missing={item.Jh_Qty - item.Fh_Qty}");
}
var label = await service.GetStandardLabelFile(1, 88, "XS0001", "Sample", "GLS", "c1");
Console.WriteLine($"GetStandardLabelFile: code={label.ResponseCode} result={label.ResponseResult}");
// No reply is registered for this path, so the success and message values printed here show how
// the service reports that case.
var missing = await service.GetSyConfig("LBL");
Console.WriteLine($"GetSyConfig (no answer): success={missing.success} message={missing.message}");

Console.WriteLine("Requests received by the stand-in:");
foreach (var request in api.Requests)
{
    // Only the first three cookies are printed, and "..." is appended even when there are fewer.
    Console.WriteLine($"  {request.Method} {request.Path}{request.Query} body={request.Body} cookies={string.Join(";", request.Cookies.Select(c => c.Key + "=" + c.Value).Take(3))}...");
}

// Ids are listed out of production order, so any reordering by the strategy shows up in the
// output.
var locations = new[] { (1L, "2026-03-01"), (2L, "2026-01-15"), (3L, "2026-02-10") }
    .Select(l => new LocationForStrategyInfo { Id = l.Item1, StockList = new() { new LocationForStrategyInfoStock { ProductionTime = DateTime.Parse(l.Item2) } } })
    .ToList();
var fifo = WorkStrategyFactory.CreateStrategyService(new BaseStrategyDto { Code = "FIFO" }, false);
// StockList[0] always exists, because each location was built with exactly one stock entry.
Console.WriteLine("FIFO by production time: " + string.Join(", ", fifo.Filter(locations).Select(l => $"location {l.Id} ({l.StockList[0].ProductionTime:yyyy-MM-dd})")));
