/*
 * Asset identification data, such as manufacturer, model, serial number and revisions, is held in
 * a tree of assets. JSON serialization writes only the nameplate fields, each under a short key.
 * The node reference, name, component type, global id and tree links are left out. Add links a
 * child to its parent in both directions, and Flatten walks the tree.
 */
using FAST.UI.Communication.OPCUA.Contracts;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    public class Asset : IAsset
    {
        [JsonIgnore]
        public ReferenceDescription ReferenceDescription { get; set; }

        [JsonIgnore]
        public string Name { get; set; }

        [JsonIgnore]
        public NodeId NodeId { get; set; }

        [JsonIgnore]
        public string ComponentType { get; set; }

        /// <summary>
        /// Written to JSON as "IID".
        /// </summary>
        [JsonProperty("IID")]
        public string ComponentId { get; set; }

        [JsonIgnore]
        public string GlobalComponentId { get; set; }

        [JsonProperty("DC")]
        public string DeviceClass { get; set; }

        [JsonProperty("DR")]
        public string DeviceRevision { get; set; }

        [JsonProperty("HR")]
        public string HardwareRevision { get; set; }

        [JsonProperty("M")]
        public string Manufacturer { get; set; }

        [JsonProperty("MU")]
        public string ManufacturerUri { get; set; }

        [JsonProperty("MO")]
        public string Model { get; set; }

        [JsonProperty("PC")]
        public string ProductCode { get; set; }

        [JsonProperty("PI")]
        public string ProductInstanceUri { get; set; }

        [JsonProperty("SN")]
        public string SerialNumber { get; set; }

        [JsonProperty("SR")]
        public string SoftwareRevision { get; set; }

        [JsonIgnore]
        public IAsset Parent { get; set; }

        /// <summary>
        /// Initialized so Add works on a new instance; Children returns this same list, so a null
        /// here makes Flatten throw.
        /// </summary>
        [JsonIgnore]
        public List<IAsset> ChildAssets { get; set; } = new List<IAsset>();

        [JsonIgnore]
        public IEnumerable<IAsset> Children => ChildAssets;

        /// <summary>
        /// Sets the child's Parent before appending it. A child added to a second parent is
        /// re-pointed but stays in the first parent's list.
        /// </summary>
        public void Add(IAsset child)
        {
            child.Parent = this;
            ChildAssets.Add(child);
        }

        /// <summary>
        /// Lazily yields this node first, then each child's subtree in list order. For example,
        /// root A with children B (which has child D) and C yields A, B, D, C.
        /// </summary>
        public IEnumerable<IAsset> Flatten()
        {
            yield return this;

            foreach (var child in Children.SelectMany(child => child.Flatten()))
            {
                yield return child;
            }
        }
    }
}
