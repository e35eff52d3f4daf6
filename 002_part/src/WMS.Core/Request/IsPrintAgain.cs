/*
 * A BaseRequest for api/Print/IsPrintAgain on ServerAddress that carries a BillId integer and a
 * BillCode string.
 */
namespace WMS.Core.Request
{
    public class IsPrintAgain : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Print/IsPrintAgain";
            }
        }

        public int BillId { get; set; }

        public string BillCode { get; set; }
    }
}
