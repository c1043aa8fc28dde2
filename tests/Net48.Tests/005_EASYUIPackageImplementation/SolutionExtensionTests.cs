using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EASY.UI.PackageImplementation.Solution;
using EASY.UI.PreCompatibilityCheck.Enumerations;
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

        /// <summary>
        /// The studio's part after a solution opened: the IDE's Solution of the folder (no projects yet)
        /// handed to the package.
        /// </summary>
        private static void Opened(SolutionExtension package, string solutionFile)
        {
            var solution = (IDE.Extensibility.Solution)Activator.CreateInstance(typeof(IDE.Extensibility.Solution),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "Demo", Path.GetDirectoryName(solutionFile) }, null);
            typeof(IDE.Extensibility.Solution).GetMethod("SetProjects", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(solution, new object[] { Enumerable.Empty<IDE.Extensibility.Project>() });
            typeof(IDE.Extensibility.SolutionPackageBase).GetMethod("SolutionOpened", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(package, new object[] { solution });
        }

        [Fact]
        public void AfterACompatibleSolutionOpenedTheNextSolutionsLicenceMismatchIsReported()
        {
            var package = new SolutionExtension();
            string first = CompatibilityCheckTests.MakeSolution(Path.Combine(root, "a"), "c550");
            package.SolutionOpening(first, "Demo.sln");
            Opened(package, first);
            Assert.Equal(Reason.Compatible, package.CompatibilityCheckViewModel.Reason);

            package.SolutionOpening(CompatibilityCheckTests.MakeSolution(Path.Combine(root, "b"), "c430"), "Demo.sln");
            Assert.False(package.CompatibilityCheckViewModel.IsCompatible);
            Assert.Equal(Reason.NoMatchOfConfigAndLicense, package.CompatibilityCheckViewModel.Reason);
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }
    }
}
