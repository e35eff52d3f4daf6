using wms.service.IService;

namespace wms.service.Service
{
    public partial class PTService : IPTService
    {
    }
}
