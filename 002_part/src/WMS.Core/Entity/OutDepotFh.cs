/*
 * Declares three classes that have no members, so their instances hold no data.
 */
namespace WMS.Core.Entity
{
    public class OutDepotFh
    {
    }

    public class OutDepotFhs
    {
    }

    public class OutDepotFhSave
    {
    }
}
