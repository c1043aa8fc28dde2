using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace RaldeRen;

/// <summary>
/// Reflection helpers of the XAML serializer and the configuration classes.
/// </summary>
public static class ReflectionExtensions
{
    /// <summary>
    /// The name a type (or an object, by its type) is known under: the type name.
    /// </summary>
    public static string GetName(this object obj)
    {
        return obj switch
        {
            null => null,
            Type type => type.Name,
            MemberInfo member => member.Name,
            _ => obj.GetType().Name,
        };
    }

    /// <summary>
    /// A new instance made by the parameterless constructor, or null when the type has none or it
    /// fails.
    /// </summary>
    public static object CreateInstanceOrDefault(this Type type)
    {
        if (type == null || type.IsAbstract || type.IsInterface)
        {
            return null;
        }
        if (!type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
        {
            return null;
        }
        try
        {
            return Activator.CreateInstance(type, true);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// The property's value on obj; for a missing object the default value of the property type,
    /// and null when the getter throws.
    /// </summary>
    public static object GetValueOrDefault(this PropertyInfo propertyInfo, object obj)
    {
        if (obj == null)
        {
            return propertyInfo.PropertyType.IsValueType ? Activator.CreateInstance(propertyInfo.PropertyType) : null;
        }
        try
        {
            return propertyInfo.GetValue(obj, null);
        }
        catch (TargetInvocationException)
        {
            return null;
        }
    }

    /// <summary>
    /// True for a type with a public instance Add method taking one argument.
    /// </summary>
    public static bool HasAddMethod(this Type type)
    {
        return type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Any(m => m.Name == "Add" && m.GetParameters().Length == 1);
    }

    /// <summary>
    /// True for an enumerable type (not a string) that items can be added to.
    /// </summary>
    public static bool IsCollection(this Type type)
    {
        return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type) && type.HasAddMethod();
    }

    /// <summary>
    /// The public Add method that takes an item of the given type, or else the first one-argument
    /// Add method.
    /// </summary>
    public static MethodInfo GetAddMethod(this Type type, Type itemType)
    {
        var addMethods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == "Add" && m.GetParameters().Length == 1).ToArray();
        return addMethods.FirstOrDefault(m => itemType != null && m.GetParameters()[0].ParameterType.IsAssignableFrom(itemType))
               ?? addMethods.FirstOrDefault();
    }
}
