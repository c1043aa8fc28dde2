/*
 * Converts array indices between int arrays and comma-separated text such as "1,0,3", in both
 * directions.
 */
using System.Text;
using RaldeRen.CFInteroperability;

namespace RaldeRen.Runtime.MultidimensionalArrays
{
    public static class ArrayIndexExtensions
    {
        public static int[] IndicesFromString(this string arrayIndices)
        {
            if (string.IsNullOrEmpty(arrayIndices))
            {
                // Null or empty text yields null, not an empty array.
                return null;
            }
            string[] indexValues = arrayIndices.Split(',');
            int[] indicies = new int[indexValues.Length];
            for (int i = 0; i < indicies.Length; i++)
            {
                int result;
                if (ParseHelper.Int32TryParse(indexValues[i], out result))
                {
                    indicies[i] = result;
                }
                else
                {
                    // Entries that ParseHelper.Int32TryParse rejects become 0, so "2,x,5" gives
                    // [2,0,5] and nothing is thrown.
                    indicies[i] = 0;
                }
            }
            return indicies;
        }

        public static string IndexesToString(this int[] indexes)
        {
            if (indexes == null || indexes.Length == 0)
            {
                // Null and empty arrays both give an empty string, which IndicesFromString turns
                // back into null.
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            builder.AppendIndexes(indexes);
            return builder.ToString();
        }

        public static void AppendIndexes(this StringBuilder builder, int[] indexes)
        {
            if (indexes == null || indexes.Length == 0)
            {
                return;
            }
            // Writes every index except the last followed by a comma, then the last one alone, so
            // [3,4,5] appends "3,4,5" with no trailing comma.
            for (int i = 0; i < indexes.Length - 1; i++)
            {
                builder.Append(indexes[i]);
                builder.Append(',');
            }
            builder.Append(indexes[indexes.Length - 1]);
        }
    }
}
