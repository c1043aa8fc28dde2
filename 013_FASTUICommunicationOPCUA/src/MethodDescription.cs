/*
 * Groups an object node id, a method node id and input argument values for one OPC UA method call.
 */
using System.Collections.Generic;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
	public class MethodDescription
	{
		public NodeId ObjectId { get; set; }
		public NodeId MethodId { get; set; }
		public List<Variant> InputArguments { get; set; }
	}
}
