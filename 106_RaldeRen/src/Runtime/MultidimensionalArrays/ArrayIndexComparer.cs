/*
 * Compares int index arrays by content, so arrays holding the same indices in the same order are
 * equal and can serve as dictionary or set keys.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.MultidimensionalArrays
{
    public class ArrayIndexComparer : IEqualityComparer<int[]>
    {
        public static ArrayIndexComparer Default = new ArrayIndexComparer();

        public bool Equals(int[] x, int[] y)
        {
            if (x == y)
            {
                return true;
            }
            if (x == null || y == null || x.Length != y.Length)
            {
                return false;
            }
            return !x.Where((int t, int i) => t != y[i]).Any();
        }

        public int GetHashCode(int[] obj)
        {
            // Sums the elements, so [1,2] and [2,1] share a hash code but are not equal.
            return obj.Sum((int i) => i.GetHashCode());
        }
    }
}
