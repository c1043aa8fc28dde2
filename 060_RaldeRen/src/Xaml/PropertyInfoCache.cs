/*
 * Builds, for each registered type, a lookup from "FullName.xmlName" to the PropertyInfo that
 * deserialization uses for that XML name. AddType must run for a type before TryGetValue can find
 * its entries. A property whose migration attribute applies to the source file version is entered
 * under its migrated name as a TransformationPropertyInfo. The real property also stays reachable
 * under its own name.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace RaldeRen.Xaml
{
    public class PropertyInfoCache
    {
        public PropertyInfoCache() : this(null)
        {
        }

        private readonly Version sourceFileVersion;
        private ConcurrentDictionary<string, PropertyInfo> infos = new();
        private ConcurrentDictionary<Type, Type> registeredTypes = new();

        public PropertyInfoCache(Version sourceFileVersion)
        {
            this.sourceFileVersion = sourceFileVersion;
        }

        public bool TryGetValue(Type objectType, string xmlName, out PropertyInfo result)
        {
            return infos.TryGetValue(objectType.FullName + '.' + xmlName, out result);
        }

        public void AddType(Type objectType)
        {
            // TryAdd fails for a type that is already present, so each type's properties are
            // scanned only once per cache.
            if (!registeredTypes.TryAdd(objectType, objectType)) // already registered
                return;

            foreach (var pi in objectType.GetProperties())
            {
                if (!pi.CanRead)
                    continue;

                var migrationAttribute = pi.GetCustomAttributes(typeof(MigratePropertyFromAttribute)).SingleOrDefault() as MigratePropertyFromAttribute;
                if (migrationAttribute != null)
                {
                    // With no source version, every migration applies. With source 1.0 and
                    // MaxVersion "2.0" the migration applies, but with source 3.0 it does not, and
                    // the property falls through to a plain entry.
                    if (sourceFileVersion is null || sourceFileVersion <= migrationAttribute.MaxSupportedFileVersion)
                    {
                        var propertyInfo = new TransformationPropertyInfo(migrationAttribute, pi);
                        // TryAdd keeps the first entry for a key, so a later property with the
                        // same name never replaces an earlier one.
                        infos.TryAdd(objectType.FullName + '.' + propertyInfo.Name, propertyInfo);
                        if (pi.Name != propertyInfo.Name)
                        {
                            infos.TryAdd(objectType.FullName + '.' + pi.Name, pi);
                        }

                        continue;
                    }
                }

                infos.TryAdd(objectType.FullName + '.' + pi.Name, pi);
            }
        }
    }
}
