using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The collection writes of the systems: each object is written through the system's single
    /// write, in order; true when the project took every one of them.
    /// </summary>
    internal static class WriteEach
    {
        public static bool All<T>(IEnumerable<T> items, Func<T, bool> write)
        {
            bool taken = true;
            foreach (T item in items.ToList())
            {
                taken = write(item) && taken;
            }
            return taken;
        }

        public static bool All<TName, T>(IEnumerable<TName> names, IEnumerable<T> items, Func<TName, T, bool> write)
        {
            return All(names.Zip(items, Tuple.Create), pair => write(pair.Item1, pair.Item2));
        }
    }
}
