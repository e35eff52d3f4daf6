/*
 * Handles three request types for this partial service class: releasing or relocking stock rows
 * for a bill, a production offline request from a configured end device, and recording a
 * production stock-out. ErpUnlockStock checks each requested pair of RFID and material barcode
 * against the bill's locked, unqualified stock rows. For each match it updates the lock state and
 * writes a flow row in one transaction, and it reports S or E per item. ProductionStockOut
 * validates the request, stores a middle-table row, creates or refreshes the bill document, and
 * then calls ApplyProductionStockOut.
 */
using AutoMapper;
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dto;
using wms.dto.request.pt;
using wms.dto.request.pt.dto;
using wms.dto.response;
using wms.dto.response.pt;
using wms.sqlsugar;
using wms.sqlsugar.model.pt;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class PTService : IService.IPTService
    {
        /// <summary>
        /// 放行
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public ErpUnlockStockResponse ErpUnlockStock(ErpUnlockStockRequest reqDto)
        {
            var response = new ErpUnlockStockResponse { ListInfo = new List<ErpUnlockStockResponseItem>() };
            // An empty item list returns WmsReqNone before any query runs, with the bill code put
            // in front of the enum description.
            if (!reqDto.ListInfo.Any())
            {
                response.ResCode = (int)ResponseStatusCodeEnum.WmsReqNone;
                response.ResMsg = reqDto.BillCode + EnumExt.GetDescription(ResponseStatusCodeEnum.WmsReqNone);
                return response;
            }

            //放行的物料
            var lstItems = _ptbillInvnow
                .GetList(p => p.InDocsNo == reqDto.BillCode && p.ExecStateCode == InvLockState.LockAllInv.ToString() && p.InvStateCode == InvState.Unqualified.ToString());


            // Candidates are only rows of this bill in the LockAllInv and Unqualified states; when
            // there are none, the whole request fails instead of reporting per-item errors.
            if (!lstItems.Any())
            {
                response.ResCode = (int)ResponseStatusCodeEnum.NoDataWareZone;
                response.ResMsg = $"{reqDto.BillCode}不存在库存明细";
                return response;
            }

            foreach (var item in reqDto.ListInfo)
            {
                // An item matches only when the container group barcode equals RFID and the CL
                // barcode equals MatBarCode; the first match is the template copied into the flow
                // record.
                if (lstItems.Where(p => p.ContGrpBarCode == item.RFID && p.CLBarCode == item.MatBarCode).Any())
                {
                    var pos = lstItems.Where(p => p.ContGrpBarCode == item.RFID && p.CLBarCode == item.MatBarCode).First();
                    //插入流水记录
                    var flow = _mapper.Map<ptBillInvFlow>(pos);
                    flow.Id = GetId();
                    // Only the exact string "Normal" unlocks; any other state, such as "normal" or
                    // "Hold", writes LockAllInv.
                    flow.ExecStateCode = item.State == "Normal" ? InvLockState.UnLockAllInv.ToString() : InvLockState.LockAllInv.ToString();
                    flow.EditTime = DateTime.Now;
                    flow.AddTime = DateTime.Now;

                    try
                    {
                        // The transaction covers one item. Its stock update filters on RFID and
                        // material barcode only, not on bill or state, and then the flow insert
                        // runs. An exception rolls both back, the item gets E with 放行失败, and the
                        // loop goes on to the next item.
                        _db.BeginTran();
                        //更新库存状态
                        _ptbillInvnow.UpdateSetColumnsTrue(p => new ptBillInvnow() { ExecStateCode = item.State == "Normal" ? InvLockState.UnLockAllInv.ToString() : InvLockState.LockAllInv.ToString(), EditTime = DateTime.Now },
                       p => p.ContGrpBarCode == item.RFID && p.CLBarCode == item.MatBarCode);

                        //插入流水记录
                        _ptBillInvFlow.Insert(flow);
                        _db.CommitTran();

                        var item1 = new ErpUnlockStockResponseItem()
                        {
                            RFID = item.RFID,
                            MatBarCode = item.MatBarCode,
                            ResState = "S",
                            ResDesc = ""
                        };
                        // Success items carry ResState "S" and an empty ResDesc; they are added in
                        // request order, with failures kept in the same list.
                        response.ListInfo.Add(_mapper.Map<ErpUnlockStockResponseItem>(item1));
                    }
                    catch (Exception)
                    {
                        _db.RollbackTran();

                        var item2 = new ErpUnlockStockResponseItem()
                        {
                            RFID = item.RFID,
                            MatBarCode = item.MatBarCode,
                            ResState = "E",
                            ResDesc = "放行失败"
                        };
                        response.ListInfo.Add(_mapper.Map<ErpUnlockStockResponseItem>(item2));
                    }
                }
                else
                {
                    var item3 = new ErpUnlockStockResponseItem()
                    {
                        RFID = item.RFID,
                        MatBarCode = item.MatBarCode,
                        ResState = "E",
                        ResDesc = "未找到该RFID条码"
                    };
                    // Unmatched items are reported as E without touching the database, so a
                    // request may return a mix of S and E items.
                    response.ListInfo.Add(_mapper.Map<ErpUnlockStockResponseItem>(item3));
                }
            }

            return response;
        }



        /// <summary>
        /// Wcs生产下线请求
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes WcsProductionOutRequest(WcsProductionOutRequest request)
        {
            var response = new SRes();
            // Configuration rows of type Pt_6_Production list the end devices that may send this
            // request, keyed by Code.
            var configlist = _sysconfigrepository.GetList(p => p.SType == "Pt_6_Production");
            var config = configlist.Where(p => p.Code == request.Endquip).FirstOrDefault();
            // An unknown Endquip returns RequestParamsError with the device code in the message.
            if (config == null)
            {
                response.ResCode = (int)ResponseStatusCodeEnum.RequestParamsError;
                response.ResMsg = request.Endquip + "设备没有配置";
                return response;
            }
            // Default1 is cleared only when it holds a value. The update filters on Code alone, so
            // rows of other types with the same Code are cleared as well.
            if (!string.IsNullOrEmpty(config.Default1))
            {
                _sysconfigrepository.UpdateSetColumnsTrue(p => new ptSysConfig()
                { Default1 = "", EditTime = DateTime.Now }, p => p.Code == request.Endquip);
            }
            //出库中间表
            var lst = _ptbillmes.GetList();
            // When the device is configured, the returned SRes carries its default code and
            // message.
            return response;
        }

    

        /// <summary>
        /// 生产出库
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes ProductionStockOut(ProductionStockOutRequest reqDto)
        {
            var response = new SRes();
            var warehouse = _baseWareHouserepository.GetSingle(p => p.Code == reqDto.WareCode);
            // The warehouse is looked up before the bill and material checks, so an unknown
            // WareCode is reported first even when BillCode is empty.
            if (warehouse == null)
            {
                response.ResCode = (int)ResponseStatusCodeEnum.WmsWarehouseIdNone;
                response.ResMsg = reqDto.WareCode + EnumExt.GetDescription(ResponseStatusCodeEnum.WmsWarehouseIdNone);
                return response;
            }
            if (string.IsNullOrEmpty(reqDto.BillCode) || string.IsNullOrEmpty(reqDto.MatCode))
            {
                response.ResCode = (int)ResponseStatusCodeEnum.RequestParamsError;
                response.ResMsg = "单号与物料编码不可为空";
                return response;
            }
            // A middle-table row is written for every valid request. This insert, the document
            // write and ApplyProductionStockOut run without a shared transaction.
            var lst = new ptBillMesmiddle()
            {
                BillCode = reqDto.BillCode,
                PackNo = reqDto.PackNo,
                MatCode = reqDto.MatCode,
                MatBarCode = reqDto.MatBarCode,
                BoilerNo = reqDto.BoilerNo,
                WareCode = reqDto.WareCode
            };
            _ptbillmes.Insert(lst);
            //存储单据
            var dic = _docrepository.GetSingle(p => p.DocsNo == reqDto.BillCode);
            // A new bill gets a Created document with ReqNo taken from GetId and the full request
            // serialized as JSON; for an existing bill only JsonContent and EditTime are replaced.
            if (dic == null)
            {
                var dic2 = new ptBillDocsinfo()
                {
                    DocsNo = reqDto.BillCode,
                    WarehouseId = warehouse.Id,
                    ReqNo = GetId().ToString(),
                    Type = PtDocType.MesOutOrder.ToString(),
                    StateNum = (int)DocState.Created,
                    IsStop = 0,
                    JsonContent = JsonConvert.SerializeObject(reqDto),
                    AddWho = "wms",
                    EditWho = "wms",
                };
                _docrepository.Insert(dic2);
            }
            else
            {
                _docrepository.UpdateModelColumns(p => new ptBillDocsinfo()
                {
                    JsonContent = JsonConvert.SerializeObject(reqDto),
                    EditTime = DateTime.Now
                }, p => p.DocsNo == reqDto.BillCode);
            }

            //实际出库
            ApplyProductionStockOut(reqDto);

            // The response carries SRes defaults unless a validation check returned earlier.
            return response;
        }
    }
}
