/*
 * Converts recipe values between raw and scaled form, and between runtime values and a text
 * description of their type. Normalize turns a value into a double by multiplying by scalingFactor
 * and dividing by scalingDivisor, and Scale reverses this into a target type. Both recurse element
 * by element over arrays and keep rank and bounds through CreateLike. GetValueTypeString writes a
 * type as text such as "Int32[0..1,0..2]", and InitializeValue parses that shape back through the
 * regex, GetArrayBounds and CreateArray to build a default value or an empty array.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using RaldeRen.Runtime.MultidimensionalArrays;

namespace RaldeRen.Runtime.RecipeServer
{
    internal static class RecipeValueExtensions
    {
        /// <summary>
        /// Matches a dotted type name, optionally followed by bracketed, comma-separated "lo..hi"
        /// ranges; the balancing group "fields" captures the text between the brackets.
        /// </summary>
        private static Regex regex = new Regex(@"^(?<datatype>[\w\.]+)(?:(?<br>\[)(?:-?\d+\.\.-?\d+,?)+(?<fields-br>\]))?$", RegexOptions.Compiled);

        /// <summary>
        /// String, DateTime and bool are never scaled; an array is scalable when its element type
        /// is, and any other type counts as scalable.
        /// </summary>
        internal static bool IsScalable(this Type type)
        {
            if (type == typeof(string) || type == typeof(DateTime) || type == typeof(bool))
            {
                return false;
            }

            return !type.IsArray || type.GetElementType().IsScalable();
        }
        internal static object Normalize(this object value, double scalingFactor, double scalingDivisor)
        {
            var type = value.GetType();
            var array = value as Array;
            if (array != null)
            {
                type = type.GetElementType();
            }

            if (!type.IsScalable())
            {
                return value;
            }

            if (array != null)
            {
                // The result is a double array with the same rank and bounds as the source.
                var result = CreateLike(array, typeof(double));
                array.ForLoop(index => result.SetValue((double)array.GetValue(index).Normalize(scalingFactor, scalingDivisor), index));

                return result;
            }

            // Example: 5 with factor 2 and divisor 10 gives 5 * 2 / 10 = 1.0.
            return Convert.ToDouble(value) * scalingFactor / scalingDivisor;
        }

        internal static object Scale(this object value, Type type, double scalingFactor, double scalingDivisor)
        {
            var array = value as Array;
            if (array != null)
            {
                // For arrays the caller passes the array type, which is narrowed to its element
                // type here, so the result's elements keep that type.
                type = type.GetElementType();
            }

            if (!type.IsScalable())
            {
                return value;
            }

            if (array != null)
            {
                var result = CreateLike(array, type);
                array.ForLoop(index => result.SetValue(array.GetValue(index).Scale(type, scalingFactor, scalingDivisor), index));

                return result;
            }

            // This is the inverse of Normalize: 1.0 with factor 2 and divisor 10 gives 1.0 / 2 *
            // 10 = 5, converted to the target type with the invariant culture.
            return Convert.ChangeType(Convert.ToDouble(value) / scalingFactor * scalingDivisor, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A zero-based one-dimensional array gets a plain vector; any other shape copies each
        /// dimension's length and lower bound, so indices line up with the source.
        /// </summary>
        private static Array CreateLike(Array array, Type elementType)
        {
            if (array.Rank == 1 && array.GetLowerBound(0) == 0)
            {
                return Array.CreateInstance(elementType, array.Length);
            }

            var lengths = new int[array.Rank];
            var lowerBounds = new int[array.Rank];
            for (int d = 0; d < array.Rank; d++)
            {
                lengths[d] = array.GetLength(d);
                lowerBounds[d] = array.GetLowerBound(d);
            }

            return Array.CreateInstance(elementType, lengths, lowerBounds);
        }

        public static int[] GetInitializedIndexArray(this Array array)
        {
            var result = new int[array.Rank];
            for (int i = 0; i < array.Rank; i++)
            {
                result[i] = 0;
            }

            return result;
        }

        /// <summary>
        /// Produces the element type name followed by "lower..upper" for each dimension; for
        /// example, a zero-based double array of length 5 gives "Double[0..4]". Non-array values
        /// give just the type name.
        /// </summary>
        public static string GetValueTypeString(this object value)
        {
            var type = value.GetType();
            if (type.IsArray && type.HasElementType && value is Array varray)
            {
                var typeName = type.GetElementType().Name;

                if (varray.Rank > 1)
                {
                    string result = null;
                    for (int i = 0; i < varray.Rank; i++)
                    {
                        if (result is null)
                        {
                            result = $"{varray.GetLowerBound(i)}..{varray.GetUpperBound(i)}";
                        }
                        else
                        {
                            result += $",{varray.GetLowerBound(i)}..{varray.GetUpperBound(i)}";
                        }
                    }

                    return $"{typeName}[{result}]";
                }

                return $"{typeName}[{varray.GetLowerBound(0)}..{varray.GetUpperBound(0)}]";
            }

            return type.Name;
        }

        [CanBeNull]
        public static object InitializeValue(this string valueTypeString)
        {
            Type dataType = null;

            var match = regex.Match(valueTypeString);

            string[] arrayBoundaries = null;
            if (match.Success)
            {
                var g = match.Groups["datatype"];
                if (g != null && g.Success)
                {
                    // Names without a "System" prefix get one, so "Int32" is resolved by
                    // Type.GetType as System.Int32.
                    dataType = Type.GetType(g.Value.StartsWith("System") ? g.Value : $"System.{g.Value}");
                }

                g = match.Groups["fields"];
                if (g != null && g.Success)
                {
                    arrayBoundaries = g.Value.Split(',');
                }
            }

            // Without bracketed bounds, the result is the type's default: a zero-initialised value
            // for value types, or null for reference types.
            if (arrayBoundaries == null || arrayBoundaries.Length == 0)
            {
                return dataType.GetDefaultValue();
            }

            return arrayBoundaries.CreateArray(dataType);
        }

        public static object GetDefaultValue(this Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }

            return null;
        }

        [CanBeNull]
        internal static object CreateArray(this string[] arrayBoundaries, Type elementType)
        {
            var lengths = arrayBoundaries;
            int length;
            int lowerBound = 0;
            // Several ranges make a multi-dimensional array with the given lower bounds. A range
            // that fails to parse is left out, so the rank shrinks.
            if (lengths.Length > 1)
            {
                var rows = new System.Collections.Generic.List<int>();
                var rowBounds = new System.Collections.Generic.List<int>();
                foreach (var s in arrayBoundaries)
                {
                    if (s.GetArrayBounds(out length, out lowerBound))
                    {
                        rows.Add(length);
                        rowBounds.Add(lowerBound);
                    }
                }

                return Array.CreateInstance(elementType, rows.ToArray(), rowBounds.ToArray());
            }
            else if (lengths.Length == 1)
            {
                if (arrayBoundaries[0].GetArrayBounds(out length, out lowerBound))
                {
                    // A single range that does not start at zero, such as "1..3", gives a
                    // one-dimensional array of length 3 whose indices run from 1.
                    if (lowerBound != 0)
                    {
                        return Array.CreateInstance(elementType, lengths: new int[] { length }, lowerBounds: new int[] { lowerBound });
                    }
                    else
                    {
                        return Array.CreateInstance(elementType, length);
                    }
                }
            }

            // An empty boundary list, or a single range that fails to parse, yields null.
            return null;
        }

        /// <summary>
        /// Splits at the first "." and skips two characters, so "-2..3" parses -2 and 3, giving
        /// length 6 and lower bound -2. A leading "." or an unparsable side sets both outputs to
        /// zero and returns false.
        /// </summary>
        internal static bool GetArrayBounds(this string text, out int length, out int lowerBound)
        {
            int sBound = 0;
            int eBound = 0;

            var index = text.IndexOf('.');
            var startIndex = index + 2;
            var count = text.Length - startIndex;

            if (index > 0
              && count > 0
              && CFInteroperability.ParseHelper.Int32TryParse(text.Substring(0, index), out sBound)
              && CFInteroperability.ParseHelper.Int32TryParse(text.Substring(startIndex, count), out eBound))
            {
                length = eBound - sBound + 1;
                lowerBound = sBound;
                return true;
            }

            length = 0;
            lowerBound = 0;
            return false;
        }
    }
}
