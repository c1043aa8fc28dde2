using System;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Extension methods to let objects dispose themselves, or not.
    /// </summary>
    public static class DisposeExtensions
    {
        /// <summary>
        /// Dispose the <paramref name="obj"/> only if it is implementing the <see cref="IDisposable"/> interface; otherwise don't.
        /// </summary>
        /// <typeparam name="T">The type of the <paramref name="obj"/>.</typeparam>
        /// <param name="obj">The object to dispose.</param>
        public static void TryDispose<T>(this T obj) where T : class
        {
            // A null object does not match the pattern, so it is skipped without error.
            if (obj is IDisposable dispobj)
            {
                dispobj.Dispose();
            }
        }
        
    }
}
