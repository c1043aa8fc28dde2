/*
 * Deletes the version key under HKEY_LOCAL_MACHINE, then runs PostSetupWorker.exe's entry point in
 * process with "/install" and "de-DE". It expects the key to be recreated with the LCID 1031 for
 * de-DE and the product display name. The worker's log in the temp folder must record the argument
 * count and the culture argument.
 */
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Net48.Tests.PostSetupWorker
{
    public class PostSetupWorkerTests
    {
        private const string VersionKey = "SOFTWARE\\Torrerel GmbH\\RaldeRen\\7.0";

        [Fact]
        public void CreatesProductKeyWithLcidAndDisplayName_AndLogsArguments()
        {
            Registry.LocalMachine.DeleteSubKeyTree(VersionKey, false);
            string exe = Path.Combine(Path.GetDirectoryName(typeof(PostSetupWorkerTests).Assembly.Location), "PostSetupWorker.exe");

            // The entry point's one parameter is the string array, so that array is wrapped in an
            // object array for Invoke, with null as the static target.
            Assembly.LoadFrom(exe).EntryPoint.Invoke(null, new object[] { new[] { "/install", "de-DE" } });

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(VersionKey))
            {
                Assert.NotNull(key);
                Assert.Equal(1031, key.GetValue("InstallationLCID"));
                Assert.Equal("RaldeRen 7", key.GetValue("ProductDisplayName"));
            }
            string log = File.ReadAllText(Path.Combine(Path.GetTempPath(), "SybeRen2_PostBuildWorker.log"));
            Assert.Contains("PostSetupWorker Main args.Length: 2", log);
            Assert.Contains("PostSetupWorker Main args: de-DE", log);
        }
    }
}
