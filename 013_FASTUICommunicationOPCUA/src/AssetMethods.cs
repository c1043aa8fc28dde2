/*
 * Searches an asset tree for the asset whose ProductInstanceUri equals the path that a browse map
 * stores for a node id. AssetNames holds a fixed set of property names in a public static list
 * shared by all callers.
 */
using FAST.UI.Communication.OPCUA.Contracts;
using System.Collections.Generic;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    public class AssetMethods
    {
        public static List<string> AssetNames = new List<string>()
        {
            "LComponentId",
            "LGlobalComponentId",
            "DefaultInstanceBrowseName",
            "DeviceClass",
            "DeviceRevision",
            "HardwareRevision",
            "Manufacturer",
            "ManufacturerUri",
            "Model",
            "ProductCode",
            "ProductInstanceUri",
            "SerialNumber",
            "SoftwareRevision"
        };

        /// <summary>
        /// Checks each asset before its children, so the first match in pre-order wins. A null
        /// asset list gives null.
        /// </summary>
        public static IAsset GetAssetByNodeId(NodeId nodeId, List<IAsset> assets, SortedList<NodeId, string> browsedNodes)
        {
            if (assets == null)
            {
                return null;
            }

            IAsset match = null;
            string path;
            // When nodeId is absent, path stays null and matches an asset whose ProductInstanceUri
            // is null.
            browsedNodes.TryGetValue(nodeId, out path);

            foreach (var asset in assets)
            {
                if (asset.ProductInstanceUri == path)
                {
                    return asset;
                }

                // Recurses with the same path lookup; any non-null result ends the search at once.
                if (asset.ChildAssets != null)
                {
                    match = GetAssetByNodeId(nodeId, asset.ChildAssets, browsedNodes);
                    if (match != null)
                        return match;
                }
            }

            // Reaching here means no match was found, so this is null.
            return match;
        }
    }
}
