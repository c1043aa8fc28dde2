using System;
using System.IO;
using EASY.UI.PreCompatibilityCheck.Compatibility;
using EASY.UI.PreCompatibilityCheck.Enumerations;
using Xunit;

namespace Net48.Tests.PreCompatibilityCheck
{
    /// <summary>
    /// An EASY UI Designer solution folder "Demo" with its project configuration (type of device
    /// c550), device configuration (c550) and one licence file, checked as the IDE does when the
    /// solution opens.
    /// </summary>
    public class CompatibilityCheckTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "precheck-" + Guid.NewGuid().ToString("N"));

        internal static string MakeSolution(string root, string licenceDeviceType)
        {
            string dir = Path.Combine(root, "Demo");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Demo.sln"), "");
            File.WriteAllText(Path.Combine(dir, "Demo.Project.Configuration.xml"),
                "<ProjectConfiguration><ProjectGroup NameOfProjectGroup=\"Demo\"><Servers><Server NameOfServer=\"Demo_Server\">" +
                "<Device TypeOfDevice=\"c550\" /></Server></Servers></ProjectGroup></ProjectConfiguration>");
            File.WriteAllText(Path.Combine(dir, "Demo.Device.config"),
                "<DeviceConfig><Device><Name>c550</Name><Vendor>Lanrovel SE</Vendor><StartURL>http://%TargetDeviceAddress%/easyui/%ProjectName%</StartURL>" +
                "<Platform><Type>Controller (linux)</Type></Platform><Display><Width>800</Width><Height>480</Height></Display></Device></DeviceConfig>");
            File.WriteAllText(Path.Combine(dir, "Device.lic"),
                "<License><Oem><DeviceType>" + licenceDeviceType + "</DeviceType></Oem><RaldeRen><WebClients>2</WebClients><Powertags>250</Powertags></RaldeRen></License>");
            return Path.Combine(dir, "Demo.sln");
        }

        [Fact]
        public void LicenceOfTheDeviceIsCompatibleAndAnotherDevicesLicenceIsReported()
        {
            var matching = new CompatibilityCheckViewModel();
            matching.CompatibilityCheckOpening(MakeSolution(Path.Combine(root, "a"), "c550"), "Demo.sln");

            Assert.True(matching.IsCompatible, matching.LicenseCompatibilityMessage);
            Assert.Equal(Reason.None, matching.Reason);

            var other = new CompatibilityCheckViewModel();
            other.CompatibilityCheckOpening(MakeSolution(Path.Combine(root, "b"), "c430"), "Demo.sln");

            Assert.False(other.IsCompatible);
            Assert.Equal(Reason.NoMatchOfConfigAndLicense, other.Reason);
            Assert.Contains("c430", other.LicenseCompatibilityMessage);
        }

        [Fact]
        public void AMissingDeviceConfigurationIsCreatedForTheProjectsTypeOfDevice()
        {
            string solution = MakeSolution(root, "c550");
            string deviceConfig = Path.Combine(Path.GetDirectoryName(solution), "Demo.Device.config");
            File.Delete(deviceConfig);

            var check = new CompatibilityCheckViewModel();
            check.CompatibilityCheckOpening(solution, "Demo.sln");

            Assert.True(check.IsCompatible, check.LicenseCompatibilityMessage);
            Assert.Contains("<Name>c550</Name>", File.ReadAllText(deviceConfig));
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }
    }
}
