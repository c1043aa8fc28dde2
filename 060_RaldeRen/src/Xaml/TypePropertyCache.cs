/*
 * Caches, for each type, the array of public instance properties the serializer writes: readable,
 * not indexed, and either writable or of a collection type. With a target file version, properties
 * that carry a migration attribute are wrapped in CompatibilityPropertyInfo so they can be written
 * in the older shape. An optional OrderedStringComparer sorts the result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RaldeRen.Xaml;

public class TypePropertyCache
{
    private readonly Version targetFileVersion;
    private ConcurrentDictionary<Type, PropertyInfo[]> registeredTypes = new();

    public TypePropertyCache(Version fileVersion = null)
    {
        this.targetFileVersion = fileVersion;
    }

    private IEnumerable<PropertyInfo> GetPropertyInfos(Type type)
    {
        var pis = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(pi => pi.CanRead && pi.GetIndexParameters().Length == 0 && (pi.CanWrite || pi.PropertyType.IsCollection()));

        if (targetFileVersion is null)
            return pis;

        // Select is lazy, but GetProperties turns the result into an array, so each wrapper is
        // created once per cached type.
        return pis.Select(propi =>
            {
                var migrationAttribute = propi.GetCustomAttributes(typeof(MigratePropertyFromAttribute)).SingleOrDefault() as MigratePropertyFromAttribute;
                if (migrationAttribute is null)
                    return propi;

                return new CompatibilityPropertyInfo(migrationAttribute, propi, targetFileVersion);
            });
    }

    private IEnumerable<PropertyInfo> GetSortedPropertyInfos(Type type, XamlSerializer.OrderedStringComparer propertyNamesComparer)
    {
        var propertyInfos = GetPropertyInfos(type);
        if (propertyNamesComparer is null)
            return propertyInfos;

        var propertyComparer = propertyNamesComparer.Copy<XamlSerializer.OrderedStringComparer>(); // create a local copy for multithreading reasons
        // Orders properties by the comparer's ID for each name, and the comparer itself breaks any
        // ordering between those IDs.
        return propertyInfos.OrderBy(prop => propertyComparer.GetID(prop.Name), propertyComparer);
    }

    public PropertyInfo[] GetProperties(Type objectType, XamlSerializer.OrderedStringComparer propertyNamesComparer)
    {
        // The first comparer used for a type decides the cached order, so a different comparer
        // passed later for that type is ignored. Under concurrency, the factory may run more than
        // once, but only one array is kept.
        return registeredTypes.GetOrAdd(objectType, type => GetSortedPropertyInfos(type, propertyNamesComparer).ToArray());
    }

}
