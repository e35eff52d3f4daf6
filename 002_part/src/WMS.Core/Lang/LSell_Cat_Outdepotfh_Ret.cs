/*
 * Captions for the lost-goods return page. Unlike the other pages, its properties have
 * English-word names, and the constructor does not assign PageTitle.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LSell_Cat_Outdepotfh_Ret : BaseLang
    {
        public LSell_Cat_Outdepotfh_Ret()
        {
            this.Customer = "客户名称";
            this.Reason = "退还原因";
            this.Operator = "业务员";
            // Prompt holds a long instruction. It says the lost quantity must not exceed the
            // shelf's available stock. It also says that once the bill is sent to the warehouse
            // again, the entered quantity moves to the lost-goods shelf and can no longer be
            // edited.
            this.Prompt = "请为待复核的商品填写失货数量，失货数量不能大于该货架上的可用库存。当销售单再次发送到仓库后，填写的失货数量将直接移库至失货货架并不可再编辑。";
            this.GoodsCode = "商品编码";
            this.GoodsName = "商品名称";
            this.GoodsBarcode = "商品数量";
            this.SaleQty = "销售数量";
            this.Location = "货架编码";
            this.AllQty = "在仓库存";
            this.LostQty = "失货数量";
            this.Reporter = "报告人员";
            this.ReportRemark = "备注";
            // Employee lookup captions: code, name, phone and department.
            this.EmpCode = "职员编码";
            this.EmpName = "职员名称";
            this.Tell = "联系电话";
            this.DeptName = "部门";
        }
        public string Customer { get; set; }
        public string Reason { get; set; }
        public string Operator { get; set; }
        public string Prompt { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
        public string GoodsBarcode { get; set; }
        public string SaleQty { get; set; }
        public string Location { get; set; }
        public string AllQty { get; set; }
        public string LostQty { get; set; }
        public string Reporter { get; set; }
        public string ReportRemark { get; set; }
        public string EmpCode { get; set; }
        public string EmpName { get; set; }
        public string Tell { get; set; }
        public string DeptName { get; set; }




    }
}
