/*
 * Request for api/Goods/SyncGoods on ServerAddress; it carries no parameters.
 */
namespace WMS.Core.Request
{
    public class SyncGoodsRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Goods/SyncGoods";
            }
        }
    }
}
