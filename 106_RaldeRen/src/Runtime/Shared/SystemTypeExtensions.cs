/*
 * Null-aware helpers that apply a function only when the input is present: a null nullable struct
 * gives null, and a null object gives default(TRes), such as 0 for int.
 */
using System;

namespace RaldeRen.Runtime.Shared
{
    public static class SystemTypeExtensions
    {
        public static Tb? GetValueOrNull<Ta, Tb>(this Ta? value, Func<Ta, Tb> convertValue) where Ta : struct where Tb : struct
        {
            if (value.HasValue)
            {
                return convertValue(value.Value);
            }
            return null;
        }

        public static TRes GetValueOrDefault<TClass, TRes>(this TClass value, Func<TClass, TRes> getParameter) where TClass : class
        {
            if (value != null)
            {
                return getParameter(value);
            }
            return default(TRes);
        }
    }
}
