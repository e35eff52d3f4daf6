/*
 * BaseLang labels with a new PageTitle plus employee and department labels.
 */
namespace WMS.Core.Lang;

public class LEmployees:BaseLang
{
    public LEmployees()
    {
        PageTitle = "职员身份";
        EmpId = "职员Id";
        EmpCode = "职员名称";
        EmpName = "身份验证码";
        Tell= "电话";
        DeptCode = "部门代码";
        DeptName = "部门名称";
    }

    public string EmpId { get; set; }
    public string EmpCode { get; set; }
    public string EmpName { get; set; }
    public string Tell { get; set; }
    public string PyCode { get; set; }
    /// <summary>
    /// PyCode and DeptId are not set by the constructor, so they start as null and 0.
    /// </summary>
    public int DeptId { get; set; }
    public string DeptCode { get; set; }
    public string DeptName { get; set; }
}
