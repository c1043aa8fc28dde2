/*
 * Reads and writes project config entries as registry values under a key, mapping String values to
 * string entries and DWord values to dword entries. All methods do nothing on cross-platform
 * systems, and reading also yields nothing for a null key. Writing skips entries whose value is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement
{
    public static class RegistryKeyHelperExtension
    {
        /// <summary>
        /// Lazily yields one entry per name; with no names given, all value names of the key are
        /// read.
        /// </summary>
        public static IEnumerable<ProjectConfigEntry> GetConfigEntries(this RegistryKey parentKey, string[] names = null)
        {
            if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
            {
                yield break;
            }

            if (parentKey == null)
            {
                yield break;
            }

            var existingNames = parentKey.GetValueNames();
            names ??= existingNames;
            foreach (var name in names)
            {
                // A requested name that is missing yields null, so results stay aligned with the
                // requested names.
                if (names != existingNames && !existingNames.Contains(name))
                {
                    yield return null;
                    continue;
                }
                var valueKind = parentKey.GetValueKind(name);
                // Values of any other kind are skipped and produce no item for that name.
                switch (valueKind)
                {
                    case RegistryValueKind.String:
                        yield return new ProjectConfigStringEntry
                        {
                            Key = name,
                            Value = parentKey.GetStringValue(name)
                        };
                        break;
                    case RegistryValueKind.DWord:
                        yield return new ProjectConfigDwordEntry
                        {
                            Key = name,
                            Value = parentKey.GetNullableUIntValue(name)
                        };
                        break;
                }
            }
        }

        public static void SetConfigEntries(this RegistryKey regKey, IEnumerable<ProjectConfigEntry> configEntries)
        {
            if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
            {
                return;
            }

            foreach (var configEntry in configEntries)
            {
                SetConfigEntry(regKey, configEntry);
            }
        }

        /// <summary>
        /// Entries of any other type are ignored.
        /// </summary>
        public static void SetConfigEntry(this RegistryKey regKey, ProjectConfigEntry configEntry)
        {
            if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
            {
                return;
            }

            switch (configEntry)
            {
                case ProjectConfigStringEntry configStringEntry:
                    if (configStringEntry.Value != null)
                    {
                        regKey.SetValue(configStringEntry.Key, configStringEntry.Value, RegistryValueKind.String);
                    }
                    break;

                case ProjectConfigDwordEntry configDwordEntry:
                    if (configDwordEntry.Value != null)
                    {
                        // The cast keeps all 32 bits, so 4294967295 is written as -1, which the
                        // registry stores as the same DWORD.
                        regKey.SetValue(configDwordEntry.Key, (int)configDwordEntry.Value.Value, RegistryValueKind.DWord);
                    }
                    break;
            }
        }

        /// <summary>
        /// Same rules as the ProjectConfigEntry overload, for the Rem entry types.
        /// </summary>
        public static void SetConfigEntry(this RegistryKey regKey, RemConfigEntry configEntry)
        {
            if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
            {
                return;
            }

            switch (configEntry)
            {
                case RemStringConfigEntry configStringEntry:
                    if (configStringEntry.Value != null)
                    {
                        regKey.SetValue(configStringEntry.Key, configStringEntry.Value, RegistryValueKind.String);
                    }
                    break;

                case RemDwordConfigEntry configDwordEntry:
                    if (configDwordEntry.Value != null)
                    {
                        regKey.SetValue(configDwordEntry.Key, (int)configDwordEntry.Value.Value, RegistryValueKind.DWord);
                    }
                    break;
            }
        }
    }
}
