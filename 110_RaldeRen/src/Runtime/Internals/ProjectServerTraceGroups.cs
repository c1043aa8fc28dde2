using System;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.Internals
{
    /// <summary>
    /// The <see cref="ProjectServerTraceGroups{T}"/> class describes the trace groups of a ProjectServer module.
    /// </summary>
    /// <typeparam name="T">The enumeration type.</typeparam>
    public class ProjectServerTraceGroups<T> : ProjectServerTraceGroupsConfigList
        where T : struct, IConvertible // Type = enum KernelTraceGroups or AlarmServerTraceGroups or ...
    {
        /// <summary>
        /// Holds the enum name of the TraceRegKeyNames value, used as the registry value name both
        /// for reading and for writing.
        /// </summary>
        private readonly string registryKeyName;
        /// <summary>
        /// The flag word as read at construction. It is refreshed when
        /// OnChangeTraceGroups writes a new value.
        /// </summary>
        private uint initialValue;

        /// <summary>
        /// Constructor of class <see cref="ProjectServerTraceGroups{T}"/>.
        /// </summary>
        /// <param name="name">The name of the ProjectServer module.</param>
        /// <param name="registryKey">The registry key to the trace groups.</param>
        public ProjectServerTraceGroups(ProjectServerModuleName name, TraceRegKeyNames registryKey)
            : base(new DebugTraceFlagInfoList<T>(name))
        {
            // The value name comes from the enum member's name, so renaming a TraceRegKeyNames
            // member changes which registry value is used.
            this.registryKeyName = registryKey.ToString();

            using (var raldeRenKey = new TorrerelRegistryKeys(VVersionInfo.RuntimeVersion).GetRaldeRenCommonSystemKey())
            {
                // A missing registry value gives 0, which leaves every trace group of this module
                // switched off.
                this.initialValue = raldeRenKey.GetNullableUIntValue(this.registryKeyName) ?? 0;
            }
        }

        /// <summary>
        /// Updates the DebugTrace trace groups based on the current registry value.
        /// </summary>
        /// <param name="appId">the application instance id</param>
        /// <param name="config">The debug trace configuration.</param>
        public override void UpdateConfigurationFromRegistry(string appId, IDebugTraceConfiguration config)
        {
            // With no flag infos, nothing is written to the configuration.
            if (this.TraceFlagInfos != null)
            {
                foreach (DebugTraceFlagInfo info in this.TraceFlagInfos)
                {
                    // Each group is one bit of the DWORD. For example, BitOffset 3 gives mask 8,
                    // so the flag is on when initialValue is 0x0A. A BitOffset of 32 or more
                    // wraps, because C# masks a uint shift count to 5 bits.
                    uint flagValue = 1u << info.BitOffset;
                    config.SetTraceFlag(appId, this.ModuleName, new TraceFlag
                    {
                        Name = info.Name,
                        Value = ((flagValue & this.initialValue) == flagValue)
                    });
                }
            }
        }

        /// <summary>
        /// Changes the trace groups.
        /// </summary>
        /// <param name="traceGroups">The trace groups.</param>
        protected override void OnChangeTraceGroups(uint traceGroups)
        {
            // This write opens the key with an explicit version and a second argument of true,
            // while the constructor reads through RaldeRenRegistryKeyPaths.CurrentVersion.
            using (var raldeRenKey = new TorrerelRegistryKeys("7.3", true).GetRaldeRenCommonSystemKey())
            {
                // Stored as a DWORD so that GetNullableUIntValue can read it back as a uint.
                raldeRenKey.SetValue(this.registryKeyName, traceGroups, Microsoft.Win32.RegistryValueKind.DWord);
                this.initialValue = traceGroups;
            }

            // Listeners are told only after the registry write has finished, so they can read the
            // new value.
            this.OnTraceGroupsChanged();
        }
    }
}
