/*
 * Request for the FhLabel route. Its four scalar properties, including tpsLabel, all become
 * URL-encoded query pairs.
 */
namespace WMS.Core.Request;

public class FhLabelRequest : BaseRequest
{
    public override string route
    {
        get
        {
            return $"{ServerAddress}api/SellCatOutDepot/FhLabel";
        }
    }

    public int serId { get; set; }

    public int  billId { get; set; }

    public string billCode { get; set; }
    public string tpsLabel { get; set; }
}
