/*
 * Typed reads from a name/value settings collection. Each reader defaults the key to the calling
 * member's name. Each variant with a class type parameter prefixes the key with that type's simple
 * name and a dot, then delegates to the matching reader. The As conversions turn the raw string,
 * or an empty string for a missing key, into int, bool, enum or TimeSpan values with fallbacks.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace RaldeRen.Runtime.Shared
{
    public static class ConfigurationManagerExtensions
    {
        /// <summary>
        /// Called without a name from a property named Port, this reads key "Port"; a missing key
        /// returns an empty string, not null.
        /// </summary>
        public static string GetValue(this NameValueCollection appSettings, [CallerMemberName] string configName = null)
        {
            return appSettings[configName] ?? string.Empty;
        }

        /// <summary>
        /// Inside property Port, GetValue&lt;Settings&gt;() reads "Settings.Port". Only the simple
        /// type name is used, so types with the same name in different namespaces share keys.
        /// </summary>
        public static string GetValue<T>(this NameValueCollection appSettings, [CallerMemberName] string configName = null)
        {
            return appSettings.GetValue(configName.ToFullName<T>());
        }

        /// <summary>
        /// Missing, empty or unparsable values count as true; only text that bool.TryParse reads as
        /// false gives false.
        /// </summary>
        public static bool GetValueOrTrue(this NameValueCollection appSettings, [CallerMemberName] string configName = null)
        {
            return appSettings.GetValue(configName).AsBoolOrTrue();
        }

        public static bool GetValueOrTrue<T>(this NameValueCollection appSettings, [CallerMemberName] string configName = null)
        {
            return appSettings.GetValueOrTrue(configName.ToFullName<T>());
        }

        /// <summary>
        /// Only text that bool.TryParse reads as true, such as "True" in any case, gives true;
        /// anything else, including a missing key, gives false.
        /// </summary>
        public static bool GetValueOrFalse(this NameValueCollection appSettings, [CallerMemberName] string configName = null)
        {
            return appSettings.GetValue(configName).AsBoolOrFalse();
        }

        public static bool GetValueOrFalse<T>(this NameValueCollection appSettings, [CallerMemberName] string configName = null)
        {
            return appSettings.GetValueOrFalse(configName.ToFullName<T>());
        }

        public static int GetValueOrDefault(this NameValueCollection appSettings, int defaultValue, [CallerMemberName] string configName = null)
        {
            return appSettings.GetValue(configName).AsIntOrDefault(defaultValue);
        }

        public static int GetValueOrDefault<T>(this NameValueCollection appSettings, int defaultValue, [CallerMemberName] string configName = null)
        {
            return appSettings.GetValueOrDefault(defaultValue, configName.ToFullName<T>());
        }

        /// <summary>
        /// Unlike the int overload, this one applies the default only for a missing key; a present
        /// but empty value is returned as an empty string.
        /// </summary>
        public static string GetValueOrDefault(this NameValueCollection appSettings, string defaultValue, [CallerMemberName] string configName = null)
        {
            return appSettings[configName] ?? defaultValue;
        }

        public static string GetValueOrDefault<T>(this NameValueCollection appSettings, string defaultValue, [CallerMemberName] string configName = null)
        {
            return appSettings.GetValueOrDefault(defaultValue, configName.ToFullName<T>());
        }

        /// <summary>
        /// Here T is the result type, not a key prefix, and Enum.TryParse throws ArgumentException
        /// when T is not an enum.
        /// </summary>
        public static T GetValueOrDefault<T>(this NameValueCollection appSettings, T defaultValue, [CallerMemberName] string configName = null)
            where T : struct
        {
            return appSettings.GetValue(configName).AsEnumOrDefault(defaultValue);
        }

        /// <summary>
        /// TClass supplies the key prefix and TRes the result, so an enum read inside property Mode
        /// of class Settings uses key "Settings.Mode".
        /// </summary>
        public static TRes GetValueOrDefault<TRes, TClass>(this NameValueCollection appSettings, TRes defaultValue, [CallerMemberName] string configName = null)
            where TRes : struct
        {
            return appSettings.GetValueOrDefault<TRes>(defaultValue, configName.ToFullName<TClass>());
        }

        private static string ToFullName<T>(this string configName)
        {
            return typeof(T).Name + "." + configName;
        }

        #region Cast functions

        public static TEnum AsEnumOrDefault<TEnum>(this string stringValue, TEnum defaultValue)
            where TEnum : struct
        {
            // Enum.TryParse is case-sensitive here and also accepts numeric text, so "3" parses
            // even if no member has that value.
            if (!Enum.TryParse(stringValue, out TEnum value))
            {
                return defaultValue;
            }

            return value;
        }

        public static int AsIntOrDefault(this string stringValue, int defaultValue)
        {
            // Parsing uses the current culture; missing text, non-integer text and numbers outside
            // the int range all give the default.
            if (!int.TryParse(stringValue, out int value))
            {
                return defaultValue;
            }

            return value;
        }

        public static int? AsIntOrNull(this string stringValue)
        {
            if (!int.TryParse(stringValue, out var value))
            {
                return null;
            }

            return value;
        }

        public static TimeSpan? AsTimeSpanOrNull(this string stringValue)
        {
            // The text is whole milliseconds: "1500" gives 1.5 seconds, while "1.5" or a missing
            // value gives null.
            if (!int.TryParse(stringValue, out int milliseconds))
            {
                return null;
            }

            return TimeSpan.FromMilliseconds(milliseconds);
        }

        public static bool AsBoolOrFalse(this string stringValue)
        {
            return bool.TryParse(stringValue, out var value) && value;
        }

        public static bool AsBoolOrTrue(this string stringValue)
        {
            return !bool.TryParse(stringValue, out var value) || value;
        }

        #endregion // Cast functions
    }
}
