using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using Microsoft.Win32;
using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime.Shared
{
    /// <summary>
    /// Typed registry access. Every reader treats a missing value, or a null key, as a failed read
    /// and reports it through its return value. Every Get and Set also writes one verbose trace
    /// line.
    /// </summary>
    public static class TorrerelRegistryKeysExtensions
    {
        /// <summary>
        /// One trace source shared by all methods. Reads log under the Read group, writes and
        /// removals under the Write group.
        /// </summary>
        private static readonly RegistryAccessTraceSource TraceSource = new RegistryAccessTraceSource();

        /// <summary>
        /// Try to get enum value from registry
        /// </summary>
        /// <typeparam name="TEnum">type of enum</typeparam>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="result">value of enum</param>
        /// <returns>True if successful</returns>
        [SupportedOSPlatform("windows")]
        public static bool TryGetEnumValue<TEnum>(this RegistryKey regKey,
            string keyName,
            out TEnum result) where TEnum : struct
        {
            // Set first so result holds the enum's zero value on every failure path.
            result = default;
            // Enums are stored as text (see SetEnumValue), so the value is read as a string and
            // parsed ignoring case. Numeric text such as "2" is accepted as well.
            return regKey.TryGetStringValue(keyName, out string enumValue) && Enum.TryParse(enumValue, true, out result);
        }

        /// <summary>
        /// Try to get string value from registry
        /// </summary>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="result">string value</param>
        /// <returns>True if successful</returns>
        [SupportedOSPlatform("windows")]
        public static bool TryGetStringValue(this RegistryKey regKey,
            string keyName,
            out string result)
        {
            result = null;
            // The null-conditional makes a null key behave like a missing value.
            object number = regKey?.GetValue(keyName);
            if (number == null)
            {
                return false;
            }
            // Any stored kind is accepted through ToString, so a DWORD 5 returns "5" and counts as
            // success.
            result = number.ToString();
            return true;
        }

        /// <summary>
        /// Try to get integer value from registry
        /// </summary>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="result">integer value</param>
        /// <returns>True if successful</returns>
        [SupportedOSPlatform("windows")]
        public static bool TryGetIntValue(this RegistryKey regKey,
            string keyName,
            out int result)
        {
            result = 0;
            object number = regKey?.GetValue(keyName);
            if (number == null)
            {
                return false;
            }
            // Only a missing value returns false. A value that Convert cannot turn into an int
            // throws instead.
            result = Convert.ToInt32(number);
            return true;
        }

        /// <summary>
        /// Try to get unsigned integer value from registry
        /// </summary>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="result">unsigned integer value</param>
        /// <returns>True if successful</returns>
        [SupportedOSPlatform("windows")]
        public static bool TryGetUIntValue(this RegistryKey regKey,
            string keyName,
            out uint result)
        {
            result = 0;
            object number = regKey?.GetValue(keyName);
            if (number == null)
            {
                return false;
            }
            // A DWORD comes back boxed as int, so values above int.MaxValue arrive negative.
            // Reinterpreting the bits restores them, for example -1 becomes 4294967295.
            // Convert.ToUInt32 would throw on a negative int.
            if (number is int)
            {
                int int32Result = (int)number;
                result = (uint)int32Result;
            }
            else
            {
                // Other kinds, such as strings or QWORD longs, go through Convert, which throws
                // when the value is out of range.
                result = Convert.ToUInt32(number);
            }
            return true;
        }

        /// <summary>
        /// Try to get boolean value from registry
        /// </summary>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="result">boolean value</param>
        /// <returns>True if successful</returns>
        [SupportedOSPlatform("windows")]
        public static bool TryGetBoolValue(this RegistryKey regKey,
            string keyName,
            out bool result)
        {
            result = false;
            object number = regKey?.GetValue(keyName);
            if (number == null)
            {
                return false;
            }
            // Any non-zero DWORD counts as true, which matches the 0 or 1 written by SetBoolValue.
            result = (int)number != 0;
            return true;
        }

        /// <summary>
        /// Remove registry key inside one registry
        /// </summary>
        /// <param name="regKey">parent registry key</param>
        /// <param name="keyName">key to delete</param>
        /// <returns>True if successful</returns>
        [SupportedOSPlatform("windows")]
        public static bool TryRemoveKey(this RegistryKey regKey,
            string keyName)
        {
            // Deletes a named value, not a subkey. A null key deletes nothing and still returns
            // true.
            try
            {
                regKey?.DeleteValue(keyName);
                return true;
            }
            catch (System.ArgumentException)
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Write, $"The can not remove key '{keyName}'. Key does not exist!");
            }
            catch (Exception ex)
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Write, $"The can not remove key '{keyName}'. {ex.Message}");
            }
            return false;
        }

        /// <summary>
        /// Get enum value from registry
        /// </summary>
        /// <typeparam name="TEnum">type of enum</typeparam>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="defaultValue">if reading fails, this value will be returned</param>
        /// <returns>value from registry</returns>
        [SupportedOSPlatform("windows")]
        public static TEnum GetEnumValue<TEnum>(this RegistryKey regKey,
            string keyName,
            TEnum? defaultValue = null) where TEnum : struct
        {
            if (regKey.TryGetEnumValue(keyName, out TEnum result))
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Read string from registry: {keyName}={result}");
                return result;
            }
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Failed to read string from registry, using default value: {keyName}={defaultValue}");
            // With no default given, this yields the enum's zero value.
            return defaultValue.GetValueOrDefault();
        }

        /// <summary>
        /// Get string value from registry
        /// </summary>        
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="defaultValue">if reading fails, this value will be returned</param>
        /// <returns>value from registry</returns>
        [SupportedOSPlatform("windows")]
        public static string GetStringValue(this RegistryKey regKey,
            string keyName,
            string defaultValue = null)
        {
            if (regKey.TryGetStringValue(keyName, out string result))
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Read string from registry: {keyName}={result}");
                return result;
            }
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Failed to read string from registry, using default value: {keyName}={defaultValue}");
            return defaultValue;
        }

        /// <summary>
        /// Get integer value from registry
        /// </summary>        
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>        
        /// <returns>value from registry OR null if reading fails</returns>
        [SupportedOSPlatform("windows")]
        public static int? GetNullableIntValue(this RegistryKey regKey,
            string keyName)
        {
            if (regKey.TryGetIntValue(keyName, out int result))
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Read int from registry: {keyName}={result}");
                return result;
            }
            // A null default formats as empty text in the trace line.
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Failed to read int from registry, using default value: {keyName}={(int?)null}");
            return null;
        }

        /// <summary>
        /// Get unsigned integer (32 bit) value from registry
        /// </summary>        
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>        
        /// <returns>value from registry OR null if reading fails</returns>
        [SupportedOSPlatform("windows")]
        public static uint? GetNullableUIntValue(this RegistryKey regKey,
            string keyName)
        {
            if (regKey.TryGetUIntValue(keyName, out uint result))
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Read uint from registry: {keyName}={result}");
                return result;
            }
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Failed to read uint from registry, using default value: {keyName}={(uint?)null}");
            return null;
        }

        /// <summary>
        /// Get boolean value from registry
        /// </summary>        
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="defaultValue">if reading fails, this value will be returned</param>
        /// <returns>value from registry</returns>
        [SupportedOSPlatform("windows")]
        public static bool GetBoolValue(this RegistryKey regKey,
            string keyName,
            bool defaultValue)
        {
            if (regKey.TryGetBoolValue(keyName, out bool result))
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Read bool from registry: {keyName}={result}");
                return result;
            }
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Read, $"Failed to read bool from registry, using default value: {keyName}={defaultValue}");
            return defaultValue;
        }

        /// <summary>
        /// Write boolean value to registry
        /// </summary>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="value">value to save</param>
        [SupportedOSPlatform("windows")]
        public static void SetBoolValue(this RegistryKey regKey,
            string keyName,
            bool value)
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Write, $"Writing bool to registry: {keyName}={value}");
            // Stored as DWORD 0 or 1, the form TryGetBoolValue reads back.
            regKey?.SetValue(keyName, (value == false) ? 0 : 1, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Write integer value to registry
        /// </summary>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="value">value to save</param>
        [SupportedOSPlatform("windows")]
        public static void SetIntValue(this RegistryKey regKey,
            string keyName,
            int value)
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Write, $"Writing int to registry: {keyName}={value}");
            regKey?.SetValue(keyName, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Write unsigned integer value to registry
        /// </summary>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="value">value to save</param>
        [SupportedOSPlatform("windows")]
        public static void SetUIntValue(this RegistryKey regKey,
            string keyName,
            uint value)
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Write, $"Writing uint to registry: {keyName}={value}");
            // A DWORD setter takes an int, so the bit pattern is kept unchecked. For example,
            // 4294967295 is stored as -1, and TryGetUIntValue turns it back.
            regKey?.SetValue(keyName, unchecked((int)value), RegistryValueKind.DWord);
        }

        /// <summary>
        /// Write enum value to registry
        /// </summary>
        /// <typeparam name="TEnum">Type of enum to save to registry</typeparam>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="value">value to save</param>
        [SupportedOSPlatform("windows")]
        public static void SetEnumValue<TEnum>(this RegistryKey regKey,
            string keyName,
            TEnum value) where TEnum : struct
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Write, $"Writing enum value to registry: {keyName}={value}");
            // Written as the member name so TryGetEnumValue can parse it back. Unnamed values are
            // written as their number, which also parses.
            regKey.SetStringValue(keyName, value.ToString());
        }

        /// <summary>
        /// Write string value to registry
        /// </summary>
        /// <param name="regKey"><see cref="RegistryKey"/></param>
        /// <param name="keyName">name of the registry key</param>
        /// <param name="value">value to save</param>
        [SupportedOSPlatform("windows")]
        public static void SetStringValue(this RegistryKey regKey,
            string keyName,
            string value)
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Write, $"Writing string to registry: {keyName}={value}");
            // Null or empty text is never stored. The value is deleted instead, so a later
            // GetStringValue returns the caller's default rather than "".
            if (string.IsNullOrEmpty(value))
            {
                // If removal fails, for example because the value was already absent, nothing is
                // written and no "removed" line is traced.
                if (regKey.TryRemoveKey(keyName))
                {
                    TraceSource.WriteLine(DebugTraceLevel.Verbose, RegistryAccessTraceGroups.Write, $"Registry key removed: {keyName}");
                    return;
                }
            }
            else
            {
                regKey?.SetValue(keyName, value, RegistryValueKind.String);
            }
        }
    }
}
