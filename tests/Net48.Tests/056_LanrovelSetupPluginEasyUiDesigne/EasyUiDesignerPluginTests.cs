/*
 * Calls the plug-in's first setup step with a stub configuration that records the level of every
 * logged message, after writing a runtime product name and vendor under KeyPath in
 * HKEY_LOCAL_MACHINE. A runtime from another vendor must end the setup with EndOfSetupException,
 * while no registration, or one by the own vendor, lets the step return. Dispose removes only the
 * two values and leaves the key in place.
 */
namespace Net48.Tests.LanrovelSetupPlugin
{
    using System;
    using System.Collections.Generic;
    using Lanrovel.Setup.Frame.Contracts;
    using Lanrovel.Setup.Frame.Contracts.Exceptions;
    using Lanrovel.Setup.Plugin.EasyUiDesigner;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// The setup frame's first step on the plug-in, with the RaldeRen 7.0 registration made for each case.
    /// </summary>
    public class EasyUiDesignerPluginTests : IDisposable
    {
        private const string KeyPath = @"SOFTWARE\TORREREL GmbH\RaldeRen\7.0";

        public void Dispose()
        {
            // OpenSubKey returns null when the key is missing, hence the null-conditional calls;
            // false on DeleteValue skips values that are absent.
            using (var key = Registry.LocalMachine.OpenSubKey(KeyPath, true))
            {
                key?.DeleteValue("ProductDisplayName", false);
                key?.DeleteValue("Vendor", false);
            }
        }

        [Fact]
        public void RuntimeOfAnotherVendorEndsTheSetup()
        {
            Register("OEM Runtime 7.0", "Other Automation");
            var config = new SetupConfig();

            // The exception's caption is the stub's SetupApplicationTitle and its message names
            // the registered product; a Success-level message is logged before it is thrown.
            var end = Assert.Throws<EndOfSetupException>(() => new EasyUiDesignerPlugin().OnStep1PreInitialize(config));

            Assert.Equal("EASY UI Designer Setup", end.Caption);
            Assert.Contains("OEM Runtime 7.0", end.Message);
            Assert.Contains(LogLevelType.Success, config.Levels);
        }

        [Fact]
        public void OwnRuntimeOrNoRuntimeLetsTheSetupGoOn()
        {
            var plugin = new EasyUiDesignerPlugin();
            // This first call comes before Register in this test, so it covers the runtime-free
            // case and must not throw; its log is not checked.
            plugin.OnStep1PreInitialize(new SetupConfig());

            Register("RaldeRen 7.0", "LANROVEL");
            var config = new SetupConfig();
            plugin.OnStep1PreInitialize(config);

            // Only the second config's log is examined, and it must hold exactly one message, at
            // Info level.
            Assert.Equal(LogLevelType.Info, Assert.Single(config.Levels));
        }

        private static void Register(string productName, string vendor)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                key.SetValue("ProductDisplayName", productName);
                key.SetValue("Vendor", vendor);
            }
        }

        /// <summary>
        /// One object serves both interfaces, since Content returns itself; LogMsg drops the text
        /// and arguments and keeps only the level, in call order.
        /// </summary>
        private sealed class SetupConfig : ISetupConfig, ISetupContent
        {
            public List<LogLevelType> Levels { get; } = new List<LogLevelType>();

            public ISetupContent Content => this;

            public string SetupApplicationTitle => "EASY UI Designer Setup";

            public string SetupShortTitle => "EASY UI Designer";

            public IEnumerable<ISetupPackage> Packages => new ISetupPackage[0];

            public void LogMsg(IPlugin plugin, string message, LogLevelType level, params object[] args)
            {
                this.Levels.Add(level);
            }
        }
    }
}
