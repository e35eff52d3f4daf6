/*
 * Request for the FhEbpEditOk route that sends serId, billId and billCode as query pairs, with
 * billCode URL-encoded.
 */
namespace WMS.Core.Request;

public class FhEbpEditOkRequest : BaseRequest
{
    public override string route
    {
        get
        {
            return $"{ServerAddress}api/SellCatOutDepot/FhEbpEditOk";
        }
    }

    public int serId { get; set; }

    public int billId { get; set; }

    public string billCode { get; set; }
}
