/*
 * Tests whether a collection holds no elements by checking its Count.
 */
using System.Collections.Generic;

namespace RaldeRen.ProjectCompare.Extensions
{
    static class ICollectionExtension
    {
        public static bool IsEmpty<T>(this ICollection<T> collection)
        {
            return collection.Count < 1;
        }

    }
}
