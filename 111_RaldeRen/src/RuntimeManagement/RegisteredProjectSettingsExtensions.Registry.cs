namespace RaldeRen.RuntimeManagement;

using System.Runtime.Versioning;
using Microsoft.Win32;
using RaldeRen.Runtime.Shared;

/// <summary>
/// The registry writers and readers of a project registration, in the forms the registry helpers
/// read back: strings and enum names as text, flags and numbers as DWORD.
/// </summary>
public static partial class RegisteredProjectSettingsExtensions
{
    [SupportedOSPlatform("Windows")]
    private static void SetRegistryValue<T>(this RegistryKey key, string name, T value)
    {
        switch (value)
        {
            case null:
                return;
            case bool flag:
                key.SetBoolValue(name, flag);
                break;
            case int number:
                key.SetIntValue(name, number);
                break;
            default:
                key.SetStringValue(name, value.ToString());
                break;
        }
    }

    /// <summary>
    /// A null or default value removes the stored value, so reading it back gives the caller's
    /// default.
    /// </summary>
    [SupportedOSPlatform("Windows")]
    private static void SetOrRemoveRegistryValue<T>(this RegistryKey key, string name, T value)
    {
        if (value == null || EqualityComparer<T>.Default.Equals(value, default!))
            key.TryRemoveKey(name);
        else
            SetRegistryValue(key, name, value);
    }

    [SupportedOSPlatform("Windows")]
    private static TEnum GetEnumValue<TEnum>(this RegistryKey key, string name, TEnum defaultValue)
        where TEnum : struct =>
        key.TryGetEnumValue(name, out TEnum value) ? value : defaultValue;
}
