/*
 * Request for the UpdateTpsId route that sends serId, billId and billCode as query pairs.
 */
namespace WMS.Core.Request;

public class UpdateTpsIdRequest: BaseRequest
{
    public override string route
    {
        get
        {
            return $"{ServerAddress}api/SellCatOutDepot/UpdateTpsId";
        }
    }

    public int serId { get; set; }

    public int billId { get; set; }

    public string billCode { get; set; }
}
