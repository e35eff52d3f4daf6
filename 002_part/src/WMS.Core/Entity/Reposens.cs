/*
 * Carries a response. The constructor starts the details as an empty string and both ids at zero.
 */
using System;


namespace WMS.Core.Entity
{
    [Serializable]
    public class Reposens
    {

        public Reposens()
        {
            ResponseDetails = string.Empty;
            Tps_Id = 0;
            Sct_id = 0;
            // The code starts at -1, so an unset code stays distinct from one explicitly set to 0.
            ResponseCode = -1;
        }

        /// <summary>
        /// 响应
        /// </summary>
        public string ResponseDetails { get; set; }

        public int Tps_Id { get; set; }

        public int Sct_id { get; set; }

        public int ResponseCode { get; set; }
    }
}
