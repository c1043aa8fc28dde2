namespace FAST.UI.DataProcessing
{
    using FAST.UI.DataProcessing.Contracts;

    /// <summary>
    /// Class ArrayHandling.
    /// Implements the <see cref="FAST.UI.DataProcessing.Contracts.IArrayHandling" />
    /// </summary>
    /// <seealso cref="FAST.UI.DataProcessing.Contracts.IArrayHandling" />
    public class ArrayHandling : IArrayHandling
    {
        /// <summary>
        /// Equalities the specified a1.
        /// </summary>
        /// <param name="a1">The a1.</param>
        /// <param name="b1">The b1.</param>
        /// <returns><c>true</c> if the specified arrays are equal; otherwise, <c>false</c>.</returns>
        public bool Equality(byte[] a1, byte[] b1)
        {
            // Arrays of different length are never equal; a null argument throws here rather than
            // returning false.
            if (a1.Length == b1.Length)
            {
                var i = 0;
                // The length check above keeps b1[i] in range; the loop stops at the first
                // differing byte or at the end.
                while (i < a1.Length && a1[i] == b1[i])
                {
                    i += 1;
                }

                // i reaches the length only when every byte matched, so two empty arrays compare
                // equal.
                if (i == a1.Length)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
