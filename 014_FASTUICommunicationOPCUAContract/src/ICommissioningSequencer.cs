/*
 * Describes a commissioning sequencer as an OPC UA node, with its ReferenceDescription, NodeId and
 * the same identity strings as IAsset. Sequencers form their own tree through
 * ChildCommissioningSequencers and Parent.
 */
using System;
using System.Collections.Generic;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA.Contracts
{
    public  interface ICommissioningSequencer
    {
        ReferenceDescription ReferenceDescription { get; set; }
        NodeId NodeId { get; set; }
        String Name { get; set; }
        String ComponentId { get; set; }
        String GlobalComponentId { get; set; }
        String DeviceClass { get; set; }
        String DeviceRevision { get; set; }
        String HardwareRevision { get; set; }
        String Manufacturer { get; set; }
        String ManufacturerUri { get; set; }
        String Model { get; set; }
        String ProductCode { get; set; }
        String ProductInstanceUri { get; set; }
        String SerialNumber { get; set; }
        String SoftwareRevision { get; set; }


        /// <summary>
        /// Parent is the reverse link of this list, and the interface does not keep the two in
        /// step.
        /// </summary>
        List<ICommissioningSequencer> ChildCommissioningSequencers { get; set; }
        ICommissioningSequencer Parent { get; set; }
        /// <summary>
        /// Flatten turns the sequencer tree into one sequence; what it includes and in what order
        /// is left to the implementer.
        /// </summary>
        IEnumerable<ICommissioningSequencer> Flatten();
    }
}
