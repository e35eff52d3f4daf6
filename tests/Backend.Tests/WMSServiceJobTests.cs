/*
 * Exercises WMSService one job at a time against the stub set up in ServiceTestBase. Each test
 * first uses Answer to tell the stub what some routes return. It then runs every service method
 * through Call, which checks the HTTP method, route and query string the method produces and,
 * where one is given, the serialized body. Results are checked by reading fields back from the
 * parsed answer; calls whose route has no Answer are checked only for the request they send. A, S,
 * P and O hold shared route prefixes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WMS.Core.Common;
using WMS.Core.Entity;
using WMS.Core.Lang;
using WMS.Core.Query;
using WMS.Dto;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// 每项工作一个测试：经 WMSService 调用远程接口的替身
    /// </summary>
    public class WMSServiceJobTests : ServiceTestBase
    {
        /// <summary>
        /// Each prefix keeps its trailing slash because it is joined straight to a method name.
        /// </summary>
        private const string A = "api/Account/";
        private const string S = "api/SellCatOutDepot/";
        private const string P = "api/Print/";
        private const string O = "WebService/OASForCsSystem.svc/";

        [Fact]
        public async Task ServerAndSession()
        {
            // Most answers use a success/data envelope whose data holds the typed result.
            Answer(A + "GetServer", "{\"success\":true,\"data\":{\"ServerUrl\":\"http://wms/\",\"OasAddress\":\"http://oas/\"}}");
            Answer(A + "GetLangs", "{\"success\":true,\"data\":[{\"Language_ID\":2,\"Sl_Code\":\"es\"}]}");
            Answer(A + "CheckLogin", "{\"success\":true,\"data\":{\"Emp_Id\":12,\"Emp_Name\":\"Ana\",\"IsJhy\":true}}");
            // The refusal is an ordinary answer with success false, and the test later reads it
            // back as data rather than seeing it thrown.
            Answer(A + "IsAllowDo", "{\"success\":false,\"message\":\"denied\",\"data\":false}");
            Answer(A + "Sell_Cat_StockHz", "{\"success\":true,\"data\":\"hz\"}");

            // serverId is passed as a string and reaches the query unchanged.
            var server = await Call("GET " + A + "GetServer?serverId=5", () => Service.GetServer("5"));
            Assert.True(server.success);
            Assert.Equal("http://oas/", server.data.OasAddress);
            Assert.Equal("es", (await Call("GET " + A + "GetLangs", () => Service.GetLangs())).data.Single().Sl_Code);
            // Login's arguments go in the query, and its body is a JSON empty string, two quote
            // characters. The password's space becomes + and its & becomes %26.
            await Call("POST " + A + "Login?account=ana01&password=p+w%26", () => Service.Login("ana01", "p w&"), "\"\"");
            // The stub records request cookies; Account comes from CacheInfo.args, set in the base
            // constructor.
            Assert.Equal("ana01", Api.Requests.Last().Cookies["Account"]);
            // The cookie list includes members the base constructor never set: SyUserEmpId and
            // OAUserId as 0, and Slclient as empty. The order is part of the expectation.
            Assert.Equal("AccCode=ES01 CompanyId=3 Lang=es LangId=2 ServerId=1 SyUserEmpId=0 SyUserId=7 SyUserName=ana Token=tk UserId=9 Account=ana01 Slclient= OAUserId=0",
                string.Join(" ", Api.Requests.Last().Cookies.Select(c => c.Key + "=" + c.Value)));
            // The body must equal JsonConvert's own serialization of an equal UserArgs, so member
            // order and unset values must agree.
            await Call("POST " + A + "LoginValid", () => Service.LoginValid(new UserArgs { Account = "ana01", UserId = 9 }), JsonConvert.SerializeObject(new UserArgs { Account = "ana01", UserId = 9 }));
            var login = await Call("POST " + A + "CheckLogin?empCode=E12", () => Service.CheckLogin("E12"));
            Assert.Equal("Ana", login.data.Emp_Name);
            Assert.True(login.data.IsJhy);
            await Call("GET " + A + "GetToken?account=ana01", () => Service.GetToken("ana01"));
            await Call("GET " + A + "GetCsToken?account=ana01", () => Service.GetCsToken("ana01"));
            await Call("GET " + A + "GetTokenById?UserId=9", () => Service.GetTokenById(9));
            // Here + is expected as lowercase %2b, while Login's & above is uppercase %26; both
            // spellings are pinned by these strings.
            await Call("POST " + A + "EmpModifyPwd?empId=12&newpwd=n%2b1", () => Service.EmpModifyPwd(12, "n+1"));
            var allowed = await Call("GET " + A + "IsAllowDo?UserId=9&Power=print", () => Service.IsAllowDo(9, "print"));
            Assert.False(allowed.success);
            Assert.Equal("denied", allowed.message);
            await Call("GET " + A + "GetServerNodeCombox", () => Service.GetServerNodeCombox());
            await Call("GET " + A + "GetSyConfig?CfCode=LBL", () => Service.GetSyConfig("LBL"));
            await Call("GET " + A + "GetSyPropertyByPptNo?PptNo=P1", () => Service.GetSyPropertyByPptNo("P1"));
            await Call("GET " + A + "IsPrintInove?DepotId=4", () => Service.IsPrintInove(4));
            // An empty App is expected to go out as {}.
            await Call("POST " + A + "SaveSyLog", () => Service.SaveSyLog(new App()), "{}");
            await Call("GET api/TzdDicts/GetbyGroupNo?GroupNo=G1", () => Service.GetbyGroupNo("G1"));
            // Sell_Cat_StockHz is wrapped in Task.Run to give Call a task. The comma in Comps is
            // expected as %2c.
            var stock = await Call("GET " + A + "Sell_Cat_StockHz?Date1=2026-01-01&Date2=2026-01-31&key=k&Comps=1%2c2", () => Task.Run(() => Service.Sell_Cat_StockHz("2026-01-01", "2026-01-31", "k", "1,2")));
            Assert.Equal("hz", stock.data);
        }

        [Fact]
        public async Task MenusRightsAndScreenTexts()
        {
            Answer("api/Menu/GetMenuList", "{\"success\":true,\"data\":[{},{}]}");
            Answer("api/Menu/GetAuthList", "{\"success\":true,\"data\":[{\"Id\":1,\"AuthName\":\"print\",\"AuthValue\":4}]}");
            // TransLang's data is itself a JSON string, escaped a second time here, holding
            // translated texts under names that LHome reads.
            Answer(A + "TransLang", "{\"success\":true,\"data\":\"{\\\"SY\\\":\\\"Inicio\\\",\\\"YYLB\\\":\\\"Idioma\\\"}\"}");

            // PageSize is never set but appears as 10, so a new QueryParameters carries 10.
            var menus = await Call("GET api/Menu/GetMenuList?PageIndex=1&PageSize=10&Search=pick", () => Service.GetMenuListAsync(new QueryParameters { PageIndex = 1, Search = "pick" }));
            Assert.Equal(2, menus.data.Count);
            var auth = await Call("GET api/Menu/GetAuthList", () => Service.GetAuthListAsync());
            Assert.Equal(4, auth.data.Single().AuthValue);
            // The TransBody's json holds a fresh LHome's default texts.
            var texts = new TransBody { json = JsonConvert.SerializeObject(new LHome()) };
            var trans = await Call("POST " + A + "TransLang", () => Service.TransLang(texts), JsonConvert.SerializeObject(texts));
            // The request carries the untranslated defaults, and one of them is checked by its
            // value.
            Assert.Contains("首页", Api.Requests.Last().Body);
            // The reply's data is parsed a second time, into LHome, to read a translated member.
            Assert.Equal("Inicio", JsonConvert.DeserializeObject<LHome>(trans.data).SY);
        }

        [Fact]
        public async Task Picking()
        {
            Answer(S + "JHYOrders", "{\"success\":true,\"data\":{\"Status\":true,\"Srv_Id\":1,\"Bill_Id\":88}}");
            Answer(S + "ShowDataFromFZR", "{\"success\":true,\"data\":[{\"Emp_Id\":3,\"Emp_Name\":\"Luis\"}]}");
            Answer(S + "ShowDataFromCurSearch", "{\"success\":true,\"data\":{\"Head\":{\"Bill_Code\":\"X1\"},\"Body\":[]}}");

            // Status and Bill_Id come back through data. The POST sends empId in the query and the
            // body is not compared.
            var order = await Call("POST " + S + "JHYOrders?empId=3", () => Service.JHYOrders(3));
            Assert.True(order.data.Status);
            Assert.Equal(88, order.data.Bill_Id);
            await Call("POST " + S + "JHYYKOrders?empId=3", () => Service.JHYYKOrders(3));
            await Call("GET " + S + "GetEmloyeeLabel", () => Service.GetEmloyeeLabel());
            await Call("GET " + S + "ShowDataFromCKCK", () => Service.ShowDataFromCKCK());
            await Call("GET " + S + "ShowDataFromYKCKCK", () => Service.ShowDataFromYKCKCK());
            Assert.Equal("Luis", (await Call("GET " + S + "ShowDataFromFZR?depot_Id=4", () => Service.ShowDataFromFZR(4))).data.Single().Emp_Name);
            await Call("GET " + S + "ShowDataFromYKFZR?depot_Id=4", () => Service.ShowDataFromYKFZR(4));
            await Call("GET " + S + "ShowDataFromCWSP", () => Service.ShowDataFromCWSP());
            await Call("GET " + S + "ShowDataFromBtnSearch?key=X&start=2026-01-01&end=2026-02-01", () => Service.ShowDataFromBtnSearch("X", "2026-01-01", "2026-02-01"));
            await Call("GET " + S + "ShowDataFromYKBtnSearch?key=X&start=2026-01-01&end=2026-02-01", () => Service.ShowDataFromYKBtnSearch("X", "2026-01-01", "2026-02-01"));
            // The stub's Head is an object and Body an empty array.
            var table = await Call("GET " + S + "ShowDataFromCurSearch?serId=1&billId=88", () => Service.ShowDataFromCurSearch(1, 88));
            // Head comes back untyped and is read as a JObject.
            Assert.Equal("X1", ((Newtonsoft.Json.Linq.JObject)table.data.Head)["Bill_Code"].ToString());
            await Call("GET " + S + "ShowDataFromYKCurSearch?serId=1&billId=88", () => Service.ShowDataFromYKCurSearch(1, 88));
        }

        [Fact]
        public async Task CheckingASalesBill()
        {
            Answer(S + "FHOrders", "{\"success\":true,\"data\":[{\"Rv_Id\":5,\"Bill_Code\":\"XS1\",\"Bill_Rows\":3}]}");
            Answer(S + "FhCompare", "{\"success\":true,\"data\":[{\"Goods_Id\":7,\"Jh_Qty\":3,\"Fh_Qty\":2}]}");
            Answer(S + "FHSave", "{\"success\":true,\"data\":{\"Status\":true,\"Msg\":\"saved\",\"Fhs\":[{}]}}");
            Answer(S + "GetMaxBultos", "{\"success\":true,\"data\":6}");
            // Head and Body are JSON strings inside TableJson, so the sent body is JSON that holds
            // escaped JSON.
            var table = new TableJson { Head = "{\"Bill_Id\":88}", Body = "[]", Type = "fh" };
            // Serialized once because FHSave and FHEndSave both send the same table.
            var tableBody = JsonConvert.SerializeObject(table);

            await Call("POST " + S + "StartFH?empId=3", () => Service.StartFH(3));
            var orders = await Call("GET " + S + "FHOrders?emp_Id=3", () => Service.FHOrders(3));
            Assert.Equal("XS1", orders.data.Single().Bill_Code);
            Assert.Equal(3, orders.data.Single().Bill_Rows);
            await Call("GET " + S + "FHFHOrders?emp_Id=3", () => Service.FHFHOrders(3));
            await Call("GET " + S + "FHProOrder?rv_Id=5", () => Service.FHProOrder(5));
            await Call("GET " + S + "FHAreaOrder?srv_Id=1&bill_Id=88", () => Service.FHAreaOrder(1, 88));
            await Call("GET " + S + "FHBackOrder", () => Service.FHBackOrder());
            // Two server and bill pairs are sent, the second under xs_ names.
            await Call("POST " + S + "FuHe?serId=1&billId=88&xs_serId=2&xs_billId=99", () => Service.FuHe(1, 88, 2, 99));
            await Call("GET " + S + "FHSearch?billCode=XS1", () => Service.FHSearch("XS1"));
            await Call("POST " + S + "BHqr?billCode=XS1", () => Service.BHqr("XS1"));
            await Call("POST " + S + "FHCheck?serId=1&billId=88", () => Service.FHCheck(1, 88));
            await Call("POST " + S + "FHAway?empId=3", () => Service.FHAway(3));
            await Call("GET " + S + "FhDetails?serId=1&billId=88", () => Service.FhDetails(1, 88));
            await Call("GET " + S + "FhFresh?serId=1&billId=88&empId=3", () => Service.FhFresh(1, 88, 3));
            await Call("GET " + S + "FhPrewSave?serId=1&billId=88", () => Service.FhPrewSave(1, 88));
            var compare = await Call("GET " + S + "FhCompare?serId=1&billId=88", () => Service.FhCompare(1, 88));
            // Jh_Qty 3 and Fh_Qty 2 come through as numbers, leaving a difference of 1.
            Assert.Equal(3 - 2, compare.data.Single().Jh_Qty - compare.data.Single().Fh_Qty);
            var saved = await Call("POST " + S + "FHSave", () => Service.FHSave(table), tableBody);
            Assert.Equal("saved", saved.data.Msg);
            // One empty object in Fhs parses to a one-element list.
            Assert.Single(saved.data.Fhs);
            await Call("GET " + S + "FhRet?serId=1&billId=88&empId=3", () => Service.FhRet(1, 88, 3));
            await Call("GET " + S + "FhEditOk?serId=1&billId=88", () => Service.FhEditOk(1, 88));
            await Call("GET " + S + "FhEditOk2?tpsLabel=SEUR", () => Service.FhEditOk2("SEUR"));
            await Call("POST " + S + "FHEndSave", () => Service.FHEndSave(table), tableBody);
            await Call("GET " + S + "GetOutDepot?serId=1&billId=88", () => Service.GetOutDepot(1, 88));
            await Call("GET " + S + "GetOutDepotHead?SrvId=1&BillId=88", () => Service.GetOutDepotHead(1, 88));
            // GetMaxBultos takes the bill id first and the server id second, and its query keeps
            // that order, BillId then SrvId.
            Assert.Equal(6, (await Call("GET " + S + "GetMaxBultos?BillId=88&SrvId=1", () => Service.GetMaxBultos(88, 1))).data);
            await Call("POST " + S + "UpOutDepotFHsBulto?Bulto=6&Id=40", () => Service.UpOutDepotFHsBulto(6, 40));
            await Call("GET " + S + "GetOutDepotFhScanLog?Id=40", () => Service.GetOutDepotFhScanLog(40));
            // A list holding one empty DTO is expected as [{}].
            await Call("POST " + S + "SaveScalogs", () => Service.SaveScalogs(new List<T_OutDepot_ScanLogDto> { new T_OutDepot_ScanLogDto() }), "[{}]");
            // The query name is spelled BIll_Id exactly, so the expectation must match that
            // casing.
            await Call("POST " + S + "GetCodeInfo?BIll_Id=88&Type=inv", () => Service.GetCodeInfo(88, "inv"));
            await Call("GET " + S + "SCFhCode?Bill_Code=XS1", () => Service.SCFhCode("XS1"));
            var goods = new List<SCGoodsList> { new SCGoodsList { Bill_Code = "XS1", Goods_Id = 7 } };
            // The goods list is the whole JSON body, as in the list case of BaseRequestTests.
            await Call("POST " + S + "FHGS1Save", () => Service.FHGS1Save(goods), JsonConvert.SerializeObject(goods));
        }

        [Fact]
        public async Task CheckingAnOnlineShopOrder()
        {
            Answer(S + "FhEbpReset", "{\"success\":true,\"data\":1}");
            // This route answers a bare object without the envelope, and the result exposes Status
            // and Msg directly.
            Answer(S + "EbpPutOnNotice", "{\"Status\":true,\"Msg\":\"noticed\"}");
            Answer(S + "IsEbpByJh", "{\"success\":true,\"data\":true}");
            // Type is left unset, and the expected body is built by the same serializer, so it
            // matches whatever that gives.
            var table = new TableJson { Head = "{}", Body = "[{\"Goods_Id\":7}]" };

            await Call("GET " + S + "FhEbpData?serId=1&billId=88", () => Service.FhEbpData(1, 88));
            await Call("GET " + S + "FhEbpLog?serId=1&billId=88&key=k", () => Service.FhEbpLog(1, 88, "k"));
            await Call("POST " + S + "FHEbpSave", () => Service.FHEbpSave(table), JsonConvert.SerializeObject(table));
            // data 1 comes back as a number.
            Assert.Equal(1, (await Call("POST " + S + "FhEbpReset?serId=1&billId=88&billCode=EB1", () => Service.FhEbpReset(1, 88, "EB1"))).data);
            await Call("POST " + S + "FhEbpPutOn?serId=1&billId=88&billCode=EB1&empId=3&rv_Id=5", () => Service.FhEbpPutOn(1, 88, "EB1", 3, 5));
            await Call("GET " + S + "FhEbpEditOk?serId=1&billId=88&billCode=EB1", () => Service.FhEbpEditOk(1, 88, "EB1"));
            await Call("POST " + S + "FHEndEbpSave", () => Service.FHEndEbpSave(table), JsonConvert.SerializeObject(table));
            var notice = await Call("GET " + S + "EbpPutOnNotice?orderInfo=EB1&countryCode=ES", () => Service.EbpPutOnNotice("EB1", "ES"));
            Assert.True(notice.Status);
            Assert.Equal("noticed", notice.Msg);
            // CreateEbpWriteZTAndYS and GetFirstEbp take the bill id first and put BillId first in
            // the query.
            await Call("POST " + S + "CreateEbpWriteZTAndYS?BillId=88&SrvId=1", () => Service.CreateEbpWriteZTAndYS(88, 1));
            await Call("GET " + S + "GetFirstEbp?BillId=88&SrvId=1", () => Service.GetFirstEbp(88, 1));
            // IsEbpByJh takes the server id first and sends SrvId before BillId, the reverse of
            // the two calls above.
            Assert.True((await Call("GET " + S + "IsEbpByJh?SrvId=1&BillId=88", () => Service.IsEbpByJh(1, 88))).data);
            await Call("GET " + S + "GetSellCatOutDepoutList?Code=EB1", () => Service.GetSellCatOutDepoutList("EB1"));
            await Call("GET " + S + "GetSellCatOutDepoutListById?BillId=88", () => Service.GetSellCatOutDepoutListById(88));
            await Call("GET " + S + "GetSellCatOutDepoutIsPick?Code=EB1", () => Service.GetSellCatOutDepoutIsPick("EB1"));
            await Call("GET " + S + "GetSellOutProg?BillId=88", () => Service.GetSellOutProg(88));
        }

        [Fact]
        public async Task LabelsAndCarriers()
        {
            Answer(S + "FhSendDate", "{\"success\":true,\"data\":{\"Tps_NumNo\":\"T-0510\"}}");
            Answer(S + "GetClintSeurLabelInfo", "{\"success\":true,\"data\":{\"Tps_Id\":31,\"Tps_Email\":\"envios@seur.es\"}}");
            Answer(S + "GetSerurLables3", "{\"success\":true,\"data\":[{\"Sub_Id\":1,\"Pesos\":2.5},{\"Sub_Id\":2,\"Pesos\":1.5}]}");
            // O routes answer bare objects, not the envelope, so their result types read fields
            // such as Tps_Id and Labels at the top level.
            Answer(O + "GetBRTTPS", "{\"ResponseCode\":0,\"Tps_Id\":31}");
            Answer(O + "OperateSeurLabel", "{\"ResponseCode\":0,\"Labels\":\"ZPL\"}");
            // This answer is sent in GBK, and the assert below expects the Chinese text to come
            // back intact.
            Answer(O + "GetStandardLabelFile", "{\"ResponseCode\":0,\"ResponseResult\":\"面单\"}", CodePages.Gbk);
            Answer(O + "GenerateInvoicePDF", "{\"code\":0}");
            Answer(O + "NewGenerateInvoicePDF", "{\"code\":0,\"msg\":\"F1.pdf\"}");

            // Label printing is a POST whose arguments are all in the query.
            await Call("POST " + S + "FHPrintLabel?serId=1&billId=88&billCode=XS1", () => Service.FHPrintLabel(1, 88, "XS1"));
            await Call("GET " + S + "FhLabel?serId=1&billId=88&billCode=XS1&tpsLabel=SEUR", () => Service.FhLabel(1, 88, "XS1", "SEUR"));
            Assert.Equal("T-0510", (await Call("GET " + S + "FhSendDate?serId=1&billId=88&billCode=XS1&sendDate=2026-05-10", () => Service.FhSendDate(1, 88, "XS1", "2026-05-10"))).data.Tps_NumNo);
            await Call("POST " + S + "FHSeurSave", () => Service.FHSeurSave(new TableJson()), JsonConvert.SerializeObject(new TableJson()));
            await Call("GET " + S + "GetTpsNumbers?tpsNumber=7&to_post=28001&to_nation=ES", () => Service.GetTpsNumbers("7", "28001", "ES"));
            await Call("POST " + S + "UpdateTpsId?serId=1&billId=88&billCode=XS1", () => Service.UpdateTpsId(1, 88, "XS1"));
            // A null body skips Call's body check; the next line parses the body instead.
            await Call("POST " + S + "InsertSerur", () => Service.InsertSerur(new List<SeurLabelInfo> { new SeurLabelInfo { Bultos2 = 2 } }), null);
            // Only Bultos2 of the first array element is checked, as the number 2.
            Assert.Equal(2, (int)Newtonsoft.Json.Linq.JArray.Parse(Api.Requests.Last().Body)[0]["Bultos2"]);
            Assert.Equal("envios@seur.es", (await Call("GET " + S + "GetClintSeurLabelInfo?CorpId=30&PostSource=1", () => Service.GetClintSeurLabelInfo(30, 1))).data.Tps_Email);
            var labels = await Call("GET " + S + "GetSerurLables3?SerId=1&BillId=88&BillCode=XS1", () => Service.GetSerurLables3(1, 88, "XS1"));
            // Pesos 2.5 and 1.5 are summed as decimals to 4.
            Assert.Equal(4m, labels.data.Sum(l => l.Pesos));
            var seur = new SeurLabels3 { Sub_Id = 1, Bill_Code = "XS1" };
            await Call("POST " + S + "SaveSerurLables3", () => Service.SaveSerurLables3(seur), JsonConvert.SerializeObject(seur));
            await Call("GET " + S + "GetOpenAuttps?TpsLable=BRT", () => Service.GetOpenAuttps("BRT"));
            await Call("GET " + S + "GetSptOutdepotcxbtnreprn?serId=1&billId=88&billCode=XS1", () => Service.GetSptOutdepotcxbtnreprn(1, 88, "XS1"));
            // Each string argument goes into the query under its own name, in argument order.
            var brt = await Call("GET " + O + "GetBRTTPS?post=26015&packType=1&countryCode=IT&isEbp=0&cif=C1&Customer=1&Corp_Id=30&Tps_Label=BRT&Accnt_Name=Sample", () => Service.GetBRTTPS("26015", "1", "IT", "0", "C1", "1", "30", "BRT", "Sample"));
            Assert.Equal(31, brt.Tps_Id);
            var seurLabel = await Call("GET " + O + "OperateSeurLabel?Srv_Id=1&Bill_Id=88&Bill_Code=XS1&Accnt_Name=Sample&Operate=print", () => Service.OperateSeurLabel(1, 88, "XS1", "Sample", "print"));
            Assert.Equal("ZPL", seurLabel.Labels);
            var file = await Call("GET " + O + "GetStandardLabelFile?Srv_Id=1&Bill_Id=88&Bill_Code=XS1&Accnt_Name=Sample&TpsType=GLS&Code=c1", () => Service.GetStandardLabelFile(1, 88, "XS1", "Sample", "GLS", "c1"));
            Assert.Equal("面单", file.ResponseResult);
            // Both invoice calls are expected to return null even though the stub answers code 0.
            Assert.Null(await Call("GET " + O + "GenerateInvoicePDF?Srv_Id=1&Bill_Id=88&Bill_Code=XS1&Accnt_Name=Sample&CType=pdf&Token=tk&t=2", () => Service.GenerateInvoicePDF(1, 88, "XS1", "Sample", "pdf", "tk", 2)));
            Assert.Null(await Call("GET " + O + "NewGenerateInvoicePDF?AccCode=ES01&Type=A&Code=F1", () => Service.NewGenerateInvoicePDF("ES01", "A", "F1")));
        }

        [Fact]
        public async Task Returns()
        {
            Answer(S + "GetToutDepotRetsBySearch", "{\"success\":true,\"data\":[{},{},{}]}");
            Answer(S + "CheckToutDepotRetTimeOut", "{\"success\":true,\"data\":true}");
            var table = new TableJson { Head = "{\"Bill_Id\":88}", Body = "[]" };

            await Call("GET " + S + "GetToutDepotRets?ServerId=1&BillId=88", () => Service.GetToutDepotRets(1, 88));
            await Call("GET " + S + "GetToutDepotRetsEdit?ServerId=1&BillId=88", () => Service.GetToutDepotRetsEdit(1, 88));
            // The table goes in the body and the edit type in the query, the split that
            // BaseRequestTests checks.
            await Call("POST " + S + "SaveToutDepotRets?Type=edit", () => Service.SaveToutDepotRets(table, "edit"), JsonConvert.SerializeObject(table));
            // The search key is the first argument, but the query lists Start, End and then
            // SearchKey.
            Assert.Equal(3, (await Call("GET " + S + "GetToutDepotRetsBySearch?Start=2026-01-01&End=2026-02-01&SearchKey=R1", () => Service.GetToutDepotRetsBySearch("R1", "2026-01-01", "2026-02-01"))).data.Count);
            await Call("GET " + S + "GetToutDeotData?ServerId=1&BillId=88", () => Service.GetToutDeotData(1, 88));
            Assert.True((await Call("GET " + S + "CheckToutDepotRetTimeOut?BillId=88", () => Service.CheckToutDepotRetTimeOut(88))).data);
        }

        [Fact]
        public async Task Goods()
        {
            Answer("api/Goods/GetGoodsById", "{\"success\":true,\"data\":{\"Goods_Id\":7,\"Goods_Code\":\"G7\",\"BarCode\":\"840\"}}");
            Answer("api/Goods/SyncGoods", "{\"success\":true,\"data\":[{\"Goods_Id\":7},{\"Goods_Id\":8}]}");

            // The bool is written as True, the form bool.ToString gives.
            Assert.Equal("840", (await Call("GET api/Goods/GetGoodsById?goodId=7&isEbp=True", () => Service.GetGoodsById(7, true))).data.BarCode);
            // No flag is passed, yet the query still carries IsEbp=False.
            await Call("GET api/Goods/GetGoods?key=G&IsEbp=False", () => Service.GetGoods("G"));
            // The POST's result list keeps the stub's order, 7 then 8.
            Assert.Equal(new[] { 7, 8 }, (await Call("POST api/Goods/SyncGoods", () => Service.SyncGoods())).data.Select(g => g.Goods_Id));
        }

        [Fact]
        public async Task PrintTemplatesAndReports()
        {
            Answer(P + "GetTemplate", "{\"success\":true,\"data\":{\"ID\":4,\"Name\":\"Label\",\"IsDefault\":true}}");
            Answer(P + "GetTemplateData", "{\"success\":true,\"data\":\"{}\"}");
            Answer(P + "IsPrintAgain", "{\"success\":true,\"data\":2}");
            // TParams1 already exists on a new TeamplateBody, so it can be written through its
            // indexer.
            var body = new TeamplateBody { TemplateId = 4 };
            body.TParams1["code"] = "XS1";
            var pos = new Sell_Cat_Gs_PosReportDto();

            Assert.Equal("Label", (await Call("GET " + P + "GetTemplate?templateId=4", () => Service.GetTemplate(4))).data.Name);
            await Call("GET " + P + "GetTemplates?formName=fh", () => Service.GetTemplates("fh"));
            await Call("GET " + P + "GetTemplatesByTemplateCode?TemplateCode=T1", () => Service.GetTemplatesByTemplateCode("T1"));
            // The template data "{}" comes back as a string, unparsed.
            Assert.Equal("{}", (await Call("POST " + P + "GetTemplateData", () => Service.GetTemplateData(body), JsonConvert.SerializeObject(body))).data);
            Assert.Equal(2, (await Call("GET " + P + "IsPrintAgain?BillId=88&BillCode=XS1", () => Service.IsPrintAgain(88, "XS1"))).data);
            await Call("GET " + P + "GetAllTemplates", () => Service.GetAllTemplates());
            // An empty report DTO goes out as {} to both report template routes.
            await Call("POST " + P + "GetReportTemplate", () => Service.GetReportTemplate(pos), "{}");
            await Call("POST " + P + "GetSellCatGsPosReportTemplate", () => Service.GetSellCatGsPosReportTemplate(pos), "{}");
            await Call("GET " + P + "GetOpenWebServiceLael", () => Service.GetOpenWebServiceLael());
            await Call("GET " + P + "GetOutDepotLoadMsg?BillId=88", () => Service.GetOutDepotLoadMsg(88));
            await Call("GET " + P + "GetOutDepotTrackMsg?BillId=88", () => Service.GetOutDepotTrackMsg(88));
            // These two calls use the S prefix even though they sit among the print calls.
            await Call("POST " + S + "FhOutDepotTrack", () => Service.FhOutDepotTrack(new T_OutDepotTrackDto()), "{}");
            await Call("POST " + S + "GetSellCatOutDetpotCxGridDate", () => Service.GetSellCatOutDetpotCxGridDate(new Sell_Cat_OutDepotCxSearch()), "{}");
            await Call("GET " + S + "GetSellCatOutDetpotCxOperatorGridDate?SrvId=1&BillId=88", () => Service.GetSellCatOutDetpotCxOperatorGridDate(1, 88));
        }

        [Fact]
        public async Task BookSendingOnAgbs()
        {
            // This route has no api prefix.
            Answer("KZTSendBook/SendBookService", "{\"success\":true,\"message\":\"sent\"}");

            // The database name is sent in the query as dbname.
            var sent = await Call("GET KZTSendBook/SendBookService?dbname=KZT01", () => Service.KZTSendBook("KZT01"));

            Assert.True(sent.success);
            Assert.Equal("sent", sent.message);
        }
    }

    /// <summary>
    /// Gives the GBK encoding used for one stub answer.
    /// </summary>
    internal static class CodePages
    {
        public static Encoding Gbk
        {
            get
            {
                // GBK is not among the encodings .NET Core has by default, so the code pages
                // provider is registered before GetEncoding asks for it.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                return Encoding.GetEncoding("GBK");
            }
        }
    }
}
