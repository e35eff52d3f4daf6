/*
 * Request for the GetOutDepot route. serId and billId are sent as query pairs with their lowercase
 * names.
 */
namespace WMS.Core.Request;

public class GetOutDepotRequest : BaseRequest
{
    public override string route
    {
        get
        {
            return $"{ServerAddress}api/SellCatOutDepot/GetOutDepot";
        }
    }

    public int serId { get; set; }

    public int billId { get; set; }

   
}
