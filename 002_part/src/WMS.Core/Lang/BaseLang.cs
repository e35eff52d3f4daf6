/*
 * Supplies the shared set of interface label texts that the language classes in this namespace
 * inherit. The constructor fills every property with a default Chinese label, and each property
 * has a public setter, so any caller can overwrite a label after construction. A subclass runs
 * this constructor first and then assigns its own values, so a subclass assignment such as
 * PageTitle replaces the default set here.
 */
namespace WMS.Core.Lang;

public class BaseLang
{
    /// <summary>
    /// A derived constructor calls this one implicitly before its own body. For example, new
    /// LEbpFhCompare().PageTitle ends up as 销售出库复核, while Fresh keeps 刷新 from here.
    /// </summary>
    public BaseLang()
    {
        PageTitle = "商品销售单";
        PageTitle2 = "出库复核";
        Fresh = "刷新";
        Offers = "登陆领单";
        Print = "打印";
        PrintAll = "打印整单";
        Search = "查询";
        Exist = "退出";
        Copy = "复制";
        Job = "上岗";
        JobOff = "离岗";
        LogOut = "注销";
        OKA = "确定";
        Task = "任务";
        ReCheck = "复核";
        ReChecker = "复核员";
        DifCheck = "差异检查";
        LanguageType = "语言类别";
        PrintStyle = "打印样式";
        BillCode = "单据编码";
        XsBill = "销售单号";
        Picker = "拣货员";
        PickerNo = "拣货单号";
        Cancel = "取消";
        UpdateDoc = "更新档案";
        Reset = "重置";
        AutoFill = "自动填充";
        Compare = "比对";
        Save = "保存";
        Remark = "备注";
        Close = "关闭";
        New = "新建";
        Edit = "编辑";
        Apply = "应用";
        PkMenu = "拣货管理";
        DpMenu = "复核管理";
    }

    public string Apply { get; set; }
    public string Edit { get; set; }
    public string New { get; set; }
    public string Remark { get; set; }
    public string Save { get; set; }
    public string ReChecker { get; set; }
    public string PickerNo { get; set; }
    public string Compare { get; set; }
    public string AutoFill { get; set; }
    public string Reset { get; set; }
    public string UpdateDoc { get; set; }
    public string Cancel { get; set; }
    public string Close { get; set; }
    /// <summary>
    /// Reassigned by LAddBultos, LEbpFhCompare and the other derived label classes; LEbpFhCompare
    /// and LEbpFhLog also reassign PageTitle2.
    /// </summary>
    public string PageTitle { get; set; }
    public string PageTitle2 { get; set; }
    public string Picker { get; set; }
    public string OKA { get; set; }
    public string XsBill { get; set; }
    public string BillCode { get; set; }
    public string PrintStyle { get; set; }
    public string LanguageType { get; set; }
    public string Fresh { get; set; }
    public string Offers { get; set; }
    public string Print { get; set; }
    public string PrintAll { get; set; }
    public string Search { get; set; }
    public string Exist { get; set; }
    public string Copy { get; set; }
    public string Job { get; set; }
    public string JobOff { get; set; }
    public string LogOut { get; set; }
    public string Task { get; set; }
    public string ReCheck { get; set; }
    public string DifCheck { get; set; }
    public string PkMenu { get; set; }
    public string DpMenu { get; set; }
}
