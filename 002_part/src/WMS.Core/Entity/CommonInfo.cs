/*
 * Defines a dropdown option type and CommonInfo, a status-and-message result whose subclasses each
 * add one payload: a pair of ids, a list of save rows, a finished-check record or a label.
 * CommonInfo starts with Status false and Msg empty, so a new result reports failure with no text
 * until code sets them. EbpInfo stands apart from that hierarchy and carries ids, codes and dialog
 * settings.
 */
using System.Collections.Generic;
namespace WMS.Core.Entity
{
    /// <summary>
    /// 下拉款选项
    /// </summary>
    public class ComBoxItem
    {
        public int ID { get; set; }

        public string Code { get; set; }

        public string Text { get; set; }

        public bool IsDefault { get; set; }
    }

    public class CommonInfo
    {
        public CommonInfo()
        {
            Status = false;
            Msg = string.Empty;
        }
        public bool Status { get; set; }
        public string Msg { get; set; }

    }

    public class EmpOrderInfo : CommonInfo
    {
        public int Srv_Id { get; set; }

        public int Bill_Id { get; set; }
    }


    public class EbpInfo
    {
        public int Srv_Id { get; set; }

        public int Bill_Id { get; set; }

        public string Ebp_Bill_Code { get; set; }

        public string DialogType { get; set; }

        public string lblBulto { get; set; }

        public string Tps_Label { get; set; }

        /// <summary>
        /// Defaults to true, so a new EbpInfo has this flag on unless a caller clears it.
        /// </summary>
        public bool OpenPosLabel { get; set; } = true;
    }

    public class OutDepotFhSaveInfo:CommonInfo
    {
       public List<OutDepotFhSave>  Fhs { get; set; }
    }

    public class EbpFhSaveInfo:CommonInfo
    {
        public List<EbpFhSave>  Fhs { get; set; }
    }

    public class FhEndSaveInfo:CommonInfo
    {
        public FhEndSave  Fhs { get; set; }
    }

    public class FhEndEbpSaveInfo:CommonInfo
    {
        public FhEndEbpSave  Fhs { get; set; }
    }

    public class SeurSaveInfo:CommonInfo
    {
        public SeurLabel  label { get; set; }
    }
}
