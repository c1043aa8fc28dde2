/*
 * Appends an index tuple as a bracketed comma list, so {2,5} becomes "[2,5]"; at least one index
 * is expected.
 */
using System.Text;

namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    public static class StringBuilderExtenions
    {
        public static void Append(this StringBuilder stringBuilder, int[] indexes)
        {
            stringBuilder.Append("[");
            var last = indexes.Length - 1;
            for (int i = 0; i < last; i++)
            {
                stringBuilder.Append(indexes[i]);
                stringBuilder.Append(",");
            }
            stringBuilder.Append(indexes[last]);
            stringBuilder.Append("]");
        }
    }
}
