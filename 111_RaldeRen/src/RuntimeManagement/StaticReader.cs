/*
 * Reads the value of a static property from an assembly file without keeping the assembly loaded.
 * The assembly goes into its own collectible AssemblyLoadContext, and the property is found by
 * name among public and non-public statics. Its value is reduced to a primitive, string or
 * decimal, or else to its ToString text, before the context is unloaded.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace RaldeRen.RuntimeManagement
{
    public static class StaticReader
    {
        public static object? ReadStaticProperty(string dllPath, string typeFullName, string propertyName)
        {
            try
            {
                var context = new AssemblyLoadContext(null, isCollectible: true);
                var assembly = context.LoadFromAssemblyPath(Path.GetFullPath(dllPath));
                try
                {
                    // With throwOnError true, an unknown type name throws, and the outer catch
                    // turns that into a null result, as it does for a missing property or a
                    // throwing getter.
                    var type = assembly.GetType(typeFullName, true)!;

                    var prop = type.GetProperty(
                        propertyName,
                        BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic
                    );

                    if (prop == null)
                        throw new MissingMemberException($"Property {propertyName} nicht gefunden.");

                    return CloneIfNeeded(prop.GetValue(null));
                }
                finally
                {
                    assembly = null!;
                    context.Unload();

                    // mehrfach aufräumen erhöht Chance auf Entladen
                    for (int i = 0; i < 3; i++)
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                }
            }
            catch {}
            return null;
        }

        private static object? CloneIfNeeded(object? value)
        {
            if (value == null) return null;
            var type = value.GetType();
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
                return value;
            return value.ToString();
        }
    }
}
