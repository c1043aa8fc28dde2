using System.Reflection;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.Extensions
{
    /// <summary>
    /// Makes the setter a compare property writes its pasted value with.
    /// </summary>
    public static class PropertyInfoExtension
    {
        public static System.Action<CompareBase, object, Side, object> PropertySetterCreator(this PropertyInfo property)
        {
            return (compare, obj, side, value) => property.SetValue(obj, value);
        }
    }
}
