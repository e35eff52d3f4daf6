/*
 * Plain settings object with one flag and two decimal values, Palet_L and Palet_W, and no logic;
 * unset decimals read as 0.
 */
using System;

namespace WMS.Core.Entity
{
    public class FhOk2
    {
        /// <summary>
        /// 是否使用托盘和箱号
        /// </summary>
        public bool UsePaletAndBulto { get; set; }
        public Decimal Palet_L { get; set; }
        public Decimal Palet_W { get; set; }
    }

}
