/*
 * Targets api/Goods/GetGoodsById under ServerAddress with a goodId integer and an isEbp flag that
 * defaults to false.
 */
namespace WMS.Core.Request
{
    public class GetGoodsByIdRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Goods/GetGoodsById";
            }
        }

        public int goodId { get; set; }

        public bool isEbp { get; set; }
    }
}
