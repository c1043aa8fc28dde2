/*
 * Contract for the device section of a load specification file. Errors, menus, objects, passive
 * modules and strategies are mutable lists, while identity, monitor window configuration,
 * parameter groups and slots are single objects.
 */
using System.Collections.Generic;
using LXD;

namespace FAST.UI.Interfaces
{
    //Class representing load specification file device information (structure inside *.LXD file)
    public interface ILXDDevice
    {
        /// <summary>
        /// Same element type that LXDDefaultErrorIDList holds in its own ErrorList.
        /// </summary>
        List<LXDDeviceError> ErrorList { get; set; }
        LXD.LXDDeviceIdentity Identity { get; set; }
        List<LXDDeviceSubMenu> Menu { get; set; }
        LXD.LXDDeviceMonitorWindowsConfiguration MonitorWindowsConfiguration { get; set; }
        List<LXDDeviceObject> ObjectList { get; set; }
        LXDDeviceParameterGroupList ParameterGroupList { get; set; }
        List<LXDDevicePassiveDeviceModule> PassiveDeviceModuleList { get; set; }
        LXDDeviceSlotList SlotList { get; set; }
        List<LXDDeviceStrategy> StrategyList { get; set; }
    }
}
