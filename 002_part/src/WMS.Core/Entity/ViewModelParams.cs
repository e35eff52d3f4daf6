/*
 * Parameter bags that each carry a dialog type, a window width and height, and a title, plus data
 * of their own. EmpParam adds employee models and the column indexes to show. BultosParam adds a
 * depot-out object, an OK item, labels, and a default weight and volume. AddDateParam adds a
 * caption, Srv_Id and Bill_Id, a bill code and Back_Center.
 */
using System.Collections.Generic;

namespace WMS.Core.Entity
{
    public class EmpParam
    {
        public string DailogType { get; set; }
        public int WinHeight { get; set; }
        public int WinWidth { get; set; }
        public string Key { get; set; }
        public string Title { get; set; }

        public int[] ShowColunmIndexs { get; set; }

        public List<VzdEmployee> Models { get; set; }
    }

    public class BultosParam
    {
        public string DailogType { get; set; }
        public int WinHeight { get; set; }
        public int WinWidth { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Typed as object, so any value can be stored here and readers must cast it back.
        /// </summary>
        public object  DepotOut { get; set; }

        public FhOk2 OKItem { get; set; }

        public List<SeurLabels3> Labels { get; set; }

        public decimal DefaultWeight { get; set; }
        public decimal DefaultVolume { get; set; }


    }

    public class AddDateParam
    {
        public string DailogType { get; set; }
        public string Caption { get; set; }
        public int WinHeight { get; set; }
        public int WinWidth { get; set; }
        public string Title { get; set; }
        public int Srv_Id { get; set; }
        public int Bill_Id { get; set; }

        public string Bill_Code { get; set; }

        public string Back_Center { get; set; }
    }



}
