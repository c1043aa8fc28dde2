/*
 * One node in a tree of commissioning sequencers, each carrying device identification strings.
 * Newtonsoft.Json writes only the identification fields, under the short keys in their
 * JsonProperty attributes. The reference, name, node id, component type, global id, parent and
 * children are all JsonIgnore, so the tree shape never reaches the JSON. Add links a child in both
 * directions, and Flatten walks the whole tree from any node.
 */
using FAST.UI.Communication.OPCUA.Contracts;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
	public class CommissioningSequencer :ICommissioningSequencer
	{
		[JsonIgnore]
		public ReferenceDescription ReferenceDescription { get; set; }
		[JsonIgnore]
		public string Name { get; set; }
		[JsonIgnore]
		public NodeId NodeId { get; set; }
		[JsonIgnore]
		public string ComponentType { get; set; }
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
		public ICommissioningSequencer Parent { get; set; }
		[JsonIgnore]
		public IEnumerable<ICommissioningSequencer> Children  {
			get => ChildCommissioningSequencers;
		}
		[JsonIgnore]
		public List<ICommissioningSequencer> ChildCommissioningSequencers { get; set; } = new List<ICommissioningSequencer>();

		/// <summary>
		/// Sets the child's Parent to this node before appending it. Adding the same child twice
		/// puts it in the list twice.
		/// </summary>
		public void Add(ICommissioningSequencer child)
		{
			child.Parent = this;
			ChildCommissioningSequencers.Add(child);
		}

		/// <summary>
		/// Lazily yields this node first, then each child's own Flatten result in list order,
		/// giving a pre-order walk. For a root with child A (which has child A1) and then child B,
		/// the order is root, A, A1, B.
		/// </summary>
		public IEnumerable<ICommissioningSequencer> Flatten() {
			yield return this;
			foreach (var child in Children.SelectMany(child =>	child.Flatten()))
				yield return child;
		}
	}
}
