/*
 * Reflection helpers for inspecting methods. They detect compiler-generated property and event
 * accessors, list parameter types, test for a non-void return, and look up a public method by its
 * exact signature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RaldeRen.Communication.NetCommands.Builder.Extensions
{
    internal static class MethodInfoExtensions
    {
        private static readonly string[] AccessorPrefixes = new[] { "get_", "set_", "add_", "remove_" };

        public static bool IsPropertyOrEventAccessors(this MethodInfo methodInfo)
        {
            // A method needs both the special-name flag and one of the accessor prefixes, so an
            // ordinary method merely named get_X is not matched.
            return methodInfo.IsSpecialName && AccessorPrefixes.Any(methodInfo.Name.StartsWith);
        }

        public static IEnumerable<Type> GetParameterTypes(this MethodInfo methodInfo)
        {
            return methodInfo.GetParameters().Select(pi => pi.ParameterType);
        }

        public static bool HasReturnValue(this MethodInfo methodInfo)
        {
            return methodInfo.ReturnType != typeof(void);
        }

        public static MethodInfo GetMethod(this Type type, string name, Type[] types, bool isGenericMethod)
        {
            if (type is null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Parameter types must match exactly and in order. The first match wins, and null is
            // returned when none is found.
            return type.GetMethods().FirstOrDefault(mi => mi.Name == name && types.SequenceEqual(mi.GetParameterTypes()) && mi.IsGenericMethod == isGenericMethod);
        }
    }
}
