/*
 * Reflection helpers for ProcessParametersWithAttributes. They find a property by name with no
 * regard to case, or through DefaultPropertyAttribute, list an enum's names, and convert a string
 * argument to a property's type before setting it.
 */
using System.ComponentModel;
using System.Reflection;

namespace RaldeRen.ProcessManagement
{
    /// <summary>
    /// Extension for the <see cref="ProcessParametersWithAttributes"/>.
    /// </summary>
    public static class ProcessParametersWithAttributesExtensions
    {
        /// <summary>
        /// Gets the enum names of the specified type
        /// </summary>
        public static IEnumerable<string> GetEnumNames(this Type type)
        {
            // A type that isn't an enum yields an empty sequence rather than throwing.
            if (!type.IsEnum)
            {
                yield break;
            }
            foreach (var enumValue in Enum.GetValues(type))
            {
                yield return enumValue.ToString();
            }
        }

        public static bool TryGetDefaultProperty(this Type type, out PropertyInfo propertyInfo)
        {
            // A type without DefaultPropertyAttribute passes a null name and so returns false.
            return type.TryGetProperty(type.GetCustomAttribute<DefaultPropertyAttribute>()?.Name, out propertyInfo);
        }

        public static bool TryGetProperty(this Type type, string propertyName, out PropertyInfo propertyInfo)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                propertyInfo = null;
                return false;
            }
            // If two property names differ only in case, the first one returned by GetProperties
            // wins.
            propertyInfo = type.GetProperties()
                                .FirstOrDefault(p => string.Compare(p.Name, propertyName, StringComparison.InvariantCultureIgnoreCase) == 0);
            return propertyInfo != null;
        }

        public static bool TrySetPropertyValue(this PropertyInfo pi, string value, object target)
        {
            if (pi != null && pi.CanWrite)
            {
                if (pi.PropertyType == typeof(string))
                {
                    pi.SetValue(target, value);
                    return true;
                }

                if (pi.PropertyType.IsEnum)
                {
                    try
                    {
                        // The parse ignores case. If it fails, the method returns false without
                        // trying any other conversion.
                        var enumValue = Enum.Parse(pi.PropertyType, value, true);
                        pi.SetValue(target, enumValue);
                        return true;
                    }
                    catch
                    {
                    }
                }
                else if (pi.PropertyType == typeof(bool) ||
                         pi.PropertyType == typeof(bool?))
                {
                    // An empty value means a bare switch, so "/verbose" sets true. A word such as
                    // "yes" fails TryParse and returns false.
                    if (string.IsNullOrEmpty(value))
                    {

                        pi.SetValue(target, true);
                        return true;
                    }
                    if (bool.TryParse(value, out var boolValue))
                    {
                        pi.SetValue(target, boolValue);
                        return true;
                    }
                }
                else if (!string.IsNullOrEmpty(value))
                {
                    // Nullable types are unwrapped, so "8080" into an int? property stores 8080. A
                    // value that can't be converted throws here, and an empty value returns false.
                    var obj = Convert.ChangeType(value, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                    pi.SetValue(target, obj);
                    return true;
                }
            }
            return false;
        }
    }
}
