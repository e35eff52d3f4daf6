/*
 * Calls api/Account/TransLang on ServerAddress and sends a TransBody object through body.
 */
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class TransLangRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/TransLang";
            }
        }

        public TransBody body { get; set; }
    }
}
