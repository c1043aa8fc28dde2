/*
 * Finds a sequencer in a nested tree by turning an OPC UA node id into a string through
 * browsedNodes and matching that string against ProductInstanceUri. Also keeps a shared static
 * list of name strings.
 */
using FAST.UI.Communication.OPCUA.Contracts;
using System;
using System.Collections.Generic;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
	public class CommissioningSequencerMethods
	{
		public static ICommissioningSequencer GetCommissioningSequencerByNodeId(NodeId nodeId, List<ICommissioningSequencer> commissioningSequencers, SortedList<NodeId, string> browsedNodes)
		{
			if (commissioningSequencers == null)
				return null;

			String nodeIdSerialNumber;
			// If nodeId is not a key in browsedNodes, nodeIdSerialNumber stays null, so only a
			// sequencer whose ProductInstanceUri is null can match.
			browsedNodes.TryGetValue(nodeId, out nodeIdSerialNumber);

			ICommissioningSequencer result = null;

            // Checks each sequencer before its children, and the first match returns at once. If a
            // child of sibling X matches, sibling Y is never checked.
            foreach (var sequence in commissioningSequencers)
            {
				if(sequence.ProductInstanceUri == nodeIdSerialNumber)
				{
					return sequence;
                }
                    
				if (sequence.ChildCommissioningSequencers != null)
                {
					result = GetCommissioningSequencerByNodeId(nodeId, sequence.ChildCommissioningSequencers, browsedNodes);
					
					if (result != null)
						return result;
				}                    
            }
			// Null here means nothing in this list or below it matched.
			return result;
		}

		public static List<String> CommissioningSequencerNames = new List<string>() {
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
	}
}
