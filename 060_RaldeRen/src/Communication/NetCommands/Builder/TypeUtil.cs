namespace RaldeRen.Communication.NetCommands.Builder;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using RaldeRen.Communication.NetCommands.Builder.Extensions;

/// <summary>
/// Finds what a service interface is made of: the interfaces it brings along and the types its
/// members carry, which the generated serializer must know.
/// </summary>
public static class TypeUtil
{
    /// <summary>
    /// The service interface and every interface it inherits, without the excluded ones, in a
    /// fixed order (the service first).
    /// </summary>
    public static IEnumerable<Type> GetAllInterfaces(Type serviceType, IEnumerable<Type> excludedInterfaces)
    {
        var excluded = new HashSet<Type>(excludedInterfaces ?? Enumerable.Empty<Type>());
        var result = new List<Type>();
        if (serviceType.IsInterface && !excluded.Contains(serviceType))
        {
            result.Add(serviceType);
        }
        foreach (var itf in serviceType.GetInterfaces())
        {
            if (!excluded.Contains(itf) && !result.Contains(itf))
            {
                result.Add(itf);
            }
        }
        return result;
    }

    /// <summary>
    /// The types that travel through the interfaces' properties, method parameters and results and
    /// event arguments: generic arguments, element types and the types of the public properties and
    /// fields of the service's own data types, each once, in the order they are met. Both ends
    /// build the same list from the same interface, so a type gets the same number on both.
    /// </summary>
    public static IEnumerable<Type> GetDependentTypesV2(IEnumerable<Type> interfaces)
    {
        var result = new List<Type>();
        var seen = new HashSet<Type>();

        foreach (var itf in interfaces)
        {
            foreach (var property in itf.GetProperties())
            {
                Collect(property.PropertyType, result, seen);
            }
            foreach (var method in itf.GetMethods().Where(m => !m.IsSpecialName))
            {
                foreach (var parameterType in method.GetParameterTypes())
                {
                    Collect(parameterType, result, seen);
                }
                Collect(method.ReturnType, result, seen);
            }
            foreach (var eventInfo in itf.GetEvents())
            {
                Collect(eventInfo.GetEventArgsType(), result, seen);
            }
        }

        return result;
    }

    private static void Collect(Type type, List<Type> result, HashSet<Type> seen)
    {
        if (type == null || type == typeof(void))
        {
            return;
        }
        if (type.IsByRef || type.IsPointer)
        {
            Collect(type.GetElementType(), result, seen);
            return;
        }
        if (type.IsGenericParameter || type.ContainsGenericParameters || !seen.Add(type))
        {
            return;
        }

        if (type.IsArray)
        {
            Collect(type.GetElementType(), result, seen);
            return;
        }

        if (type.IsGenericType)
        {
            var definition = type.GetGenericTypeDefinition();
            // Stream types stay in the list, since they decide that a service streams.
            if (definition == typeof(NetCommand.IReadOnlyStream<>) || definition == typeof(NetCommand.IDynamicReadOnlyStream<>))
            {
                result.Add(type);
            }
            foreach (var argument in type.GetGenericArguments())
            {
                Collect(argument, result, seen);
            }
            return;
        }

        if (typeof(Delegate).IsAssignableFrom(type) || type == typeof(object))
        {
            return;
        }

        result.Add(type);

        // The service's own data types are written member by member, so their members' types are
        // needed as well; framework types are not taken apart.
        if (!type.IsEnum && !type.IsPrimitive && !type.IsInterface && type != typeof(string) && type != typeof(CancellationToken)
            && !(type.Namespace ?? string.Empty).StartsWith("System", StringComparison.Ordinal))
        {
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                Collect(property.PropertyType, result, seen);
            }
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Collect(field.FieldType, result, seen);
            }
            // A member declared as a data class may carry one of its subclasses.
            if (type.IsClass && !type.IsSealed)
            {
                foreach (var derived in type.Assembly.GetExportedTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)))
                {
                    Collect(derived, result, seen);
                }
            }
        }
    }
}
