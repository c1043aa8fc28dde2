/*
 * Device settings holding an array of device information entries and an array of project-type
 * configurations.
 */
using RaldeRen.NetCommands;

namespace RaldeRen.ProjectDeployment
{
    public class RemDeviceSettings
    {
        [Order(7)]
        public RemDeviceInformationEntry[] DeviceInformations { get; set;}

        [Order(10)]
        public RemProjectTypeConfiguration[] DeviceProjectConfigurations { get; set;}
    }
}
