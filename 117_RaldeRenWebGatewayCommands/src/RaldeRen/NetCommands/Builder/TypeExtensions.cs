/*
 * Flattens reflection lookups over several types into one sequence. StringBasedProxy uses this to
 * gather methods and properties across all of a service's interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RaldeRen.NetCommands.Builder
{
    static class TypeExtensions
    {
        internal static IEnumerable<MethodInfo> GetMethods(this IEnumerable<Type> types)
        {
            return types.SelectMany(t => t.GetMethods());
        }

        public static IEnumerable<PropertyInfo> GetProperties(this IEnumerable<Type> types)
        {
            return types.SelectMany(t => t.GetProperties());
        }
    }
}
