/*
 * Handles a stock-in request keyed by an RFID and a material barcode. It validates the request by
 * floor and BusType, requires at least two free locations, and blocks duplicates against
 * unfinished tasks and existing inventory. It then creates or reuses container, document and
 * initial inventory records, and passes them to CreateStock and then CreateStockInWcsTask. The
 * request object is changed along the way (RFID suffix, MatBarCode, MatCode, WbCode, SpoolType),
 * and later steps read those changed values, so the order of steps matters. CreateInvFlow writes
 * flow rows for the created stock only after the WCS task succeeds.
 */
using AutoMapper;
using Castle.Core.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WCS.Entity.hj;
using wms.dataservice;
using wms.dto;
using wms.dto.BillListDto;
using wms.dto.request;
using wms.dto.request.hj;
using wms.dto.response;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util;
using wms.util.Check;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        /// <summary>
        /// Each failure returns early with ResCode and ResMsg set, before any later record is
        /// written. A failure partway through can still leave container, document or init rows
        /// already inserted by earlier steps.
        /// </summary>
        public SRes HjMaterialStockIn(HjMaterialStockInRequest reqDto)
        {
            CopperLineResponse res = new CopperLineResponse();
            // Set from BusType during validation, then set again after the document step; only the
            // second assignment reaches the WCS request.
            TaskBusType taskbus = default(TaskBusType);
            if (reqDto.Floor == 1)
            {
                // Floor 1 accepts BusType 1 to 5. Types 2 to 5 need both RFID and MatBarCode,
                // while type 1 may come without them.
                if (reqDto.BusType <= 0 || reqDto.BusType > 5)
                {
                    res.ResCode = ResponseStatusCodeEnum.数据格式错误.GetHashCode();
                    res.ResMsg = "指令类型" + reqDto.BusType + ResponseStatusCodeEnum.数据格式错误.GetDescription();
                    return res;
                }

                if (reqDto.BusType > 1)
                {
                    if (string.IsNullOrEmpty(reqDto.RFID) || string.IsNullOrEmpty(reqDto.MatBarCode))
                    {
                        res.ResCode = ResponseStatusCodeEnum.数据格式错误.GetHashCode();
                        res.ResMsg = "RFID和材料号不可为空";
                        return res;
                    }
                }

                // BusType 5 maps to 空轮回收; every other floor-1 type maps to 空托上件.
                taskbus = reqDto.BusType == 5 ? TaskBusType.空轮回收 : TaskBusType.空托上件;
            }
            else
            {
                // Any floor other than 1 accepts BusType 1 to 3. Types 1 and 2 need RFID and
                // MatBarCode, while type 3 may omit the material barcode.
                if (reqDto.BusType <= 0 || reqDto.BusType > 3)
                {
                    res.ResCode = ResponseStatusCodeEnum.数据格式错误.GetHashCode();
                    res.ResMsg = "指令类型" + reqDto.BusType + ResponseStatusCodeEnum.数据格式错误.GetDescription();
                    return res;
                }

                if (reqDto.BusType < 3)
                {
                    if (string.IsNullOrEmpty(reqDto.RFID) || string.IsNullOrEmpty(reqDto.MatBarCode))
                    {
                        res.ResCode = ResponseStatusCodeEnum.数据格式错误.GetHashCode();
                        res.ResMsg = "RFID和材料号不可为空";
                        return res;
                    }
                }
            }

            // 由RFID第4至6位取轮型的指令，RFID不足6位时不建任何记录
            if ((reqDto.Floor == 2 && reqDto.BusType == 3 || string.IsNullOrEmpty(reqDto.SpoolType)) && (reqDto.RFID == null || reqDto.RFID.Length < 6))
            {
                res.ResCode = ResponseStatusCodeEnum.数据格式错误.GetHashCode();
                res.ResMsg = "RFID" + reqDto.RFID + ResponseStatusCodeEnum.数据格式错误.GetDescription();
                return res;
            }

            if (reqDto.Floor == 2 && (reqDto.BusType == 1 || reqDto.BusType == 2))
            {
                // 二楼实轮和空轮下线只能3巷道
                var locationCount = _basewarecellrepository.GetList(p => p.IsStop == 0 && p.Tunnel == 3 && p.StateNum == LocationState.空闲.GetHashCode()).Count();
                // At least two free, non-stopped cells must exist. For floor-2 types 1 and 2 they
                // are counted only in tunnel 3.
                if (locationCount < 2)
                {
                    res.ResCode = ResponseStatusCodeEnum.没有空库位.GetHashCode();
                    res.ResMsg = "3巷道" + ResponseStatusCodeEnum.没有空库位.GetDescription();
                    return res;
                }
            }
            else
            {
                // 一楼号二楼的空轮初始化 是不用排除3巷道
                var locationCount = _basewarecellrepository.GetList(p => p.IsStop == 0 && p.StateNum == LocationState.空闲.GetHashCode()).Count();
                if (locationCount < 2)
                {
                    res.ResCode = ResponseStatusCodeEnum.没有空库位.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.没有空库位.GetDescription();
                    return res;
                }
            }



            var warehouse = _basewarehouserepository.GetSingle(p => p.Code == reqDto.WareCode);
            if (warehouse == null)
            {
                res.ResCode = ResponseStatusCodeEnum.仓库编码不存在.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.仓库编码不存在.GetDescription();
                return res;
            }

            // A container row keyed by the RFID is created on first sight with fixed defaults
            // (PrintQty 1, WeightQty 158) and reused after that.
            var contContent = _baseContinfo.GetSingle(p => p.ContBarCode == reqDto.RFID);
            if (contContent == null)
            {
                contContent = new BaseContinfo()
                {
                    ContBarCode = reqDto.RFID,
                    Name = reqDto.RFID,
                    TypeCode = ContainerType.铜盘.ToString(),
                    PrintQty = 1,
                    IsStop = 0,
                    WarehouseId = warehouse.Id,
                    WeightQty = 158,
                    AddWho = "wms",
                    AddTime = DateTime.Now
                };

                if (!_baseContinfo.Insert(contContent))
                {
                    res.ResCode = ResponseStatusCodeEnum.数据格式错误.GetHashCode();
                    res.ResMsg = "RFID载具初始化失败";
                    return res;
                }
            }

            // Finds the first unfinished task (Status below 订单完成) for this RFID across the split
            // task tables. Its Type decides which rejection message is returned.
            var hisTask = _wcstaskoldrepository.AsQueryable().Where(p => p.BarCode == reqDto.RFID && p.Status < TaskState.订单完成).SplitTable(p => p.Take(1)).First();

            if (hisTask != null && hisTask.ID > 0)
            {
                if (hisTask.Type == TaskType.出库任务)
                {
                    res.ResCode = 0;
                    res.ResMsg = reqDto.RFID + "该号出库任务还未完成，请先完成出库任务";
                    return res;
                }

                if (hisTask.Type == TaskType.入库)
                {
                    res.ResCode = 0;
                    res.ResMsg = reqDto.RFID + "任务已创建，请勿重复申请";
                    return res;
                }

                if (hisTask.Type == TaskType.入库 && hisTask.Status > TaskState.已下发 && hisTask.Status < TaskState.订单完成)
                {
                    res.ResCode = 0;
                    res.ResMsg = reqDto.RFID + "已有进行中任务，请检查是否重复RFID";
                    return res;
                }

                if (hisTask.Type == TaskType.空轮初始化)
                {
                    res.ResCode = ResponseStatusCodeEnum.空轮初始化任务未完成.GetHashCode();
                    res.ResMsg = reqDto.RFID + "存在空轮初始化任务，请先处理上一个任务";
                    return res;
                }
            }

            BillInvnow invNow = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == reqDto.RFID);
            // An RFID already 在库 is rejected, except for a floor-2 type 3 request whose stock is
            // 空轮. That request gets a random suffix from 1 to 999, so "ABC800X" becomes something
            // like "ABC800X-417". The first six characters stay the same, so the later
            // Substring(3, 3) still works.
            if (invNow != null && invNow.InvStateCode == InvState.在库.ToString())
            {
                if (reqDto.Floor == 2 && reqDto.BusType == 3 && invNow.ContGrpType == ContGrpType.空轮.GetHashCode())
                {

                    reqDto.RFID = reqDto.RFID + "-" + new Random().Next(1, 1000);
                    // The suffixed RFID is looked up again; it replaces the original for every
                    // later step, including the container group code sent to WCS.
                    invNow = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == reqDto.RFID);

                }
                else
                {
                    res.ResCode = 0;
                    res.ResMsg = reqDto.RFID + "该RFID号已在库中，请检查RFID号是否重复";
                    return res;
                }

            }

            if (invNow != null && invNow.InvStateCode == InvState.出库中.ToString())
            {
                res.ResCode = 0;
                res.ResMsg = reqDto.RFID + "该RFID号存在出库中任务，请检查上一个任务是否已经完成";
                return res;
            }

            // Any remaining inventory row for this RFID, whatever its state, blocks the request.
            if (invNow != null)
            {
                res.ResCode = 0;
                res.ResMsg = ResponseStatusCodeEnum.当前库存已存在.GetDescription();
                return res;
            }

            // The material barcode must not already be in stock or bound to a different RFID. A
            // row bound to the same RFID and not 在库 passes through.
            var itemset = _billInvnowrepository.GetSingle(p => p.InvBarCode == reqDto.MatBarCode);
            if (itemset != null && itemset.InvStateCode == InvState.在库.ToString())
            {
                res.ResCode = 0;
                res.ResMsg = reqDto.MatBarCode + "该材料号已在库中，请检查是否重复";
                return res;
            }

            if (itemset != null && itemset.ContGrpBarCode != reqDto.RFID)
            {
                res.ResCode = 0;
                res.ResMsg = reqDto.MatBarCode + "该材料号已经绑定" + itemset.ContGrpBarCode + "，请检查是否重复";
                return res;
            }


            // 材料信息
            BaseMatinfo material = new BaseMatinfo();
            // For floor-2 type 3 the material barcode becomes the RFID. The material is chosen
            // from RFID characters 4 to 6: "800" selects 01HJW800Empty, and anything else selects
            // 01HJW500Empty.
            if (reqDto.Floor == 2 && reqDto.BusType == 3)
            {
                reqDto.MatBarCode = reqDto.RFID;
                string matercode = reqDto.RFID.Substring(3, 3) == "800" ? "01HJW800Empty" : "01HJW500Empty";
                material = _basematerrepository.GetSingle(p => p.Code == matercode);
            }
            else
            {
                material = _basematerrepository.GetSingle(p => p.Code == reqDto.MatCode);
                if (material == null)
                {
                    res.ResCode = ResponseStatusCodeEnum.材料号不存在.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.材料号不存在.GetDescription();
                    return res;
                }
            }


            // 生成单据
            string DocCode = "";
            // The document number is a floor prefix plus the material barcode, so repeated
            // requests for one barcode on one floor share a document. For example, floor 2 with
            // barcode "M1" gives "HJ03M1".
            if (reqDto.Floor == 1)
            {
                DocCode = "HJ01" + reqDto.MatBarCode;
            }
            else if (reqDto.Floor == 2)
            {
                DocCode = "HJ03" + reqDto.MatBarCode;
            }

            var hjbilldoc = _billdocrepository.GetSingle(p => p.DocsNo == DocCode);
            if (hjbilldoc == null)
            {
                hjbilldoc = new BillDocsinfo();
                hjbilldoc.WarehouseId = warehouse.Id;
                hjbilldoc.ReqNo = reqDto.MatBarCode;
                hjbilldoc.DocsNo = DocCode;

                // TypeNum is set only for floors 1 and 2 with BusType 1, 2 or 5. Floor-2 type 3
                // leaves it at the entity default.
                if (reqDto.Floor == 1)
                {
                    hjbilldoc.TypeNum = DocType.正常入库.GetHashCode();
                    if (reqDto.BusType == 5)
                    {
                        hjbilldoc.TypeNum = DocType.空轮回收.GetHashCode();
                    }
                }
                else if (reqDto.Floor == 2)
                {
                    if (reqDto.BusType == 1)
                    {
                        hjbilldoc.TypeNum = DocType.一楼次品.GetHashCode();
                    }
                    else if (reqDto.BusType == 2)
                    {
                        hjbilldoc.TypeNum = DocType.异常入库.GetHashCode();
                    }
                }


                hjbilldoc.StateNum = DocState.开立.GetHashCode();
                hjbilldoc.JsonContent = JsonConvert.SerializeObject(reqDto);
                hjbilldoc.DownQty = 1;
                hjbilldoc.IsStop = 0;
                var flag = _billdocrepository.Insert(hjbilldoc);
                if (!flag)
                {
                    res.ResCode = ResponseStatusCodeEnum.数据格式错误.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.数据格式错误.GetDescription();
                    return res;
                }
            }
            else
            {
                // An existing document is reused: DownQty is incremented in the database and
                // JsonContent is overwritten with the latest request.
                _billdocrepository.UpdateModelColumns(p => new BillDocsinfo
                {
                    DownQty = p.DownQty + 1,
                    JsonContent = JsonConvert.SerializeObject(reqDto),
                    EditTime = DateTime.Now,
                },
       p => p.DocsNo == DocCode);
            }

            if (reqDto.Floor == 1)
            {
                taskbus = TaskBusType.空托上件;
                taskbus = reqDto.BusType == 5 ? TaskBusType.空轮回收 : TaskBusType.空托上件;
            }
            else if (reqDto.Floor == 2)
            {
                if (reqDto.BusType == 1)
                {
                    taskbus = TaskBusType.二楼来料_实轮;
                }
                else if (reqDto.BusType == 2)
                {
                    taskbus = TaskBusType.二楼来料_空轮;
                }
                else if (reqDto.BusType == 3)
                {
                    // Empty-spool initialisation clears WbCode and forces MatCode to "WS800"; both
                    // values flow into the WCS request below.
                    taskbus = TaskBusType.二楼空轮初始化;
                    reqDto.WbCode = "";
                    reqDto.MatCode = "WS800";
                }
            }

            // Derives the spool type from RFID characters 4 to 6. For example, an RFID of
            // "A01500Z" gives "WS500". The earlier length check guarantees the substring exists.
            if (string.IsNullOrEmpty(reqDto.SpoolType))
            {
                reqDto.SpoolType = "WS" + reqDto.RFID.Substring(3, 3);
            }

            // An init row keyed by the material barcode is reused if present, so its earlier field
            // values win over this request's data.
            var item = _billInvinitrepository.GetSingle(p => p.InvBarCode == reqDto.MatBarCode);
            if (item == null)
            {
                item = new BillInvinit()
                {
                    InvBarCode = reqDto.MatBarCode,
                    WarehouseId = warehouse.Id,
                    ContGrpId = IdFactory.NewId(),
                    ContGrpBarCode = reqDto.RFID,
                    ExecStateCode = InvLockState.解锁.ToString(),
                    ExecDocsNo = DocCode,
                    ExecDocsRowNo = reqDto.MatBarCode,
                    ExecDocsTypeCode = DocType.正常入库.GetHashCode().ToString(),

                    InvInOut = (int)InvInOutType.入库,
                    ExecWho = "MES",
                    EditTime = DateTime.Now,
                    InvStateCode = InvState.初始.ToString(),
                    InDocsNo = DocCode,
                    InDocsRowNo = reqDto.MatBarCode,
                    SuppCode = "",
                    MatId = material.Id,
                    MatCode = material.Code,
                    MatName = material.Name,
                    LengthQty = reqDto.Length,
                    ProductTime = DateTime.Parse(reqDto.ProductDate),
                    RFIDBarCode = reqDto.RFID,
                    ProductLineNo = reqDto.ProductCode,
                    Grade = reqDto.Grade,
                    HWBarCode = reqDto.RFID,
                    HWTypeCode = reqDto.SpoolType,
                    IsFast = reqDto.IsFast == "1",
                    IsRework = reqDto.IsRework == "1",
                    CLBarCode = reqDto.MatBarCode,
                    Size = 1,
                    AddTime = DateTime.Now,
                    BackReason = reqDto.Reason,
                };

                // The task type marks returned full spools with IsBack and surplus empty spools
                // with IsSurplus.
                if (taskbus == TaskBusType.二楼来料_实轮)
                {
                    item.IsBack = true;
                }
                else if (taskbus == TaskBusType.二楼来料_空轮)
                {
                    item.IsSurplus = true;
                }


                if (reqDto.IsLock == "1")
                {
                    item.ExecStateCode = InvLockState.锁定.ToString();
                }

                item = _billInvinitrepository.InsertReturnEntity(item);
            }

            List<BillInvinit> list = new List<BillInvinit>();
            list.Add(item);


            // The last argument is true for floor-1 BusType 5 and for floor-2 BusType 3.
            // CreateStock returns the stock row whose ContGrpId goes to WCS.
            var nowResult = CreateStock(list, reqDto.RFID, ContainerType.铜盘, (reqDto.BusType == 5 || (reqDto.Floor == 2 && reqDto.BusType == 3) ? true : false));
            if (nowResult.ResCode != (int)ResponseStatusCodeEnum.成功)
            {
                res.ResCode = nowResult.ResCode;
                res.ResMsg = nowResult.ResMsg;
                return res;
            }
            var cont = nowResult.ResData;
            CreateStockInWcsTaskRequest req = new CreateStockInWcsTaskRequest()
            {
                BusType = taskbus.GetDescription(),
                ContGrpBarCode = reqDto.RFID,
                ContGrpId = cont.ContGrpId,
                DocCode = hjbilldoc.DocsNo,
                DocId = hjbilldoc.Id,
                Qty = reqDto.Length,
                EquCode = reqDto.WbCode,
                WarehouseCode = reqDto.WareCode,
                ProLine = reqDto.ProductCode,
                Floor = reqDto.Floor,
                MatCode = reqDto.MatCode,
                MaterialCode = reqDto.MatCode,
            };
            // Floor-2 requests all use equipment "24". For initialisation, MaterialCode is chosen
            // from SpoolType: exactly "WS800" selects the 800 empty code, and anything else
            // selects the 500 one.
            if (taskbus == TaskBusType.二楼空轮初始化)
            {
                req.MaterialCode = reqDto.SpoolType == "WS800" ? "01HJW800Empty" : "01HJW500Empty";
                req.EquCode = "24";
            }
            else if (taskbus == TaskBusType.二楼来料_空轮 || taskbus == TaskBusType.二楼来料_实轮)
            {
                req.MaterialCode = reqDto.MatCode;
                req.EquCode = "24";
            }
            var taskResult = CreateStockInWcsTask(req);
            if (taskResult.ResCode != (int)ResponseStatusCodeEnum.成功)
            {
                res.ResCode = taskResult.ResCode;
                res.ResMsg = taskResult.ResMsg;
                return res;
            }
            // The flow row is written only after both CreateStock and the WCS task report success.
            CreateInvFlow(new List<BillInvnow> { cont });
            return res;
        }

        /// <summary>
        /// Passes the caller's predicate straight to the repository delete; the repository's return
        /// value becomes ResData.
        /// </summary>
        public SRes<bool> DeleteDoc(System.Linq.Expressions.Expression<Func<hjBillDocument, bool>> whereExpression)
        {
            SRes<bool> res = new SRes<bool>();

            res.ResData = _docrepository.Delete(whereExpression);

            return res;
        }



        /// <summary>
        /// Appends the current local date as eight digits (year, month, day) to the code. The same
        /// code on the same day always yields the same value.
        /// </summary>
        public SRes<string> GenerateBillCode(string code)
        {
            SRes<string> res = new SRes<string>();
            res.ResData = code + DateTime.Now.ToString("yyyyMMdd");
            return res;
        }

        /// <summary>
        /// AutoMapper copies each stock row into a flow row. Each flow row then gets a new Id and
        /// the current time, so it never reuses the stock row's Id.
        /// </summary>
        public SRes CreateInvFlow(List<BillInvnow> barlist)
        {
            SRes res = new SRes();

            List<BillInvflow> list = _mapper.Map<List<BillInvflow>>(barlist);
            foreach(var item in list)
            {
                item.AddTime=DateTime.Now;
                item.Id = IdFactory.NewId();
            }
            // All rows are inserted in one call. The insert's result is not checked, and the
            // returned SRes carries no data.
            _billInvflow.InsertRange(list);


            return res;
        }


        public SRes LoadBarInfo()
        {
            SRes res = new SRes();
            return res;
        }
    }
}
