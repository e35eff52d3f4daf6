/*
 * Request for the GetTpsNumbers route that sends three strings, tpsNumber, to_post and to_nation,
 * as URL-encoded query pairs.
 */
namespace WMS.Core.Request;

public class GetTpsNumbersRequest : BaseRequest
{
    public override string route
    {
        get
        {
            return $"{ServerAddress}api/SellCatOutDepot/GetTpsNumbers";
        }
    }

    public string tpsNumber { get; set; }

    public string to_post { get; set; }

    public string to_nation { get; set; }
}
