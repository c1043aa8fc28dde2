/*
 * Index helpers for a System.Array of any rank and lower bounds: checking one index, visiting
 * every index, and comparing shapes.
 */
using System;

namespace RaldeRen.Runtime.MultidimensionalArrays
{
    public static class MultidimensionalArrayExtensions
    {
        public static bool IsValidIndex(this Array array, int[] arrayIndex)
        {
            // A null array makes array?.Rank null, so the comparison is true and the result is
            // false; the index needs exactly one entry per dimension.
            if (arrayIndex.Length != array?.Rank)
            {
                return false;
            }
            for (int i = 0; i < array.Rank; i++)
            {
                // Bounds are inclusive: for dimensions 1..2 by 0..2, [2,0] is valid and [0,0] is
                // not.
                if (array.GetUpperBound(i) < arrayIndex[i] || array.GetLowerBound(i) > arrayIndex[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static void ForLoop(this Array array, Action<int[]> indexAction)
        {
            if (array != null)
            {
                ForEachIndex(array, indexAction);
            }
        }

        /// <summary>
        /// Recurses one level per dimension, filling indicies[dimension] and calling indexAction at
        /// the last dimension. A zero-based 2 by 2 array yields [0,0], [0,1], [1,0], [1,1], and a
        /// dimension of length 0 yields no calls.
        /// </summary>
        private static void ForEachIndex(Array array, Action<int[]> indexAction, int[] indicies = null, int dimension = 0)
        {
            if (indicies == null)
            {
                indicies = new int[array.Rank];
            }
            for (int i = array.GetLowerBound(dimension); i <= array.GetUpperBound(dimension); i++)
            {
                indicies[dimension] = i;
                if (dimension < array.Rank - 1)
                {
                    ForEachIndex(array, indexAction, indicies, dimension + 1);
                }
                else
                {
                    indexAction(indicies);
                }
            }
        }

        /// <summary>
        /// Compares rank and the bounds of each dimension, not element type or contents; null on
        /// either side gives false.
        /// </summary>
        public static bool SizeEquals(this Array array1, Array array2)
        {
            if (array1 == null || array2 == null)
            {
                return false;
            }
            if (array1.Rank != array2.Rank)
            {
                return false;
            }
            for (int i = 0; i < array1.Rank; i++)
            {
                if (array1.GetUpperBound(i) != array2.GetUpperBound(i) || array1.GetLowerBound(i) != array2.GetLowerBound(i))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
