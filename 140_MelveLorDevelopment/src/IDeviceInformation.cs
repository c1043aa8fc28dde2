/*
 * Contract a device description assembly implements; DevicesHelper2.GetIDeviceInformation creates
 * the first exported non-abstract implementation with a parameterless constructor, and
 * HasIDeviceSpecificConfigNode searches its Description.
 */
using System.Xml;
using MelveLor.Development.DeviceDescriptions;

namespace MelveLor.Development
{
    /// <summary>
    /// What a device description assembly tells the studio about its device.
    /// </summary>
    public interface IDeviceInformation
    {
        string Version { get; }

        /// <summary>
        /// A null Description makes HasIDeviceSpecificConfigNode report false.
        /// </summary>
        XmlDocument Description { get; }

        ChannelTypes Type { get; }

        string GetDeviceName(MelveLor.FrameworkTypes frameworkType);

        ReferenceInfo[] GetReferencesInfo(MelveLor.FrameworkTypes frameworkType);

        string Browser { get; }

        IPropertyDialog[] DialogTypes { get; }

        string[] HtmlFiles { get; }

        bool IsAllowedDevice(string sDeviceIdentifier);

        bool Virtual { get; }
    }
}
