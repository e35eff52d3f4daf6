/*
 * Carries a response with a text result. The constructor sets both strings empty and the code to
 * -1, so a fresh instance has no null strings.
 */
using System;
using Newtonsoft.Json;
namespace WMS.Core.Entity
{
    [Serializable]
    public class TxtReposens
    {
        public TxtReposens()
        {
            ResponseDetails = string.Empty;
            ResponseCode = -1;
            ResponseResult = string.Empty;
        }

        public string ResponseDetails { get; set; }

        public int ResponseCode { get; set; }

        public string ResponseResult { get; set; }
    }
}
