/*
 * Targets api/SellCatOutDepot/FhEbpPutOn under ServerAddress with five parameters: the bill as
 * serId, billId and billCode, plus empId and rv_Id; each integer defaults to 0.
 */
namespace WMS.Core.Request
{
    public class FhEbpPutOnRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhEbpPutOn";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }

        public string billCode { get; set; }

        public int empId { get; set; }

        public int rv_Id { get; set; }
    }
}
