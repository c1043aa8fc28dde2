/*
 * Settable holder for one driver item's address text, hierarchical index and server handle.
 */
namespace RaldeRen.ServerManager.Controlling
{
    public class DriverHierarchicalItemInfo
    {
        public string AddressInfo { get; set; }

        public int HierarchicalIndex { get; set; }

        public int ServerHandle { get; set; }
    }
}
