/*
 * Calls api/Goods/GetGoods on ServerAddress with a key string and an IsEbp flag, which is false
 * unless set.
 */
namespace WMS.Core.Request
{
    public class GetGoodsRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Goods/GetGoods";
            }
        }

        public string key { get; set; }

        public bool IsEbp { get; set; }
    }
}
