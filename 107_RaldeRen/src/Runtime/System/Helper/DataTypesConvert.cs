using System;
using System.Globalization;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.System.Helper
{
    public static class DataTypesConvert
    {
        /// <summary>
        /// Converts a value to the given type with the runtime's conversion rules; a value that
        /// can't be converted is returned as it is.
        /// </summary>
        public static object ChangeType(object value, Type type)
        {
            if (value == null || type == null)
                return value;

            return type.TryChangeType(value, out var converted, CultureInfo.InvariantCulture) ? converted : value;
        }
    }
}
