using System;

namespace RaldeRen.Runtime.Internals
{
    /// <summary>
    /// The runtime calls VariableTypeInfoExtensions' value conversion and comparison on the value
    /// itself (value.TryChangeType&lt;T&gt;(...), value.ValuesAreEqual(other)); these hand on to them.
    /// </summary>
    public static class ObjectValueExtensions
    {
        public static bool TryChangeType<T>(this object value, out T convertedValue, IFormatProvider formatProvider = null)
            => VariableTypeInfoExtensions.TryChangeType(value, out convertedValue, formatProvider);

        public static bool ValuesAreEqual(this object obj1, object obj2)
            => VariableTypeInfoExtensions.ValuesAreEqual(obj1, obj2);
    }
}
