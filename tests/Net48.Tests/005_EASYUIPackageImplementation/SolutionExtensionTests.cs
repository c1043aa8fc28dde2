using System;
using System.IO;
using EASY.UI.PackageImplementation.Solution;
using Net48.Tests.PreCompatibilityCheck;
using Xunit;

namespace Net48.Tests.EASYUIPackage
{
    /// <summary>
    /// The studio's part: it raises SolutionOpening on the package before it opens a solution,
    /// and the package runs the compatibility check on that solution's folder.
    /// </summary>
    public class SolutionExtensionTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "easyui-pkg-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void OpeningASolutionRunsTheCompatibilityCheckOnEachOpen()
        {
            var package = new SolutionExtension();

            package.SolutionOpening(CompatibilityCheckTests.MakeSolution(Path.Combine(root, "a"), "c550"), "Demo.sln");
            Assert.True(package.CompatibilityCheckViewModel.IsCompatible);

            // The same package instance checks the next solution, finding its device configuration.
            string second = CompatibilityCheckTests.MakeSolution(Path.Combine(root, "b"), "c550");
            package.SolutionOpening(second, "Demo.sln");
            Assert.True(package.CompatibilityCheckViewModel.IsCompatible);
            Assert.Equal(Path.Combine(Path.GetDirectoryName(second), "Demo.Device.config"), package.CompatibilityCheckViewModel.DeviceConfigPath);
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }
    }
}
