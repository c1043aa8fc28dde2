/*
 * Reads license values in two ways. Typed lookups through lambdas fall back from a requested
 * version to the shared V7.x block. A lazy reflection walk flattens the whole LicenseFile into
 * slash-separated paths such as "Licensee/Name". The expression helpers build paths from lambdas
 * in the same form, so a name from GetPropertyFullName can be matched against the names from
 * GetLicenseValues or GetValueDictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using RaldeRen.License.Systems;
using RaldeRen.LicenseManagement;

namespace RaldeRen.License;

public static class LicenseFileExtensions
{
    /// <summary>
    /// Returns the requested version if the file holds it. Otherwise it returns RaldeRenCps_V7xx,
    /// even when no "V7.x" entry exists either.
    /// </summary>
    public static KnownProjectServer GetProjectServerKey(this LicenseFile licenseFile, KnownProjectServer projectServerId)
    {
        if (!licenseFile.RaldeRenCPS.ContainsKey(projectServerId.ToKey()))
            return KnownProjectServer.RaldeRenCps_V7xx;

        return projectServerId;
    }

    /// <summary>
    /// Tries the requested version key first, then the V7.x key. When both miss, raldeRenCps ends
    /// up null and the result is false.
    /// </summary>
    public static bool TryGetProjectServer(this LicenseFile licenseFile, KnownProjectServer projectServerId, out RaldeRenCPS raldeRenCps)
    {
        return licenseFile.RaldeRenCPS.TryGetValue(projectServerId.ToKey(), out raldeRenCps)
               || licenseFile.RaldeRenCPS.TryGetValue(KnownProjectServer.RaldeRenCps_V7xx.ToKey(), out raldeRenCps);
    }
}

public static class LicenseFileValueExtensions
{
    /// <summary>
    /// Matched by bare property name at every depth, so any property called Signature or CC
    /// anywhere in the tree is left out of the walk.
    /// </summary>
    private static string[] PropertiesToSkip = new[] { "Signature", "CC" };

    /// <summary>
    /// A null licenseFile, a missing block, a null result and an exception thrown inside
    /// getValueFunc all give false, with value set to default(T).
    /// </summary>
    public static bool TryGetNullableValue<T>(this LicenseFile licenseFile, KnownProjectServer server, Func<RaldeRenCPS, T?> getValueFunc, out T value) where T : struct
    {
        if (licenseFile != null
            && licenseFile.TryGetProjectServer(server, out RaldeRenCPS raldeRenCps))
        {
            try
            {
                var nullableValue = getValueFunc(raldeRenCps);

                if (nullableValue == null)
                {
                    value = default;
                    return false;
                }

                value = nullableValue.Value;
                return true;
            }
            catch
            {
                // ignored
            }
        }

        value = default;
        return false;
    }

    /// <summary>
    /// Unlike TryGetNullableValue, a null result of a reference type still returns true. Only a
    /// string result is tested: an empty or null string returns false, while value keeps that
    /// string.
    /// </summary>
    public static bool TryGetValue<T>(this LicenseFile licenseFile, KnownProjectServer server, Func<RaldeRenCPS, T> getValueFunc, out T value)
    {
        if (licenseFile != null
            && licenseFile.TryGetProjectServer(server, out RaldeRenCPS raldeRenCps))
        {
            try
            {
                // A lambda such as p => p.Languages.Options.MaxCount throws when Languages is
                // null. The catch below turns that into a false result.
                value = getValueFunc(raldeRenCps);

                // special case: check string is not empty or null
                if (value is string s)
                {
                    return !string.IsNullOrEmpty(s);
                }

                return true;
            }
            catch
            {
                // ignored
            }
        }

        value = default;
        return false;
    }

    /// <summary>
    /// Gives paths relative to the file root, in the form GetPropertiesRecursive uses: f =&gt;
    /// f.Licensee.Name gives "Licensee/Name".
    /// </summary>
    public static string GetPropertyFullName<T>(this Expression<Func<LicenseFile, T>> propertyExpression)
    {
        return GetPropertyName(propertyExpression);
    }

    /// <summary>
    /// Determines the slash-separated member path of the specified lambda-expression.
    /// </summary>
    /// <typeparam name="T">The type of the property.</typeparam>
    /// <param name="propertyExpression">The lambda-expression.</param>
    /// <returns>The member names joined by "/".</returns>
    private static string GetPropertyName<TSrc, T>(Expression<Func<TSrc, T>> propertyExpression)
    {
        if (propertyExpression == null)
        {
            throw new ArgumentNullException(nameof(propertyExpression));
        }

        // When the lambda returns object, a boxing conversion wraps the member access in a
        // UnaryExpression, and GetMemberExpression unwraps it.
        var memberExpression = GetMemberExpression(propertyExpression.Body);

        if (memberExpression == null)
        {
            throw new ArgumentException("Invalid expression", nameof(propertyExpression));
        }

        // Members are visited from the outermost inward, so a stack reverses them. For p =>
        // p.A.B.C the loop pushes C, B and A, and the join gives "A/B/C". The loop stops at the
        // lambda parameter, which is not a MemberExpression.
        var members = new Stack<string>();

        while (memberExpression != null)
        {
            members.Push(memberExpression.Member.Name);
            memberExpression = memberExpression.Expression as MemberExpression;
        }

        return string.Join("/", members);
    }

    /// <summary>
    /// Returns null for any other body, such as a method call, and GetPropertyName then throws
    /// ArgumentException.
    /// </summary>
    private static MemberExpression GetMemberExpression(Expression expression)
    {
        if (expression is MemberExpression memberExpression)
        {
            return memberExpression;
        }

        if (expression is UnaryExpression unaryExpression)
        {
            if (unaryExpression.Operand is MemberExpression memberExpressionOperand)
            {
                return memberExpressionOperand;
            }
        }

        return null;
    }

    /// <summary>
    /// Prefixes the server segment that GetPropertiesRecursive emits. For example, p =&gt;
    /// p.Languages.Options.MaxCount with RaldeRenCps_V703 gives
    /// "RaldeRenCPS/V7.3/Languages/Options/MaxCount".
    /// </summary>
    public static string GetPropertyFullName<T>(this Expression<Func<IProjectServer, T>> propertyExpression, KnownProjectServer server)
    {
        var innerName = GetPropertyName(propertyExpression);
        return $"{nameof(LicenseFile.RaldeRenCPS)}/{server.ToKey()}/{innerName}";
    }

    /// <summary>
    /// Entries with default values are filtered out. Each remaining value becomes a
    /// NamedLicenseValue with the file value in License, Current set to null and Valid set to true.
    /// </summary>
    public static IEnumerable<NamedLicenseValue> GetLicenseValues(this LicenseFile licenseFile,
        Func<string, bool> skipPropertyFunc = null)
    {
        return licenseFile.GetPropertiesRecursive(string.Empty, skipPropertyFunc)
            .Where(x => !IsDefaultValue(x.Type, x.Value))
            .Select(x => new NamedLicenseValue
            {
                Current = null,
                License = x.Value,
                Name = x.Name,
                Valid = true,
            });
    }

    public static IEnumerable<string> GetValueNames(this LicenseFile licenseFile, Func<string, bool> skipPropertyFunc = null)
    {
        return licenseFile.GetPropertiesRecursive(string.Empty, skipPropertyFunc)
            .Where(x => !IsDefaultValue(x.Type, x.Value))
            .Select(x => x.Name);
    }

    /// <summary>
    /// Unlike the two methods above, no default filtering is applied, so unset ints, nulls and
    /// false flags are included.
    /// </summary>
    public static IDictionary<string, object> GetValueDictionary(this LicenseFile licenseFile, Func<string, bool> skipPropertyFunc = null)
    {
        return licenseFile.GetPropertiesRecursive(string.Empty, skipPropertyFunc)
            .ToDictionary(a => a.Name, b => b.Value);
    }

    /// <summary>
    /// Yields one PropertyInfoValue per leaf. Class-typed values other than strings are entered
    /// recursively with the path extended, and a null class value ends in the yield break above.
    /// Dictionaries add one segment per key. Everything else is a leaf named by its path.
    /// </summary>
    private static IEnumerable<PropertyInfoValue> GetPropertiesRecursive(
        this object obj,
        string prefix,
        Func<string, bool> skipPropertyFunc)
    {
        if (obj == null)
            yield break;

        foreach (var property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            // skipPropertyFunc receives the bare property name, not the path. It applies at every
            // level but never to dictionary keys.
            if (skipPropertyFunc?.Invoke(property.Name) == true)
                continue;

            if (PropertiesToSkip.Any(pn => property.Name == pn))
                continue;

            string propertyName = string.IsNullOrEmpty(prefix) ? property.Name : prefix + "/" + property.Name;
            var value = property.GetValue(obj);

            if (property.PropertyType.IsClass && property.PropertyType != typeof(string) && !typeof(IDictionary).IsAssignableFrom(property.PropertyType))
            {
                foreach (var pi in value.GetPropertiesRecursive(propertyName, skipPropertyFunc))
                {
                    yield return pi;
                }
            }
            else if (typeof(IDictionary).IsAssignableFrom(property.PropertyType))
            {
                if (value is IDictionary dict)
                {
                    foreach (var key in dict.Keys)
                    {
                        var val = dict[key];
                        // Null entries are dropped. The key becomes a path segment, as in
                        // "RaldeRenCPS/V7.4/MaxProjectServers".
                        if (val == null) continue;

                        var valueType = val.GetType();
                        var newPrefix = $"{propertyName}/{key}";

                        if (valueType.IsClass && valueType != typeof(string))
                        {
                            foreach (var pi in val.GetPropertiesRecursive(newPrefix, skipPropertyFunc))
                            {
                                yield return pi;
                            }
                        }
                        else
                        {
                            yield return new PropertyInfoValue(
                                newPrefix,
                                valueType,
                                val
                            );
                        }
                    }
                }
            }
            else
            {
                yield return new PropertyInfoValue(propertyName, property.PropertyType, value);
            }
        }
    }

    /// <summary>
    /// For a value type the default is a fresh instance, so 0, false, enum value 0 and an unset
    /// DateTime count as default. A nullable int has a null default, so a stored 0 is kept and only
    /// null is dropped. Any non-null reference, even an empty string, counts as set.
    /// </summary>
    private static bool IsDefaultValue(Type type, object value)
    {
        if (value == null) return true;
        var defaultValue = type.IsValueType ? Activator.CreateInstance(type) : null;
        return value.Equals(defaultValue);
    }

    /// <summary>
    /// Type holds the declared property type, or the runtime type of the stored value for
    /// dictionary entries.
    /// </summary>
    public class PropertyInfoValue
    {
        public PropertyInfoValue(string name, Type type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }
        public string Name { get; }
        public Type Type { get; }
        public object Value { get; }
    }
}
