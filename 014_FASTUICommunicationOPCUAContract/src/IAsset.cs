/*
 * Describes an asset as an OPC UA node, with its ReferenceDescription and NodeId, plus identity
 * strings such as manufacturer, model, revisions and serial number. Assets link into a tree
 * through ChildAssets and Parent.
 */
using System;
using System.Collections.Generic;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA.Contracts
{
    public interface IAsset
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
        /// Parent is the reverse link of ChildAssets, but the interface itself does nothing to keep
        /// the two consistent.
        /// </summary>
        List<IAsset> ChildAssets { get; set; }
        IAsset Parent { get; set; }
        /// <summary>
        /// Flatten turns the tree into one sequence; which nodes it includes and in what order is
        /// left to the implementer.
        /// </summary>
        IEnumerable<IAsset> Flatten();
    }
}
