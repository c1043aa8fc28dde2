/*
 * Disposes any value that implements IDisposable and does nothing for every other value.
 */
using System;

namespace RaldeRen.RuntimeManagement
{
    internal static class DisposeExtensions
    {
        public static void TryDispose<T>(this T obj)
        {
            if (obj is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
