/*
 * Loads the sample device description assembly by path, as the studio does, and finds its
 * IDeviceInformation implementation by reflection. It then checks the version, channel type, names
 * and references per framework, browser name and configuration description that the implementation
 * reports.
 */
using System;
using System.Linq;
using System.Reflection;
using MelveLor;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using Xunit;

namespace Net48.Tests.SampleDevice
{
    public class SampleDeviceInformationTests
    {
        [Fact]
        public void StudioReadsTheSampleDeviceDescription()
        {
            // The studio loads a device description assembly by file and creates its IDeviceInformation.
            Assembly assembly = Assembly.LoadFrom(typeof(RaldeRen.Sample.Dev.V1_0.DeviceInformation).Assembly.Location);
            // Single throws unless exactly one type in the assembly implements IDeviceInformation,
            // so adding a second implementation would break this lookup.
            Type type = assembly.GetTypes().Single(t => typeof(IDeviceInformation).IsAssignableFrom(t));
            var device = (IDeviceInformation)Activator.CreateInstance(type);

            Assert.Equal("1.0", device.Version);
            Assert.Equal(ChannelTypes.Device, device.Type);
            Assert.Equal("Sample", device.GetDeviceName(FrameworkTypes.WinForms));
            Assert.Null(device.GetDeviceName(FrameworkTypes.WindowsCE));
            Assert.Equal(new[] { "RaldeRen.Driver.Core.dll" }, device.GetReferencesInfo(FrameworkTypes.WinForms).Select(r => r.AssemblyFile));
            Assert.Equal("RaldeRen.Sample.Brw", device.Browser);
            // The description is XML, and the configuration node must sit at this path.
            Assert.NotNull(device.Description.SelectSingleNode("CfgDescription/DeviceConfiguration"));
        }
    }
}
