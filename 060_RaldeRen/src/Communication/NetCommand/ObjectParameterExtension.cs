/*
 * Array helpers for command parameters. They return a default value or null instead of throwing
 * when the index is at or past the end of the array.
 */
namespace RaldeRen.Communication.NetCommand
{
    public static class ObjectParameterExtension
    {
        public static T GetTypedValue<T>(this object[] array, int index)
        {
            if (array is not null && array.Length > index)
            {
                // This is a direct cast, so an element of another type throws InvalidCastException
                // and does not fall back to the default.
                return (T) array[index];
            }
            else
            {
                return default;
            }
        }

        /// <summary>
        /// Copies the elements from the index to the end. For example, length 5 and index 2 give 3
        /// elements. An index at or past the end gives null, not an empty array.
        /// </summary>
        public static object[] SubArray(this object[] array, int index)
        {
            if (array is not null && array.Length > index)
            {
                var result = new object[array.Length - index];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = array[i + index];
                }

                return result;
            }
            else
            {
                return null;
            }
        }
    }
}
