using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.SqlFileStorage.Extensions
{
    internal static class IListExtensions
    {
        /// <summary>
        /// Adds an item to a list, if a single equal item does not exist yet.
        /// </summary>
        /// <typeparam name="T">Common instance type.</typeparam>
        /// <param name="list"><see cref="IList{T}"/> you wanna add an item to.</param>
        /// <param name="item">Item you wanna check if a single equal item already exists.</param>
        /// <returns>Single existing item otherwise the newly created item.</returns>
        public static T AddOnce<T>(this IList<T> list, T item)
        {
            // A default item, such as null, is never added, and default is returned for it.
            if (!EqualityComparer<T>.Default.Equals(item, default))
            {
                // SingleOrDefault throws when the list already holds more than one equal item.
                // Callers keep the list free of duplicates by adding only through this method.
                T existingItemToReturn = list.SingleOrDefault(itm => itm.Equals(item));
                // The item is non-default, so a default result means no equal item was found.
                if (!EqualityComparer<T>.Default.Equals(existingItemToReturn, default))
                {
                    return existingItemToReturn;
                }
                list.Add(item);
                return item;
            }
            return default;
        }
    }
}
