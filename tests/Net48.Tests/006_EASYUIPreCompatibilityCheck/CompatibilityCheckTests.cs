/*
 * MakeSolution writes a Demo solution folder with a project configuration, a device configuration
 * and a licence, and it is also used by the solution extension tests. The tests pass the .sln path
 * to a CompatibilityCheckViewModel's CompatibilityCheckOpening and read IsCompatible, Reason and
 * the message. They also check the device configuration that is created or kept on disk. Dispose
 * deletes the root.
 */
using System;
using System.IO;
using EASY.UI.PreCompatibilityCheck.Compatibility;
using EASY.UI.PreCompatibilityCheck.Enumerations;
using Xunit;

namespace Net48.Tests.PreCompatibilityCheck
{
    /// <summary>
    /// An EASY UI Designer solution folder "Demo" with its project configuration (type of device
    /// c550 unless told), device configuration (the same) and one licence file, checked as the IDE
    /// does when the solution opens.
    /// </summary>
    public class CompatibilityCheckTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "precheck-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Creates root/Demo and returns the path of Demo.sln. For example, MakeSolution(root/b,
        /// "c430") keeps the project and device configurations at the default c550 while the
        /// licence says c430, which is the mismatch case.
        /// </summary>
        internal static string MakeSolution(string root, string licenceDeviceType, string deviceType = "c550")
        {
            string dir = Path.Combine(root, "Demo");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Demo.sln"), "");
            File.WriteAllText(Path.Combine(dir, "Demo.Project.Configuration.xml"),
                "<ProjectConfiguration><ProjectGroup NameOfProjectGroup=\"Demo\"><Servers><Server NameOfServer=\"Demo_Server\">" +
                "<Device TypeOfDevice=\"" + deviceType + "\" /></Server></Servers></ProjectGroup></ProjectConfiguration>");
            File.WriteAllText(Path.Combine(dir, "Demo.Device.config"),
                "<DeviceConfig><Device><Name>" + deviceType + "</Name><Vendor>Lanrovel SE</Vendor><StartURL>http://%TargetDeviceAddress%/easyui/%ProjectName%</StartURL>" +
                "<Platform><Type>Controller (linux)</Type></Platform><Display><Width>800</Width><Height>480</Height></Display></Device></DeviceConfig>");
            // Only the licence's DeviceType is varied by the tests; the other licence values are
            // fixed.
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
            // Here the matching licence reports Reason.None.
            Assert.Equal(Reason.None, matching.Reason);

            var other = new CompatibilityCheckViewModel();
            other.CompatibilityCheckOpening(MakeSolution(Path.Combine(root, "b"), "c430"), "Demo.sln");

            Assert.False(other.IsCompatible);
            Assert.Equal(Reason.NoMatchOfConfigAndLicense, other.Reason);
            // The message names the licence's device type.
            Assert.Contains("c430", other.LicenseCompatibilityMessage);
        }

        [Fact]
        public void AMissingDeviceConfigurationIsCreatedForTheProjectsTypeOfDevice()
        {
            // Built directly under root, so this solution lives in root/Demo, apart from the drum
            // and reel folders below.
            string solution = MakeSolution(root, "c550");
            string deviceConfig = Path.Combine(Path.GetDirectoryName(solution), "Demo.Device.config");
            // The device configuration is removed so the check has to create it.
            File.Delete(deviceConfig);

            var check = new CompatibilityCheckViewModel();
            check.CompatibilityCheckOpening(solution, "Demo.sln");

            Assert.True(check.IsCompatible, check.LicenseCompatibilityMessage);
            // The created file is named after the project configuration's TypeOfDevice, c550.
            Assert.Contains("<Name>c550</Name>", File.ReadAllText(deviceConfig));

            // Solutions of a c430 without a project configuration, opened next in the same view
            // model: one without a device configuration gets one for its licence's device, one
            // with its own keeps it untouched.
            string drum = MakeSolution(Path.Combine(root, "drum"), "c430", "c430");
            // Without both files, the new device configuration can only take its device from the
            // licence, c430.
            File.Delete(Path.Combine(Path.GetDirectoryName(drum), "Demo.Project.Configuration.xml"));
            File.Delete(Path.Combine(Path.GetDirectoryName(drum), "Demo.Device.config"));
            check.CompatibilityCheckOpening(drum, "Demo.sln");
            Assert.True(check.IsCompatible, check.LicenseCompatibilityMessage);
            Assert.Contains("<Name>c430</Name>", File.ReadAllText(Path.Combine(Path.GetDirectoryName(drum), "Demo.Device.config")));

            // Reel is checked right after the c550 solution, not after drum.
            check.CompatibilityCheckOpening(solution, "Demo.sln");
            string reel = MakeSolution(Path.Combine(root, "reel"), "c430", "c430");
            File.Delete(Path.Combine(Path.GetDirectoryName(reel), "Demo.Project.Configuration.xml"));
            // The original text is captured so the file can be compared exactly after the check.
            string own = File.ReadAllText(Path.Combine(Path.GetDirectoryName(reel), "Demo.Device.config"));
            check.CompatibilityCheckOpening(reel, "Demo.sln");
            Assert.True(check.IsCompatible, check.LicenseCompatibilityMessage);
            Assert.Equal(own, File.ReadAllText(Path.Combine(Path.GetDirectoryName(reel), "Demo.Device.config")));
        }

        public void Dispose()
        {
            // Each test's solutions live under root, so one recursive delete removes them all.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }
    }
}
