/*
 * Wraps each remote warehouse operation in a typed asynchronous call. Every public method copies
 * its arguments into a freshly built request object and hands it to a new BaseServiceRequest whose
 * type argument is the method's own result type. It then returns whatever that helper produces.
 * Most calls go through GetRequest, with RestSharp's Method.POST passed explicitly for the calls
 * that save or change data, and two calls use GetWmsRequest instead. No fields are kept, so calls
 * share no state inside this class and nothing here enforces an order between them; exactly one
 * method blocks on the task instead of awaiting it.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WMS.Core.Common;
using WMS.Core.Entity;
using WMS.Core.Interfaces;
using WMS.Core.Request;
using WMS.Core.Response;
using WMS.Dto;
using WMS.Core.Query;
using WMS.Core.Collections;

namespace WMS.Service
{
    /// <summary>
    /// Every method follows the same three steps: create the helper, fill a request, return the
    /// helper's result. Adding an operation therefore means choosing a request type, a result type
    /// and whether to pass Method.POST. No argument is checked or normalised here, so null, empty
    /// or out-of-range values reach the request exactly as supplied. Any exception raised by the
    /// helper surfaces to the caller when the returned task is awaited.
    /// </summary>
    public class WMSService : IWMSService
    {
        #region 获取服务器访问方式信息
        /// <summary>
        /// 获取服务器访问方式信息
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<ServerItem>> GetServer(string serverId)
        {
            // A new helper is built on every call and typed with the same BaseResponse<ServerItem>
            // the method returns, so the awaited value flows back without conversion; changing one
            // type means changing the other.
            var svr = new BaseServiceRequest<BaseResponse<ServerItem>>();
            // serverId is copied as given, so a null or empty id is not rejected here and reaches
            // the request unchanged.
            GetServerRequest request = new GetServerRequest()
            {
                serverId = serverId
            };
            // No Method argument is passed, so the call uses whatever verb GetRequest applies by
            // default; compare Login, which asks for POST explicitly.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取语言列表
        /// <summary>
        /// 获取语言列表
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<LanguageItem>>> GetLangs()
        {
            // The result is a list inside BaseResponse, and nothing here substitutes a default, so
            // callers must cope with an empty or absent list themselves.
            var svr = new BaseServiceRequest<BaseResponse<List<LanguageItem>>>();
            // The request is created with no values set; the request type alone identifies what is
            // being asked for.
            GetLangsRequest request = new GetLangsRequest();
            return await svr.GetRequest(request);
        }
        #endregion

        #region 登录
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="account"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public async Task<BaseResponse<LoginResp>> Login(string account, string password)
        {
            // Typed with BaseResponse<LoginResp>, the only call in this class that returns that
            // type.
            var svr = new BaseServiceRequest<BaseResponse<LoginResp>>();
            // account and password go into the request exactly as typed: no trimming, empty check
            // or transformation happens in this method.
            LoginRequest request = new LoginRequest()
            {
                account = account,
                password = password,
            };
            // Method.POST is passed explicitly here, unlike the lookups above that rely on
            // GetRequest's default verb.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 虚拟工号打包完成
        /// <summary>
        /// 虚拟工号打包完成
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> FhEbpEditOk(int serId, int billId, string billCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();
            // The three identifiers travel together. For example, FhEbpEditOk(2, 5031, "A-77")
            // yields serId 2, billId 5031 and billCode "A-77", and nothing here checks that the id
            // and the code name the same bill.
            FhEbpEditOkRequest request = new FhEbpEditOkRequest()
            {
                serId = serId,
                billId = billId,
                billCode = billCode
            };
            // Default verb again, even though UpdateTpsId below takes the same three arguments and
            // uses POST.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 新增保存信息
        /// <summary>
        /// 新增保存信息
        /// </summary>
        /// <param name="tbInfo"></param>
        /// <returns></returns>
        public async Task<BaseResponse<FhEndEbpSaveInfo>> FHEndEbpSave(TableJson tbInfo)
        {
            // One of several save calls that take a TableJson (FHSeurSave, FHEndSave, FHEbpSave,
            // FHSave and SaveToutDepotRets are the others). Each pairs it with a different request
            // type and result type, so they are not interchangeable.
            var svr = new BaseServiceRequest<BaseResponse<FhEndEbpSaveInfo>>();
            FHEndEbpSaveRequest request = new FHEndEbpSaveRequest()
            {
                tbInfo = tbInfo
            };
            // Sent with Method.POST; tbInfo is placed on the request as a whole, with no
            // inspection of its contents here.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 修改单号获取积分，并更新TPS积分状态
        /// <summary>
        /// 修改单号获取积分，并更新TPS积分状态
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<int>> UpdateTpsId(int serId, int billId, string billCode)
        {
            // The result type is BaseResponse<int>, so the helper is typed with that same wrapper.
            var svr = new BaseServiceRequest<BaseResponse<int>>();
            UpdateTpsIdRequest request = new UpdateTpsIdRequest()
            {
                serId = serId,
                billId = billId,
                billCode = billCode
            };
            // Uses POST where FhEbpEditOk, with identical arguments, uses the default verb; mixing
            // the two up would send the same values to a different operation.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取标准面单
        /// <summary>
        /// 获取标准面单
        /// </summary>
        /// <param name="srv_Id"></param>
        /// <param name="bill_Id"></param>
        /// <param name="bill_Code"></param>
        /// <param name="accnt_Name"></param>
        /// <param name="tpsType"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public async Task<TxtReposens> GetStandardLabelFile(int srv_Id, int bill_Id, string bill_Code, string accnt_Name, string tpsType, string code)
        {
            // The type argument here is the bare TxtReposens, not a BaseResponse wrapper, so
            // callers receive that object directly.
            var svr = new BaseServiceRequest<TxtReposens>();
            // The snake-case parameters map onto the request's underscore-Pascal properties one to
            // one: srv_Id goes to Srv_Id, bill_Code to Bill_Code, tpsType to TpsType and code to
            // Code.
            GetStandardLabelFileRequest request = new GetStandardLabelFileRequest()
            {
                Srv_Id = srv_Id,
                Bill_Id = bill_Id,
                Bill_Code = bill_Code,
                Accnt_Name = accnt_Name,
                TpsType = tpsType,
                Code = code
            };

            // Goes through GetWmsRequest rather than GetRequest; OperateSeurLabel is the only
            // other method in this class that does so.
            return await svr.GetWmsRequest(request);
        }
        #endregion

        #region 获取收件地址代码
        /// <summary>
        /// 获取收件地址代码
        /// </summary>
        /// <param name="tpsNumber"></param>
        /// <param name="to_post"></param>
        /// <param name="to_nation"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<SeurLabel>>> GetTpsNumbers(string tpsNumber, string to_post, string to_nation)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SeurLabel>>>();
            // All three values are strings, including to_post and to_nation, so their formats are
            // whatever the caller supplies.
            GetTpsNumbersRequest request = new GetTpsNumbersRequest()
            {
                tpsNumber = tpsNumber,
                to_post = to_post,
                to_nation = to_nation
            };
            // The answer is a list of SeurLabel entries wrapped in BaseResponse, fetched with the
            // default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 打印发票及物流费用
        /// <summary>
        /// 打印发票及物流费用
        /// </summary>
        /// <param name="srv_Id"></param>
        /// <param name="bill_Id"></param>
        /// <param name="bill_Code"></param>
        /// <param name="accnt_Name"></param>
        /// <returns></returns>
        public async Task<Result> GenerateInvoicePDF(int srv_Id, int bill_Id, string bill_Code, string accnt_Name, string cType, string token, int t)
        {
            // Returns a bare Result rather than a BaseResponse, so callers cannot read this result
            // through the same wrapper used by most other methods.
            var svr = new BaseServiceRequest<Result>();
            // Seven values are copied: the four bill fields plus cType into CType, token into
            // Token and t into t. The token is supplied per call and not kept by this class.
            GenerateInvoicePDFRequest request = new GenerateInvoicePDFRequest()
            {
                Srv_Id = srv_Id,
                Bill_Id = bill_Id,
                Bill_Code = bill_Code,
                Accnt_Name = accnt_Name,
                CType = cType,
                Token = token,
                t = t
            };
            // No Method argument, so the token and the other values go out using GetRequest's
            // default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 生成发票
        /// <summary>
        /// 生成发票
        /// </summary>
        /// <param name="acccode"></param>
        /// <param name="type"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public async Task<Result> NewGenerateInvoicePDF(string acccode, string type, string code)
        {
            var svr = new BaseServiceRequest<Result>();
            // The lower-case parameter acccode is assigned to AccCode; type and code map to Type
            // and Code.
            NewGenerateInvoicePDFRequest request = new NewGenerateInvoicePDFRequest()
            {
                AccCode = acccode,
                Type = type,
                Code = code
            };
            // Shares the bare Result type with GenerateInvoicePDF but takes a different, shorter
            // set of inputs.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 100同时几点打印运营商面单接口
        /// <summary>
        /// 100同时几点打印运营商面单接口
        /// </summary>
        /// <param name="post"></param>
        /// <param name="packType"></param>
        /// <param name="countryCode"></param>
        /// <param name="isEbp"></param>
        /// <param name="cif"></param>
        /// <param name="Customer"></param>
        /// <param name="Corp_Id"></param>
        /// <param name="Tps_Label"></param>
        /// <param name="Accnt_Name"></param>
        /// <returns></returns>
        public async Task<Reposens> GetBRTTPS(string post, string packType, string countryCode, string isEbp, string cif, string Customer, string Corp_Id, string Tps_Label, string Accnt_Name)
        {
            var svr = new BaseServiceRequest<Reposens>();
            // All nine inputs are strings, including isEbp and Corp_Id, unlike GetGoodsById's bool
            // isEbp and GetClintSeurLabelInfo's int corpId. Callers must therefore format these
            // themselves.
            GetBRTTPSRequest request = new GetBRTTPSRequest()
            {
                post = post,
                packType = packType,
                countryCode = countryCode,
                isEbp = isEbp,
                cif = cif,
                Customer = Customer,
                Corp_Id = Corp_Id,
                Tps_Label = Tps_Label,
                Accnt_Name = Accnt_Name
            };
            // Returns a bare Reposens, typed directly on the helper with no BaseResponse wrapper.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 请求带打印面单信息信息
        /// <summary>
        /// 请求带打印面单信息信息
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <param name="tpsLabel"></param>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> FhLabel(int serId, int billId, string billCode, string tpsLabel)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();
            // Same three bill identifiers as FhEbpEditOk plus tpsLabel, and the same
            // BaseResponse<TableInfo> result.
            FhLabelRequest request = new FhLabelRequest()
            {
                serId = serId,
                billId = billId,
                billCode = billCode,
                tpsLabel = tpsLabel
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 生成任务编号--转换为寄件格式日期
        /// <summary>
        /// 生成任务编号--转换为寄件格式日期
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <param name="sendDate"></param>
        /// <returns></returns>
        public async Task<BaseResponse<LabelDate>> FhSendDate(int serId, int billId, string billCode, string sendDate)
        {
            var svr = new BaseServiceRequest<BaseResponse<LabelDate>>();
            // sendDate stays a string end to end: this method neither parses it nor converts it to
            // DateTime, so its format is entirely up to the caller.
            FhSendDateRequest request = new FhSendDateRequest()
            {
                serId = serId,
                billId = billId,
                billCode = billCode,
                sendDate = sendDate
            };
            // The result is wrapped as BaseResponse<LabelDate>.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 除5002外在保存换取条码前判断订单是否存在反仓单产生，如果存在则提示批次号
        /// <summary>
        /// 除5002外在保存换取条码前判断订单是否存在反仓单产生，如果存在则提示批次号
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<GOutDepot>> GetOutDepot(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<GOutDepot>>();

            // Only the server id and bill id are sent, without a bill code.
            GetOutDepotRequest request = new GetOutDepotRequest()
            {
                serId = serId,
                billId = billId
            };
            // The result is a single GOutDepot wrapped in BaseResponse.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 保存一次并获取Seur保存信息
        /// <summary>
        /// 保存并获取Seur保存信息
        /// </summary>
        /// <param name="tbInfo"></param>
        /// <returns></returns>
        public async Task<BaseResponse<SeurSaveInfo>> FHSeurSave(TableJson tbInfo)
        {
            // Typed with BaseResponse<SeurSaveInfo>, the result specific to this save call.
            var svr = new BaseServiceRequest<BaseResponse<SeurSaveInfo>>();
            FHSeurSaveRequest request = new FHSeurSaveRequest()
            {
                tbInfo = tbInfo
            };
            // Sent with Method.POST, as every TableJson save in this class is.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 保存后操作得到返回信息
        /// <summary>
        /// 保存后操作得到返回信息
        /// </summary>
        /// <param name="tbInfo"></param>
        /// <returns></returns>
        public async Task<BaseResponse<FhEndSaveInfo>> FHEndSave(TableJson tbInfo)
        {
            var svr = new BaseServiceRequest<BaseResponse<FhEndSaveInfo>>();
            // Same single-argument shape as FHSeurSave, but with its own request type and with
            // FhEndSaveInfo as the result.
            FHEndSaveRequest request = new FHEndSaveRequest()
            {
                tbInfo = tbInfo
            };
            // POST, like the other TableJson saves.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获得建议的收货员列表
        /// <summary>
        /// 获得建议的收货员列表
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<VzdEmployee>>> GetEmloyeeLabel()
        {
            // Typed for a list of VzdEmployee records.
            var svr = new BaseServiceRequest<BaseResponse<List<VzdEmployee>>>();

            // The initializer is empty, so the request carries no filter or employee id of its
            // own.
            GetEmloyeeLabelRequest request = new GetEmloyeeLabelRequest()
            {
            };

            // Default verb; the result is the wrapped list, which may come back empty.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 交货明细未完成前生成生成标签号
        /// <summary>
        /// 交货明细未完成前生成生成标签号
        /// </summary>
        /// <param name="tpsLabel"></param>
        /// <returns></returns>
        public async Task<BaseResponse<FhOk2>> FhEditOk2(string tpsLabel)
        {
            var svr = new BaseServiceRequest<BaseResponse<FhOk2>>();

            // The only input is tpsLabel, unlike FhEditOk, which takes server and bill ids.
            FhEditOk2Request request = new FhEditOk2Request()
            {
                tpsLabel = tpsLabel
            };

            // The result is FhOk2 wrapped in BaseResponse.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 检查包装完成信息
        /// <summary>
        /// 检查包装完成信息
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> FhEditOk(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();

            // Takes only serId and billId, while FhEbpEditOk also sends billCode; both calls
            // return BaseResponse<TableInfo>.
            FhEditOkRequest request = new FhEditOkRequest()
            {
                serId = serId,
                billId = billId
            };

            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 国际物流上架
        /// <summary>
        /// 国际物流上架
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <param name="empId"></param>
        /// <param name="rv_Id"></param>
        /// <returns></returns>
        public async Task<BaseResponse<EbbCountryInfo>> FhEbpPutOn(int serId, int billId, string billCode, int empId, int rv_Id)
        {
            var svr = new BaseServiceRequest<BaseResponse<EbbCountryInfo>>();
            // Five values are sent: three bill identifiers plus empId and rv_Id, which keeps its
            // underscore name on the request.
            FhEbpPutOnRequest request = new FhEbpPutOnRequest()
            {
                serId = serId,
                billId = billId,
                billCode = billCode,
                empId = empId,
                rv_Id = rv_Id
            };
            // POST; the result is an EbbCountryInfo inside BaseResponse.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 国际转发重置
        /// <summary>
        /// 国际转发重置
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<int>> FhEbpReset(int serId, int billId, string billCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<int>>();
            // Same three-identifier shape as UpdateTpsId and the same BaseResponse<int> result
            // type; only the request type tells the two apart.
            FhEbpResetRequest request = new FhEbpResetRequest()
            {
                serId = serId,
                billId = billId,
                billCode = billCode
            };
            // Sent with Method.POST.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region Fh_Ebp_Log
        /// <summary>
        /// Fh_Ebp_Log
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<EbbFhsLog>>> FhEbpLog(int serId, int billId, string key)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<EbbFhsLog>>>();
            // key is passed through as a string filter alongside the two ids, with no null or
            // empty check.
            FhEbpLogRequest request = new FhEbpLogRequest()
            {
                serId = serId,
                billId = billId,
                key = key
            };
            // Returns a possibly empty list of EbbFhsLog entries using the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 保存一次并获取Ebp保存信息
        /// <summary>
        /// 保存并获取Ebp保存信息
        /// </summary>
        /// <param name="tbInfo"></param>
        /// <returns></returns>
        public async Task<BaseResponse<EbpFhSaveInfo>> FHEbpSave(TableJson tbInfo)
        {
            var svr = new BaseServiceRequest<BaseResponse<EbpFhSaveInfo>>();
            // Wraps the TableJson in FHEbpSaveRequest; the result is EbpFhSaveInfo.
            FHEbpSaveRequest request = new FHEbpSaveRequest()
            {
                tbInfo = tbInfo
            };
            // POST, matching the other TableJson saves.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取列表内容
        /// <summary>
        /// 获取列表内容
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<SaleCatEbpFhs>>> FhEbpData(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SaleCatEbpFhs>>>();

            // The trailing comma in the initializer has no effect; only the two ids are set.
            FhEbpDataRequest request = new FhEbpDataRequest()
            {
                serId = serId,
                billId = billId,
            };
            // The result is a list of SaleCatEbpFhs rows.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 直接显示代发货的订单内容
        /// <summary>
        /// 直接显示代发货的订单内容
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="empId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<FhRetHead>> FhRet(int serId, int billId, int empId)
        {
            var svr = new BaseServiceRequest<BaseResponse<FhRetHead>>();
            // empId is added to the usual server and bill ids.
            FhRetRequest request = new FhRetRequest()
            {
                serId = serId,
                billId = billId,
                empId = empId
            };
            // Fetched with the default verb and returned as BaseResponse<FhRetHead>.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取打印Label信息
        /// <summary>
        /// 获取打印Label信息
        /// </summary>
        /// <param name="tbInfo"></param>
        /// <returns></returns>
        public async Task<BaseResponse<OutDepotFhSaveInfo>> FHSave(TableJson tbInfo)
        {
            var svr = new BaseServiceRequest<BaseResponse<OutDepotFhSaveInfo>>();
            // Despite the shared TableJson input, this call's result type is OutDepotFhSaveInfo,
            // distinct from the other save calls.
            FHSaveRequest request = new FHSaveRequest()
            {
                tbInfo = tbInfo
            };
            // Sent with Method.POST.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 预览数据
        /// <summary>
        /// 预览数据
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<FhPreviewItem>> FhPrewSave(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<FhPreviewItem>>();
            // Only the two ids are sent; this method does not take a TableJson.
            FhPrewSaveRequest request = new FhPrewSaveRequest()
            {
                serId = serId,
                billId = billId,
            };
            // No Method argument is given, so this call uses GetRequest's default verb rather than
            // POST.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 仓储系统的明细与原采购单进行比较
        /// <summary>
        /// 明细比较
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<FhCompareItem>>> FhCompare(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<FhCompareItem>>>();
            // The two ids identify the bill whose lines are compared.
            FhCompareRequest request = new FhCompareRequest()
            {
                serId = serId,
                billId = billId,
            };
            // Returns a list of FhCompareItem rows; an empty list is passed back as is.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取商品信息
        /// <summary>
        /// isEbp defaults to false, so a caller that omits it sends false explicitly rather than
        /// leaving the value unset.
        /// </summary>
        public async Task<BaseResponse<GoodsItem>> GetGoodsById(int goodId, bool isEbp = false)
        {
            var svr = new BaseServiceRequest<BaseResponse<GoodsItem>>();
            // goodId and isEbp are copied onto lower-case request properties of the same names.
            GetGoodsByIdRequest request = new GetGoodsByIdRequest()
            {
                goodId = goodId,
                isEbp = isEbp
            };
            // The result is a single GoodsItem wrapped in BaseResponse.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 搜索商品--自动加载
        /// <summary>
        /// 搜索商品--自动加载
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<GoodsItem>>> GetGoods(string key, bool isEbp = false)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<GoodsItem>>>();
            // Here the flag goes to a capitalised IsEbp property, unlike GetGoodsById's isEbp,
            // even though both parameters default to false.
            GetGoodsRequest request = new GetGoodsRequest()
            {
                key = key,
                IsEbp = isEbp
            };
            // Returns a list of GoodsItem for the given key; a null or empty key is forwarded
            // without being checked here.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 物料同步
        /// <summary>
        /// The result element type is Goods, not GoodsItem as in the two goods lookups above.
        /// </summary>
        public async Task<BaseResponse<List<Goods>>> SyncGoods()
        {
            var svr = new BaseServiceRequest<BaseResponse<List<Goods>>>();
            // The request is created with no values set.
            SyncGoodsRequest request = new SyncGoodsRequest()
            {

            };

            // An empty request is still sent with Method.POST.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 待复核明细
        /// <summary>
        /// 待复核明细
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotFhDetailItem>>> FhDetails(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotFhDetailItem>>>();
            // serId and billId are the only inputs.
            FhDetailsRequest request = new FhDetailsRequest()
            {
                serId = serId,
                billId = billId
            };
            // The result is a list of SallCatOutDepotFhDetailItem rows.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 重新复核
        /// <summary>
        /// 重新复核
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> FhFresh(int serId, int billId, int empId)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();
            // empId is sent along with the ids, although the XML comment documents only the first
            // two parameters.
            FhFreshRequest request = new FhFreshRequest()
            {
                serId = serId,
                billId = billId,
                empId = empId
            };
            // Returns BaseResponse<TableInfo> through the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 打印标签
        /// <summary>
        /// 打印标签
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<SallCatOutDepotFHLabelItem>> FHPrintLabel(int serId, int billId, string billCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<SallCatOutDepotFHLabelItem>>();
            // GetSptOutdepotcxbtnreprn further down takes the same three values and returns the
            // same SallCatOutDepotFHLabelItem type, but through a different request type.
            FHPrintLabelRequest request = new FHPrintLabelRequest()
            {
                serId = serId,
                billId = billId,
                billCode = billCode
            };
            // This one is sent with Method.POST, whereas GetSptOutdepotcxbtnreprn uses the default
            // verb.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 提交退货
        /// <summary>
        /// 提交退货
        /// </summary>
        /// <param name="empId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<int>> FHAway(int empId)
        {
            var svr = new BaseServiceRequest<BaseResponse<int>>();
            // empId is the only value sent.
            FHAwayRequest request = new FHAwayRequest()
            {
                empId = empId
            };
            // POST, with a BaseResponse<int> result.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region FHCheck 检查员检查请求
        /// <summary>
        /// FHCheck
        /// </summary>
        /// <param name="serId">服务器Id</param>
        /// <param name="billId">单号id</param>
        /// <returns></returns>
        public async Task<BaseResponse<EmpOrderInfo>> FHCheck(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<EmpOrderInfo>>();
            // The two ids are sent, and the XML comment above documents what each one holds.
            FHCheckRequest request = new FHCheckRequest()
            {
                serId = serId,
                billId = billId
            };
            // POST; the result is EmpOrderInfo, the same type that BHqr, JHYOrders and JHYYKOrders
            // return.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取单据信息
        /// <summary>
        /// 获取单据信息
        /// </summary>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<SallCatOutDepotFHSearchItem>> FHSearch(string billCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<SallCatOutDepotFHSearchItem>>();
            // Lookup is by bill code alone, with no server id.
            FHSearchRequest request = new FHSearchRequest()
            {
                billCode = billCode
            };
            // The result is a single SallCatOutDepotFHSearchItem fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region BHqr 报货确认
        /// <summary>
        /// BHqr 报货确认
        /// </summary>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<EmpOrderInfo>> BHqr(string billCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<EmpOrderInfo>>();
            // Takes only billCode, yet shares FHCheck's EmpOrderInfo result type.
            BHqrRequest request = new BHqrRequest()
            {
                billCode = billCode
            };
            // Sent with Method.POST.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 复核接口
        /// <summary>
        /// 复核接口
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="xs_serId"></param>
        /// <param name="xs_billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> FuHe(int serId, int billId, int xs_serId, int xs_billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();
            // Four ids are sent: the usual serId and billId plus xs_serId and xs_billId, which
            // keep their prefixed names on the request.
            FuHeRequest request = new FuHeRequest()
            {
                serId = serId,
                billId = billId,
                xs_serId = xs_serId,
                xs_billId = xs_billId
            };
            // POST, returning BaseResponse<TableInfo>.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取模板数据
        /// <summary>
        /// 获取模板数据
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetTemplateData(TeamplateBody tBody)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // tBody is passed as a whole object and is not inspected here.
            GetTemplateDataRequest request = new GetTemplateDataRequest()
            {
                tBody = tBody
            };

            // POST; the result is a string wrapped in BaseResponse.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 模板是否已经打印
        /// <summary>
        /// 校验是否重复打印
        /// </summary>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<int>> IsPrintAgain(int billId, string billCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<int>>();
            // The request type has the same name as this method and no Request suffix. BillId and
            // BillCode take the two arguments in the order given.
            IsPrintAgain request = new IsPrintAgain()
            {
                BillId = billId,
                BillCode = billCode
            };
            // The result is an int in BaseResponse, fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取模板列表
        /// <summary>
        /// 获取模板列表
        /// </summary>
        /// <param name="temptlateCode">模板code</param>
        /// <returns></returns>
        public async Task<BaseResponse<List<TemplateItem>>> GetTemplatesByTemplateCode(string temptlateCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<TemplateItem>>>();
            // The parameter temptlateCode is assigned to the request's TemplateCode property.
            GetTemplatesByTemplateCode request = new GetTemplatesByTemplateCode()
            {
                TemplateCode = temptlateCode
            };
            // Returns a list of TemplateItem for that code.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取模板
        /// <summary>
        /// 获取模板
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<TemplateItem>> GetTemplate(int templateId)
        {
            var svr = new BaseServiceRequest<BaseResponse<TemplateItem>>();
            // A single int id selects one template.
            GetTemplateRequest request = new GetTemplateRequest()
            {
                templateId = templateId
            };
            // Returns one TemplateItem, where GetTemplates below returns a list.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取模板
        /// <summary>
        /// 获取模板
        /// </summary>
        /// <param name="formName"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<TemplateItem>>> GetTemplates(string formName)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<TemplateItem>>>();
            // formName is forwarded unchecked.
            GetTemplatesRequest request = new GetTemplatesRequest()
            {
                formName = formName
            };
            // The result is a list of TemplateItem wrapped in BaseResponse.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 虚拟发货回滚
        /// <summary>
        /// 虚拟发货回滚
        /// </summary>
        /// <param name="empId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<int>> StartFH(int empId)
        {
            var svr = new BaseServiceRequest<BaseResponse<int>>();
            // empId is the only value, as with FHAway.
            StartFHRequest request = new StartFHRequest()
            {
                empId = empId
            };

            // POST with a BaseResponse<int> result, the same shape as FHAway but with a different
            // request type.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 虚拟发货待虚拟发货列表
        /// <summary>
        /// 虚拟发货待虚拟发货列表
        /// </summary>
        /// <param name="emp_Id"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotFHOrderItem>>> FHOrders(int emp_Id)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotFHOrderItem>>>();
            // emp_Id keeps its underscore both as parameter and as request property.
            FHOrdersRequest request = new FHOrdersRequest()
            {
                emp_Id = emp_Id
            };
            // Returns a list of SallCatOutDepotFHOrderItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取零售虚拟发货指定产品明细
        /// <summary>
        /// 获取零售虚拟发货指定产品明细
        /// </summary>
        /// <param name="rv_Id"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotFHProOrderItem>>> FHProOrder(int rv_Id)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotFHProOrderItem>>>();
            // rv_Id is the only input.
            FHProOrderRequest request = new FHProOrderRequest()
            {
                rv_Id = rv_Id
            };
            // Returns a list of SallCatOutDepotFHProOrderItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取零售虚拟发货指定产品明细
        /// <summary>
        /// 获取零售虚拟发货指定产品明细
        /// </summary>
        /// <param name="emp_Id"></param>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> FHFHOrders(int emp_Id)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();
            // Same single emp_Id input as FHOrders, but this call returns a TableInfo rather than
            // a list.
            FHFHOrdersRequest request = new FHFHOrdersRequest()
            {
                emp_Id = emp_Id
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region FHAreaOrder-待虚拟发货-直接扫描发货
        /// <summary>
        /// FHAreaOrder-待虚拟发货-直接扫描发货
        /// </summary>
        /// <param name="srv_Id"></param>
        /// <param name="bill_Id"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotFHAItem>>> FHAreaOrder(int srv_Id, int bill_Id)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotFHAItem>>>();
            // srv_Id and bill_Id keep their underscore names on the request.
            FHAreaOrderRequest request = new FHAreaOrderRequest()
            {
                srv_Id = srv_Id,
                bill_Id = bill_Id
            };
            // The result is a list of SallCatOutDepotFHAItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 待虚拟发货-直接发货
        /// <summary>
        /// 待虚拟发货-直接发货
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotFHAAItem>>> FHBackOrder()
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotFHAAItem>>>();
            // The initializer sets nothing, so the request carries no values.
            FHBackOrderRequest request = new FHBackOrderRequest()
            {
                
            };
            // Returns a list of SallCatOutDepotFHAAItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 已完成验货-已完成验货 
        /// <summary>
        /// 已完成验货-已完成验货
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotCKCKItem>>> ShowDataFromCKCK()
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotCKCKItem>>>();
            // The request carries no values.
            ShowDataFromCKCKRequest request = new ShowDataFromCKCKRequest()
            {
                
            };
            // Returns the same SallCatOutDepotCKCKItem list type as ShowDataFromYKCKCK; only the
            // request type tells the two apart.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 要验货-要验货
        /// <summary>
        /// 要验货-要验货
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotCKCKItem>>> ShowDataFromYKCKCK()
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotCKCKItem>>>();
            // An empty request of a different type from ShowDataFromCKCKRequest.
            ShowDataFromYKCKCKRequest request = new ShowDataFromYKCKCKRequest()
            {
                
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 已完成验货-能显示本人已完成验货
        /// <summary>
        /// 已完成验货-能显示本人已完成验货
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotJHYItem>>> ShowDataFromFZR(int depot_Id)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotJHYItem>>>();
            // depot_Id is the only input.
            ShowDataFromFZRRequest request = new ShowDataFromFZRRequest()
            {
                depot_Id = depot_Id
            };
            // Returns a list of SallCatOutDepotJHYItem, the same list type as ShowDataFromYKFZR.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 要验货-未能显示本人要验货
        /// <summary>
        /// 要验货-未能显示本人要验货
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotJHYItem>>> ShowDataFromYKFZR(int depot_Id)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotJHYItem>>>();
            // Same single depot_Id input as ShowDataFromFZR.
            ShowDataFromYKFZRRequest request = new ShowDataFromYKFZRRequest()
            {
                depot_Id = depot_Id
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 查看指定单号的明细-待虚拟发货指定用户-查找
        /// <summary>
        /// 查看指定单号的明细-待虚拟发货指定用户-查找
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotCWSPItem>>> ShowDataFromCWSP()
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotCWSPItem>>>();
            // The request carries no values.
            ShowDataFromCWSPRequest request = new ShowDataFromCWSPRequest()
            {
                
            };
            // Returns a list of SallCatOutDepotCWSPItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 已完成查询查找
        /// <summary>
        /// 已完成查询查找
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotSearchItem>>> ShowDataFromBtnSearch(string key, string start, string end)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotSearchItem>>>();
            // start and end are strings passed through unparsed. Nothing here checks their format
            // or that start comes before end, so an empty range or reversed dates reach the
            // request unchanged.
            ShowDataFromBtnSearchRequest request = new ShowDataFromBtnSearchRequest()
            {
                key = key,
                start = start,
                end = end
            };
            // Returns a list of SallCatOutDepotSearchItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 已完成要验货查询查找
        /// <summary>
        /// 已完成查询查找
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<List<SallCatOutDepotYKSearchItem>>> ShowDataFromYKBtnSearch(string key, string start, string end)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SallCatOutDepotYKSearchItem>>>();
            // Same key, start and end shape as ShowDataFromBtnSearch, with the same lack of
            // checks.
            ShowDataFromYKBtnSearchRequest request = new ShowDataFromYKBtnSearchRequest()
            {
                key = key,
                start = start,
                end = end
            };
            // Returns the YK-specific item type, SallCatOutDepotYKSearchItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 已完成查询点击某行显示指定明细-已完成查询-点击
        /// <summary>
        /// 已完成查询点击某行显示指定明细-已完成查询-点击
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> ShowDataFromCurSearch(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();
            // The two ids select one row.
            ShowDataFromCurSearchRequest request = new ShowDataFromCurSearchRequest()
            {
                serId = serId,
                billId = billId
            };
            // The result is BaseResponse<TableInfo>.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 要验货查询点击某行显示指定明细-已完成查询-点击
        /// <summary>
        /// 要验货查询点击某行显示指定明细-已完成查询-点击
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> ShowDataFromYKCurSearch(int serId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();
            // Same ids and result type as ShowDataFromCurSearch, but with a distinct request type.
            ShowDataFromYKCurSearchRequest request = new ShowDataFromYKCurSearchRequest()
            {
                serId = serId,
                billId = billId
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 修改（员工）密码
        /// <summary>
        /// 修改（员工）密码
        /// </summary>
        /// <param name="empId"></param>
        /// <param name="newpwd"></param>
        /// <returns></returns>
        public async Task<BaseResponse<CommonInfo>> EmpModifyPwd(int empId, string newpwd)
        {
            var svr = new BaseServiceRequest<BaseResponse<CommonInfo>>();
            // newpwd is forwarded exactly as given: no length, empty or null check happens here.
            EmpModifyPwdRequest request = new EmpModifyPwdRequest()
            {
                empId = empId,
                newpwd = newpwd
            };
            // Sent with Method.POST; the result is CommonInfo inside BaseResponse, while
            // EbpPutOnNotice returns CommonInfo without a wrapper.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 通过检查员进行订单分配
        /// <summary>
        /// 通过检查员进行订单分配
        /// </summary>
        /// <param name="empId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<EmpOrderInfo>> JHYOrders(int empId)
        {
            var svr = new BaseServiceRequest<BaseResponse<EmpOrderInfo>>();
            // Only empId is set; the trailing comma is harmless.
            JHYOrdersRequest request = new JHYOrdersRequest()
            {
                empId = empId,
            };
            // POST, returning EmpOrderInfo.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 通过检查员要验货进行订单分配
        /// <summary>
        /// 通过检查员要验货进行订单分配
        /// </summary>
        /// <param name="empId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<EmpOrderInfo>> JHYYKOrders(int empId)
        {
            var svr = new BaseServiceRequest<BaseResponse<EmpOrderInfo>>();
            // The request type is YKJHYOrdersRequest; its word order differs from the method name
            // JHYYKOrders.
            YKJHYOrdersRequest request = new YKJHYOrdersRequest()
            {
                empId = empId
            };
            // POST, with the same EmpOrderInfo result as JHYOrders.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 查询已登录用户信息
        /// <summary>
        /// 查询已登录用户信息
        /// </summary>
        /// <param name="empCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<CheckLoginInfo>> CheckLogin(string empCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<CheckLoginInfo>>();

            // empCode is a string code, not the numeric empId used elsewhere.
            CheckLoginRequest request = new CheckLoginRequest()
            {
                empCode = empCode
            };

            // Sent with Method.POST.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 检查账户是否非法使用
        /// <summary>
        /// 检查账户是否非法使用
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async Task<BaseResponse<HomeItem>> LoginValid(UserArgs args)
        {
            var svr = new BaseServiceRequest<BaseResponse<HomeItem>>();

            // The whole UserArgs object is placed on the request under args.
            UserLoginValidRequest request = new UserLoginValidRequest()
            {
                args = args
            };

            // POST; the result is a HomeItem in BaseResponse.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取用户token
        /// <summary>
        /// 获取用户token
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetToken(string account)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();

            // The account string is forwarded unchecked.
            GetTokenRequest request = new GetTokenRequest()
            {
                account = account
            };

            // The result is a string wrapped in BaseResponse, fetched with the default verb;
            // GetTokenById below asks by numeric id instead.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取客户签名 
        /// <summary>
        /// 获取客户签名 
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetCsToken(string account)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();

            // Same single account input as GetToken but a different request type.
            GetCsTokenRequest request = new GetCsTokenRequest()
            {
                account = account,
            };

            // Also returns a wrapped string.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 翻译
        /// <summary>
        /// 翻译
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<string>> TransLang(TransBody body)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();

            // body is forwarded as a whole TransBody.
            TransLangRequest request = new TransLangRequest()
            {
                body = body
            };

            // POST, returning the result as a wrapped string.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取菜单列表
        public async Task<BaseResponse<PagedList<Menu>>> GetMenuListAsync(QueryParameters parameters)
        {
            // The result is a PagedList<Menu>, so whatever paging the server applies arrives
            // already shaped as a page.
            var svr = new BaseServiceRequest<BaseResponse<PagedList<Menu>>>();
            // The whole QueryParameters object is passed on; any page or filter values come from
            // the caller's object and are not adjusted here.
            MenuQueryRequest request = new MenuQueryRequest()
            {
                parameters = parameters,
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取权限菜单
        public async Task<BaseResponse<List<AuthItem>>> GetAuthListAsync()
        {
            var svr = new BaseServiceRequest<BaseResponse<List<AuthItem>>>();
            // The request carries no values.
            AuthItemRequest request = new AuthItemRequest()
            {
            };
            // Returns a list of AuthItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 生成单据标签
        /// <summary>
        /// 标签打印
        /// </summary>
        /// <returns></returns>
        public async Task<OperateSeurLabelItem> OperateSeurLabel(int Srv_Id, int Bill_Id, string Bill_Code, string Accnt_Name, string Operate)
        {
            // The helper is typed with the bare OperateSeurLabelItem, with no BaseResponse
            // wrapper.
            var svr = new BaseServiceRequest<OperateSeurLabelItem>();
            // Parameter names already match the request properties, so each value is copied one to
            // one, Operate included.
            OperateSeurLabelRequest request = new OperateSeurLabelRequest()
            {
                Srv_Id = Srv_Id,
                Bill_Id = Bill_Id,
                Bill_Code = Bill_Code,
                Accnt_Name = Accnt_Name,
                Operate = Operate
            };
            // Uses GetWmsRequest, like GetStandardLabelFile.
            return await svr.GetWmsRequest(request);
        }
        #endregion

        #region 国际转发挂账
        /// <summary>
        /// 国际转发挂账
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <param name="countryCode"></param>
        /// <returns></returns>
        public async Task<CommonInfo> EbpPutOnNotice(string orderInfo, string countryCode)
        {
            // The result is a bare CommonInfo.
            var svr = new BaseServiceRequest<CommonInfo>();
            // orderInfo is a single string passed as is, alongside countryCode.
            EbpPutOnNoticeRequest request = new EbpPutOnNoticeRequest()
            {
                orderInfo = orderInfo,
                countryCode = countryCode
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取T_OutDepotRet表数据
        /// <summary>
        /// 获取T_OutDepotRet表数据
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<T_OutDepotRetDto>> GetToutDepotRets(int serverId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<T_OutDepotRetDto>>();
            // serverId and billId go into ServerId and BillId.
            GetToutDepotRetsRequest request = new GetToutDepotRetsRequest()
            {
                ServerId = serverId,
                BillId = billId
            };
            // Returns one T_OutDepotRetDto.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取通知单

        /// <summary>
        /// 获取通知单
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<T_OutDepotRetDto>> GetToutDepotRetsEdit(int serverId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<T_OutDepotRetDto>>();
            // Same inputs and result type as GetToutDepotRets, but GetToutDepotRetsRequestEdit is
            // a separate request type.
            GetToutDepotRetsRequestEdit request = new GetToutDepotRetsRequestEdit()
            {
                ServerId = serverId,
                BillId = billId
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 通知单编辑-回库原因
        public async Task<BaseResponse<IList<Tzd_DictsDto>>> GetbyGroupNo(string groupNo)
        {
            // The result is an IList of Tzd_DictsDto, not a List, so callers that need List
            // methods must convert it.
            var svr = new BaseServiceRequest<BaseResponse<IList<Tzd_DictsDto>>>();
            // groupNo selects which dictionary group is returned.
            GetTzdDictsRequest request = new GetTzdDictsRequest()
            {
                GroupNo = groupNo
            };
            return await svr.GetRequest(request);
        }
        #endregion

        #region 通知单数据保存
        public async Task<BaseResponse> SaveToutDepotRets(TableJson tbInfo, string type)
        {
            var svr = new BaseServiceRequest<BaseResponse>();
            // type is a free string passed through alongside TbInfo; no set of allowed values is
            // enforced here.
            SaveToutDepotRets request = new SaveToutDepotRets()
            {
                TbInfo = tbInfo,
                Type = type
            };
            // POST; the non-generic BaseResponse carries no typed payload.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 添加
        public async Task<BaseResponse> InsertSerur(List<SeurLabelInfo> info)
        {
            var svr = new BaseServiceRequest<BaseResponse>();
            // The whole list is placed on the request; an empty list or null is not filtered here.
            InsertSerur request = new InsertSerur()
            {
                info = info,
            };
            // Sent with Method.POST.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 复核商品列表
        public async Task<BaseResponse<IList<SCGoodsList>>> SCFhCode(string Bill_Code)
        {
            // Returns IList<SCGoodsList>, the same element type that FHGS1Save accepts as a List.
            var svr = new BaseServiceRequest<BaseResponse<IList<SCGoodsList>>>();
            // Bill_Code keeps its underscore both as parameter and as property.
            SCFhCode request = new SCFhCode()
            {
                Bill_Code = Bill_Code
            };
            return await svr.GetRequest(request);
        }
        #endregion

        #region 复核多少SN码数据保存
        public async Task<BaseResponse> FHGS1Save(List<SCGoodsList> info)
        {
            var svr = new BaseServiceRequest<BaseResponse>();
            // The list is forwarded as is, so a caller that holds the IList from SCFhCode must
            // turn it into a List<SCGoodsList> before calling.
            FHGS1Save request = new FHGS1Save()
            {
                 info = info
            };
            // POST with a non-generic BaseResponse.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取T_OutDepotRet表数据（关键字）
        /// <summary>
        /// 获取T_OutDepotRet表数据（关键字）
        /// </summary>
        /// <param name="searchKey"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public async Task<BaseResponse<IList<Spt_SOutDepotRetCxGrid1Dto>>> GetToutDepotRetsBySearch(string searchKey, string start, string end)
        {
            var svr = new BaseServiceRequest<BaseResponse<IList<Spt_SOutDepotRetCxGrid1Dto>>>();
            // SearchKey, Start and End are strings copied without parsing or range checks.
            GetToutDepotRetsBySearch request = new GetToutDepotRetsBySearch()
            {
                SearchKey = searchKey,
                Start = start,
                End = end
            };
            // Returns an IList of Spt_SOutDepotRetCxGrid1Dto.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取T_OutDepot表数据
        public async Task<BaseResponse<T_OutDepotDto>> GetToutDeotData(int serverId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<T_OutDepotDto>>();
            // serverId and billId map to ServerId and BillId; GetOutDepotHead below returns the
            // same T_OutDepotDto type from srvId and billId.
            GetToutDeotData request = new GetToutDeotData()
            {
                ServerId = serverId,
                BillId = billId
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion  

        #region 零售出库查询--综合查询 Sell_Cat_OutDepotCx
        public async Task<BaseResponse<IList<Spt_Sell_Cat_OutDepotCxDto>>> GetSellCatOutDetpotCxGridDate(Sell_Cat_OutDepotCxSearch req)
        {
            var svr = new BaseServiceRequest<BaseResponse<IList<Spt_Sell_Cat_OutDepotCxDto>>>();
            // The search object req is passed whole as Req.
            GetSellCatOutDetpotCxGridDate request = new GetSellCatOutDetpotCxGridDate()
            {
                Req = req
            };
            // This query is sent with Method.POST rather than the default verb.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 零售出库查询--综合查询界面的操作记录表
        /// <summary>
        /// 零售出库查询--综合查询界面的操作记录表
        /// </summary>
        /// <param name="srvId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<IList<Spt_Sell_Cat_OutDepotCxGd2Dto>>> GetSellCatOutDetpotCxOperatorGridDate(int srvId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<IList<Spt_Sell_Cat_OutDepotCxGd2Dto>>>();
            // srvId and billId go into SrvId and BillId.
            GetSellCatOutDetpotCxOperatorGridDate request = new GetSellCatOutDetpotCxOperatorGridDate()
            {
                SrvId = srvId,
                BillId = billId
            };
            // Returns an IList of Spt_Sell_Cat_OutDepotCxGd2Dto.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取打印出库报告的模板--Sell_Cat_GS_PosReport
        public async Task<BaseResponse<string>> GetSellCatGsPosReportTemplate(Sell_Cat_Gs_PosReportDto pos)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // GetReportTemplate further down takes the same Sell_Cat_Gs_PosReportDto and returns
            // the same wrapped string, but through its own request type.
            GetSellCatGsPosReportTemplate request = new GetSellCatGsPosReportTemplate()
            {
                Pos = pos
            };
            // Sent with Method.POST.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 保存备货核查日志 一对多
        /// <summary>
        /// 保存备货核查日志 一对多
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public async Task<BaseResponse<string>> SaveScalogs(List<T_OutDepot_ScanLogDto> dto)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // The whole list goes on the request as Dto; null or empty lists are not checked here.
            SaveScalogs request = new SaveScalogs()
            {
                 Dto = dto
            };
            // POST, with the result returned as a wrapped string.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取扫描验货明细列表
        /// <summary>
        /// 获取扫描验货明细列表
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public async Task<BaseResponse<IList<SellOutEmodelViewDto>>> GetSellCatOutDepoutList(string code)
        {
            var svr = new BaseServiceRequest<BaseResponse<IList<SellOutEmodelViewDto>>>();
            // code is the only input; GetSellCatOutDepoutListById returns the same DTO list when
            // given a numeric bill id instead.
            GetSellCatOutDepoutList request = new GetSellCatOutDepoutList()
            {
                Code = code
            };
            // Returns an IList of SellOutEmodelViewDto.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 生成Ebp发货清单
        /// <summary>
        /// 生成Ebp发货清单
        /// </summary>
        /// <param name="billId"></param>
        /// <param name="srvId"></param>
        /// <returns></returns>
        public async Task<BaseResponse> CreateEbpWriteZTAndYS(int billId, int srvId)
        {
            // The parameter order here is billId, then srvId, the reverse of methods such as
            // GetOutDepotHead and IsEbpByJh. Both are ints, so swapped arguments compile without
            // warning.
            var svr = new BaseServiceRequest<BaseResponse>();
            CreateEbpWriteZTAndYS request = new CreateEbpWriteZTAndYS()
            {
                BillId = billId,
                SrvId = srvId
            };
            // POST with a non-generic BaseResponse.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取Out_Depot表的装车信息
        /// <summary>
        /// 获取Out_Depot表的装车信息
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetOutDepotLoadMsg(int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // billId alone identifies the bill.
            GetOutDepotLoadMsg request = new GetOutDepotLoadMsg()
            {
                BillId = billId
            };
            // The result is a wrapped string.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取物流轨迹信息
        /// <summary>
        /// 获取物流轨迹信息
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<IList<T_OutDepotTrackDto>>> GetOutDepotTrackMsg(int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<IList<T_OutDepotTrackDto>>>();
            // billId is the only input.
            GetOutDepotTrackMsg request = new GetOutDepotTrackMsg()
            {
                BillId = billId
            };
            // Returns an IList of T_OutDepotTrackDto, the same DTO type that FhOutDepotTrack sends
            // one at a time.
            return await svr.GetRequest(request);
        }
        #endregion

        #region fh_outdepot_track
        /// <summary>
        /// Fh_OutDepot_Track
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<string>> FhOutDepotTrack(T_OutDepotTrackDto dto)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // A single T_OutDepotTrackDto is sent as Dto.
            FhOutDepotTrack request = new FhOutDepotTrack()
            {
                Dto = dto
            };
            // POST, with a wrapped string as the result.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取扫描验货前是否拣货列表
        /// <summary>
        /// 获取扫描验货明细列表
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public async Task<BaseResponse<IList<SellOutEpickCheckViewDto>>> GetSellCatOutDepoutIsPick(string code)
        {
            var svr = new BaseServiceRequest<BaseResponse<IList<SellOutEpickCheckViewDto>>>();
            // Same code input and IList shape as GetSellCatOutDepoutList, but the element type is
            // SellOutEpickCheckViewDto.
            GetSellCatOutDepoutIsPick request = new GetSellCatOutDepoutIsPick()
            {
                Code = code
            };
            // Fetched with the default verb.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取EBP进度
        /// <summary>
        /// 获取EBP进度
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<SellOutProgViewDto>> GetSellOutProg(int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<SellOutProgViewDto>>();
            // billId is the only input.
            GetSellOutProg request = new GetSellOutProg()
            {
                BillId = billId
            };
            // Returns one SellOutProgViewDto.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取头程物流单号
        /// <summary>
        /// 获取头程物流单号
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetFirstEbp(int billId, int srvId)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // billId comes before srvId in the parameter list, as in CreateEbpWriteZTAndYS and
            // GetMaxBultos.
            GetFirstEbp request = new GetFirstEbp()
            {
                BillId = billId,
                SrvId = srvId
            };
            // The result is a wrapped string.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 是否允许打印差异表
        /// <summary>
        /// 是否允许打印差异表
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<bool>> IsPrintInove(int depotId)
        {
            var svr = new BaseServiceRequest<BaseResponse<bool>>();
            // The value is sent as DepotId.
            IsPrintInove request = new IsPrintInove()
            {
                DepotId = depotId
            };
            // Returns a wrapped bool.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取贸易单编号
        /// <summary>
        /// 获取贸易单编号
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<Sy_Property_ExtDto>> GetSyPropertyByPptNo(string pptNo)
        {
            var svr = new BaseServiceRequest<BaseResponse<Sy_Property_ExtDto>>();
            // pptNo is a string key sent as PptNo.
            GetSyPropertyByPptNo request = new GetSyPropertyByPptNo()
            {
                PptNo = pptNo
            };
            // Returns one Sy_Property_ExtDto.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取通行证
        /// <summary>
        /// 获取通行证
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetTokenById(int userId)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // Looks up by numeric UserId, where GetToken uses an account string.
            GetTokenById request = new GetTokenById()
            {
                UserId = userId
            };

            // The result is a wrapped string.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取扫描验货明细列表
        /// <summary>
        /// 获取扫描验货明细列表
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<IList<SellOutEmodelViewDto>>> GetSellCatOutDepoutListById(int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<IList<SellOutEmodelViewDto>>>();
            // The numeric counterpart of GetSellCatOutDepoutList; BillId replaces the string code.
            GetSellCatOutDepoutListById request = new GetSellCatOutDepoutListById()
            {
                BillId = billId
            };
            // Same IList<SellOutEmodelViewDto> result type.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 检查是否需要二次验货
        /// <summary>
        /// 检查是否需要二次验货
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<bool>> CheckToutDepotRetTimeOut(int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<bool>>();
            // billId is the only input.
            CheckToutDepotRetTimeOut request = new CheckToutDepotRetTimeOut()
            {
                BillId = billId
            };

            // Returns a wrapped bool.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 权限验证
        /// <summary>
        /// 权限验证
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="power"></param>
        /// <returns></returns>
        public async Task<BaseResponse<bool>> IsAllowDo(int userId, string power)
        {
            var svr = new BaseServiceRequest<BaseResponse<bool>>();
            // power is a free string passed with UserId; no set of allowed values is enforced
            // here.
            IsAllowDo request = new IsAllowDo()
            {
                UserId = userId,
                Power = power
            };

            // Returns a wrapped bool.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取Seur标签模板
        /// <summary>
        /// 获取Seur标签模板
        /// </summary>
        /// <param name="corpId"></param>
        /// <param name="postSource"></param>
        /// <returns></returns>
        public async Task<BaseResponse<SeurLabelInfo>> GetClintSeurLabelInfo(int corpId, int postSource)
        {
            var svr = new BaseServiceRequest<BaseResponse<SeurLabelInfo>>();
            // Both inputs are ints here, whereas GetBRTTPS passes Corp_Id as a string.
            GetClintSeurLabelInfo request = new GetClintSeurLabelInfo()
            {
                CorpId = corpId,
                PostSource = postSource
            };

            // Returns a single SeurLabelInfo, the same type whose list InsertSerur sends.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取发票编码
        /// <summary>
        /// 获取发票编码
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<TableInfo>> GetCodeInfo(int BIll_Id, string Type)
        {
            var svr = new BaseServiceRequest<BaseResponse<TableInfo>>();
            // The request property is spelled BIll_Id, matching the parameter, so both must stay
            // in step if renamed.
            GetCodeInfo request = new GetCodeInfo()
            {
                BIll_Id = BIll_Id,
                Type = Type
            };
            // Sent with Method.POST and returned as BaseResponse<TableInfo>.
            return await svr.GetRequest(request,Method.POST);
        }
        #endregion

        #region KZT
        /// <summary>
        /// KZT
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse> KZTSendBook(string dbname)
        {
            var svr = new BaseServiceRequest<BaseResponse>();
            // dbname is forwarded as given.
            KZTSendBook request = new KZTSendBook()
            {
                 dbname = dbname
            };
            // Default verb with a non-generic BaseResponse.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 包裹数
        /// <summary>
        /// 包裹数
        /// </summary>
        /// <param name="billId"></param>
        /// <param name="srvId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<int>> GetMaxBultos(int billId, int srvId)
        {
            var svr = new BaseServiceRequest<BaseResponse<int>>();
            // billId and srvId are both ints, in that order.
            GetMaxBultos request = new GetMaxBultos()
            {
                BillId = billId,
                SrvId = srvId
            };
            // Returns a wrapped int.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取出库虚拟发货包裹数
        /// <summary>
        /// 获取出库虚拟发货包裹数
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<T_OutDepotFH_ScanLogDto>>> GetOutDepotFhScanLog(int id)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<T_OutDepotFH_ScanLogDto>>>();
            // id is copied to Id.
            GetOutDepotFhScanLog request = new GetOutDepotFhScanLog()
            {                
                Id = id
            };
            // Returns a List of T_OutDepotFH_ScanLogDto.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取Seur 详情表
        /// <summary>
        /// 获取Seur 详情表
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<List<SeurLabels3>>> GetSerurLables3(int serId, int billId, string billCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<List<SeurLabels3>>>();
            // serId, billId and billCode go into SerId, BillId and BillCode.
            GetSerurLables3 request =new GetSerurLables3()
            {
                SerId = serId, 
                BillId = billId, 
                BillCode = billCode
            };
            // Returns a list of SeurLabels3.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 保存至 GetSerurLables3
        /// <summary>
        /// 保存至 GetSerurLables3
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<bool>> SaveSerurLables3(SeurLabels3 seur)
        {
            var svr = new BaseServiceRequest<BaseResponse<bool>>();
            // A single SeurLabels3 is sent, not a list.
            SaveSerurLables3 request = new SaveSerurLables3()
            {
                Seur = seur
            };
            // POST, returning a wrapped bool.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 修改包裹数
        /// <summary>
        /// 修改包裹数
        /// </summary>
        /// <param name="bulto"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<BaseResponse> UpOutDepotFHsBulto(int bulto, int id)
        {
            var svr = new BaseServiceRequest<BaseResponse>();
            // Both arguments are ints, with the count first and the id second. For example,
            // UpOutDepotFHsBulto(4, 118) sets Bulto 4 and Id 118, and reversing them would still
            // compile.
            UpOutDepotFHsBulto request = new UpOutDepotFHsBulto()
            {
                Bulto = bulto,
                Id = id
            };
            // POST with a non-generic BaseResponse.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取服务器节点
        /// <summary>
        /// 获取服务器节点
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<IList<ComBoxItem>>> GetServerNodeCombox()
        {
            var svr = new BaseServiceRequest<BaseResponse<IList<ComBoxItem>>>();
            // The request carries no values.
            GetServerNodeCombox request = new GetServerNodeCombox()
            {

            };
            // Returns an IList of ComBoxItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取打印标签信息
        /// <summary>
        /// 获取打印标签信息
        /// </summary>
        /// <param name="serId"></param>
        /// <param name="billId"></param>
        /// <param name="billCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<SallCatOutDepotFHLabelItem>> GetSptOutdepotcxbtnreprn(int serId, int billId, string billCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<SallCatOutDepotFHLabelItem>>();
            // Lower-case serId, billId and billCode are copied onto properties of the same names.
            GetSptOutdepotcxbtnreprn request = new GetSptOutdepotcxbtnreprn()
            {
                serId = serId,
                billId = billId,
                billCode = billCode
            };
            // Uses the default verb, unlike FHPrintLabel, which returns the same type via POST.
            return await svr.GetRequest(request);
        }
        #endregion

        #region Open_Web_Service
        /// <summary>
        /// Open_Web_Service
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetOpenWebServiceLael()
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // The request carries no values.
            GetOpenWebServiceLael request = new GetOpenWebServiceLael()
            {

            };
            // Returns a wrapped string.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 检查是否走头程
        /// <summary>
        /// 检查是否走头程
        /// </summary>
        /// <param name="srvId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<bool>> IsEbpByJh(int srvId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<bool>>();
            // SrvId and BillId are set on one line, from srvId first and billId second.
            IsEbpByJh request = new IsEbpByJh()
            {
                SrvId = srvId, BillId = billId
            };
            // Returns a wrapped bool.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 获取打印出库报告的模板--Sell_Cat_GS_PosReport
        public async Task<BaseResponse<string>> GetReportTemplate(Sell_Cat_Gs_PosReportDto pos)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // Same argument and result as GetSellCatGsPosReportTemplate, but with the
            // GetReportTemplate request type.
            GetReportTemplate request = new GetReportTemplate()
            {
                Pos = pos
            };
            // Sent with Method.POST.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region 获取DTeb表数据
        /// <summary>
        /// 获取DTeb表数据
        /// </summary>
        /// <param name="srvId"></param>
        /// <param name="billId"></param>
        /// <returns></returns>
        public async Task<BaseResponse<T_OutDepotDto>> GetOutDepotHead(int srvId, int billId)
        {
            var svr = new BaseServiceRequest<BaseResponse<T_OutDepotDto>>();
            // srvId and billId go into SrvId and BillId.
            GetOutDepotHead request = new GetOutDepotHead()
            {
                SrvId = srvId,
                BillId = billId
            };
            // Returns the same T_OutDepotDto type as GetToutDeotData.
            return await svr.GetRequest(request);
        }
        #endregion

        #region 保存同步日志
        /// <summary>
        /// 保存同步日志
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public async Task<BaseResponse> SaveSyLog(App app)
        {
            var svr = new BaseServiceRequest<BaseResponse>();
            // The whole App object is sent as App.
            SaveSyLog request = new SaveSyLog()
            {
                 App = app
            };
            // POST with a non-generic BaseResponse.
            return await svr.GetRequest(request, Method.POST);
        }
        #endregion

        #region Sell_Cat_StockHz
        /// <summary>
        /// Unlike every other method here, this one is synchronous and returns
        /// BaseResponse&lt;string&gt; directly instead of a Task.
        /// </summary>
        public BaseResponse<string> Sell_Cat_StockHz(string Date1, string Date2, string key, string Comps)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // The four strings, including Date1 and Date2, are copied without parsing or ordering
            // checks.
            Sell_Cat_StockHz request = new Sell_Cat_StockHz()
            {
                Date1 = Date1,
                Date2 = Date2,
                key = key,
                Comps = Comps
            };
            // .Result blocks the calling thread until the request finishes. A failure surfaces as
            // an AggregateException wrapping the original error, not as the bare exception an
            // await would give.
            return svr.GetRequest(request).Result;
        }
        #endregion

        #region 获取所有模板数据
        /// <summary>
        /// 获取所有模板数据
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetAllTemplates()
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // The request carries no values.
            GetAllTemplates request = new GetAllTemplates()
            {

            };
            // Returns all templates as one wrapped string rather than as a list of TemplateItem.
            return await svr.GetRequest(request);
        }
        #endregion

        #region GetOpenAuttps
        /// <summary>
        /// GetOpenAuttps
        /// </summary>
        /// <param name="tpsLabel"></param>
        /// <returns></returns>
        public async Task<BaseResponse<int>> GetOpenAuttps(string tpsLabel)
        {
            var svr = new BaseServiceRequest<BaseResponse<int>>();
            // The parameter tpsLabel is assigned to a property spelled TpsLable.
            GetOpenAuttps request = new GetOpenAuttps()
            {
                TpsLable = tpsLabel
            };
            // Returns a wrapped int.
            return await svr.GetRequest(request);
        }
        #endregion

        #region GetSyConfig
        /// <summary>
        /// GetSyConfig
        /// </summary>
        /// <param name="cfCode"></param>
        /// <returns></returns>
        public async Task<BaseResponse<string>> GetSyConfig(string cfCode)
        {
            var svr = new BaseServiceRequest<BaseResponse<string>>();
            // cfCode is sent as CfCode.
            GetSyConfig request = new GetSyConfig()
            {
                CfCode = cfCode
            };
            // Returns the value as a wrapped string via the default verb.
            return await svr.GetRequest(request);
        }
        #endregion
    }
}
