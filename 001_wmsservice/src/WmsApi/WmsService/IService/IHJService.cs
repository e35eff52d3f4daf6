using WCS.Entity.hj;
using wms.dto.request.hj.dto;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;

namespace wms.service.IService;

/// <summary>
/// 系统接口
/// </summary>
public interface IHJService
{
    /// <summary>
    /// PDA空轮出库
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    string PdaInsertTask(PdaRfidRequest request);

    /// <summary>
    /// 添加任务【空轮入库】（生成单据）
    /// </summary>
    /// <param name="task"></param>
    /// <returns></returns>
    bool InsertTaskIn(TaskRsponse task);

    /// <summary>
    /// 生产物料单获取
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    List<BillPushinfo> GetPushDatelistAuto(PushDate request);
    /// <summary>
    /// Manual counterpart of GetPushDatelistAuto: returns every record not yet posted (PostResult
    /// other than 1) whose CLBarCode is in request.CLBarCode, in no set order and with no PostQty
    /// limit.
    /// </summary>
    List<BillPushinfo> GetPushDatelistMannel(PushDate request);

    /// <summary>
    /// 修改生产物料状态
    /// </summary>
    /// <returns></returns>
    bool UpdatePushModelColumns(UpdateModelColumns<BillPushinfo> updateModel);

    /// <summary>
    /// 上下料任务信息推送
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    string AgvCarryTaskInfo(AgvTaskInfoRequest request);
}
