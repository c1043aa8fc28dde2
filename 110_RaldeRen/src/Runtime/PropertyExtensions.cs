/*
 * Reads the public writable instance properties of objects as name/value pairs and merges several
 * objects into one dictionary keyed by property name. A name-only comparer removes duplicate names
 * before the dictionary is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RaldeRen.Runtime
{
    public static class PropertyExtensions
    {
        private static readonly PropertyNameEqualityComparer PropertyNameComparer = new PropertyNameEqualityComparer();

        public static IEnumerable<(string name, object value)> GetProperties(object obj) =>
            from prop in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            where prop.CanWrite
            select (prop.Name, prop.GetValue(obj));

        /// <summary>
        /// Distinct keeps the first pair seen for each name, so an earlier object's value wins over
        /// a later one with the same property name.
        /// </summary>
        public static IDictionary<string, object> ToDictionary(params object[] objs) =>
            objs.SelectMany(GetProperties).Distinct(PropertyNameComparer).ToDictionary(i => i.name, i => i.value);

        public static string ToPrefix(this string text) => text + ".";

        /// <summary>
        /// Pairs are equal when their names match, whatever their values.
        /// </summary>
        private class PropertyNameEqualityComparer : IEqualityComparer<(string name, object value)>
        {
            public bool Equals((string name, object value) x, (string name, object value) y) =>
                x.name == y.name;

            public int GetHashCode((string name, object value) obj) => obj.name.GetHashCode();
        }
    }
}
