/*
 * Request for the FhSendDate route. sendDate is a plain string, so its text is passed as given
 * after URL encoding.
 */
namespace WMS.Core.Request;

public class FhSendDateRequest : BaseRequest
{
    public override string route
    {
        get
        {
            return $"{ServerAddress}api/SellCatOutDepot/FhSendDate";
        }
    }

    public int serId { get; set; }

    public int billId { get; set; }

    public string billCode { get; set; }
    public string sendDate { get; set; }
}
