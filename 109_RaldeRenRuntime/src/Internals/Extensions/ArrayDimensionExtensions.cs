/*
 * Splits a sequence of array dimensions into two parallel arrays, lengths and offsets, whose
 * entries at the same index come from the same dimension.
 */
using System.Collections.Generic;
using System.Linq;

using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.Internals.Extensions
{
    public static class ArrayDimensionExtensions
    {
        public static (int[] Lengths, int[] Offsets) GetLengthAndOffsets(this IEnumerable<ArrayDimension> arrayDimensions)
        {
            // An array input is used as it is; any other sequence is enumerated once into a new
            // array.
            var items = arrayDimensions as ArrayDimension[] ?? arrayDimensions.ToArray();
            var lengths = new int[items.Length];
            var offsets = new int[items.Length];

            for (var index = 0; index < items.Length; index++)
            {
                var arrayDimension = items[index];
                lengths[index] = arrayDimension.Length;
                offsets[index] = arrayDimension.Offset;
            }

            return (lengths, offsets);
        }
    }
}
