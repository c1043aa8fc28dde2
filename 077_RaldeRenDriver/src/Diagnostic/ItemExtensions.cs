/*
 * Turns a driver Item into the HierarchicalItemInfo shown in diagnostic item lists. The nesting
 * depth is the number of dots in the item's structured name. The address text marks structure
 * items: root and branch elements get a " {...}" suffix, and member elements get a leading dot.
 */
namespace RaldeRen.Driver.Diagnostic
{
    using RaldeRen.Driver;

    /// <summary>
    /// Extension methods for item class
    /// </summary>
    public static class ItemExtensions
    {
        /// <summary>
        /// Converts a <see cref="Item"/> to <see cref="HierarchicalItemInfo"/>.
        /// </summary>
        /// <returns>converted item</returns>
        public static HierarchicalItemInfo ToHierarchicalItemInfo(this Item item)
        {
            HierarchicalItemInfo hierarchicalItemInfo = new HierarchicalItemInfo()
            {
                HierarchicalIndex = 0,
                ServerHandle = item.ServerHandle
            };

            // VarNameFullStruct must be non-null, because its Length is read here. For example,
            // "Motor.Speed.Max" gives HierarchicalIndex 2.
            var text = item.VarNameFullStruct;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '.')
                {
                    hierarchicalItemInfo.HierarchicalIndex++;
                }
            }

            if (item.ItemType == ItemType.StructRootElement)
            {
                hierarchicalItemInfo.AddressInfo = item.Address + " {...}";
            }
            else if (item.ItemType == ItemType.StructItemElement)
            {
                // Members are shown relative to their parent, so address "Speed" becomes ".Speed".
                hierarchicalItemInfo.AddressInfo = "." + item.Address;
            }
            else if (item.ItemType == ItemType.StructBranchElement)
            {
                hierarchicalItemInfo.AddressInfo = item.Address + " {...}";
            }
            else
            {
                hierarchicalItemInfo.AddressInfo = item.Address;
            }

            return hierarchicalItemInfo;
        }
    }
}
