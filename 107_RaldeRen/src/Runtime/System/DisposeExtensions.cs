/*
 * Disposes a reference-type object only if it implements IDisposable; null and non-disposable
 * objects are left untouched.
 */
using System;

namespace RaldeRen.Runtime.System
{
    public static class DisposeExtensions
    {
        public static void TryDispose<T>(this T obj) where T: class
        {
            if (obj is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
