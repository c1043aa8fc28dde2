using System;
using System.Collections;
using System.Reflection;

namespace RaldeRen.ProjectFileModel.Internals
{
    /// <summary>
    /// Finds and sets the name of model objects: the public read/write "Name" property where the
    /// type has one, else what IHierarchicalItem.GetName gives.
    /// </summary>
    public static class ObjectNameExtensions
    {
        public static PropertyInfo GetNameProperty(this Type type)
        {
            var property = type.GetProperty("Name", BindingFlags.Public | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null);
            return property != null && property.CanRead && property.CanWrite ? property : null;
        }

        public static void SetName(this object obj, string name)
        {
            obj?.GetType().GetNameProperty()?.SetValue(obj, name, null);
        }

        public static string GetName(this object obj)
        {
            if (obj is IHierarchicalItem item)
            {
                return item.GetName();
            }
            return obj?.GetType().GetNameProperty()?.GetValue(obj, null) as string;
        }

        /// <summary>
        /// The first item of the list with this name, or null.
        /// </summary>
        public static object Find(this IList list, string name)
        {
            foreach (var item in list)
            {
                if (item != null && item.GetName() == name)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
