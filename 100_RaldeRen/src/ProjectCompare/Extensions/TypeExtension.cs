using System;
using System.Reflection;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.Extensions
{
    public static class TypeExtension
    {
        /// <summary>
        /// Results are cached per Type, so the same array instance is returned on later calls.
        /// </summary>
        private static readonly Cache<Type, PropertyInfo[]> PropertyInfoCache = new Cache<Type, PropertyInfo[]>(t => t.GetProperties());

        /// <summary>
        /// Same as <see cref="Type.GetProperties()"/> but cached
        /// </summary>
        /// <param name="type"></param>
        /// <param name="cache"><see langword="true"/> enables the cache, <see langword="false"/> forces the
        /// instance to call <see cref="Type.GetProperties"/> instead of returning a cached result/></param>
        /// <returns></returns>
        public static PropertyInfo[] GetPropertyInfos(this Type type, bool cache = true)
        {
            // Passing false bypasses the cached result for this call.
            return PropertyInfoCache.GetValue(type, cache);
        }
    }
}
