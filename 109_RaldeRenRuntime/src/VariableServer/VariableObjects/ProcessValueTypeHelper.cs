/*
 * Helpers for process values: mapping .NET type codes to OPC data types, checking whether an
 * address fits a variable's bit count and array bounds, creating default arrays, and a linear
 * scaling with decimal shift between process and normalized values. The two scaling methods derive
 * the same factor and offset from the unit's two points, so one reverses the other.
 */
using System;
using System.Globalization;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.MultidimensionalArrays;

namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    internal static class ProcessValueTypeHelper
    {
        /// <summary>
        /// Converts the TypeCode to the OPCDataTypes enum and marks it as array if requested
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isArray"></param>
        /// <returns></returns>
        public static OPCDataTypes ToOpcDataTypes(this TypeCode type, bool isArray)
        {
            var v = ToOpcDataTypes(type);
            // The array flag is OR-ed onto the element type, so the result carries both.
            if (isArray)
                v = OPCDataTypes.VT_ARRAY | v;
            return v;
        }

        public static OPCDataTypes ToOpcDataTypes(this TypeCode type)
        {
            // Int64 and UInt64 map to VT_INT and VT_UINT, Object maps to VT_STRUCT, and DBNull,
            // Char and Decimal reach the default branch and throw NotSupportedException.
            switch (type)
            {
                case TypeCode.Empty:
                    return OPCDataTypes.VT_EMPTY;
                case TypeCode.Int16:
                    return OPCDataTypes.VT_I2;
                case TypeCode.Int32:
                    return OPCDataTypes.VT_I4;
                case TypeCode.Int64:
                    return OPCDataTypes.VT_INT;
                case TypeCode.Single:
                    return OPCDataTypes.VT_R4;
                case TypeCode.Double:
                    return OPCDataTypes.VT_R8;
                case TypeCode.DateTime:
                    return OPCDataTypes.VT_DATE;
                case TypeCode.String:
                    return OPCDataTypes.VT_BSTR;
                case TypeCode.Boolean:
                    return OPCDataTypes.VT_BOOL;
                case TypeCode.SByte:
                    return OPCDataTypes.VT_I1;
                case TypeCode.Byte:
                    return OPCDataTypes.VT_UI1;
                case TypeCode.UInt16:
                    return OPCDataTypes.VT_UI2;
                case TypeCode.UInt32:
                    return OPCDataTypes.VT_UI4;
                case TypeCode.UInt64:
                    return OPCDataTypes.VT_UINT;
                case TypeCode.Object:
                    return OPCDataTypes.VT_STRUCT;
                default:
                    throw new NotSupportedException($"type '{type}' not supported");
            }
        }

        public static bool IsVariableAssignable(this VariableAddressInfo variableAddressInfo, IVariableObject variableObject)
        {
            if (variableObject.DataType.TryGetNumberOfBits(out int bitNr))
            {
                // Only a bit number larger than the type's bit count is rejected; types with no
                // bit count skip this check.
                if(variableAddressInfo.BitNo > bitNr)
                {
                    return false;
                }
            }
            if (variableObject.ValueInstance.IsArray)
            {
                var dims = variableObject.ValueInstance.ArrayDimensions;
                // A null index gives a null length, which never equals the dimension count, so the
                // address is rejected.
                if (variableAddressInfo.ArrayIndex?.Length != dims.Count)
                {
                    return false;
                }
                for (int i = 0; i < dims.Count; i++)
                {
                    // Each index must lie in offset to offset+length-1; with length 5 and offset
                    // 1, indexes 1 to 5 pass while 0 and 6 fail.
                    if (dims[i].Length + dims[i].Offset <= variableAddressInfo.ArrayIndex[i] ||
                        dims[i].Offset > variableAddressInfo.ArrayIndex[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// is a extension method that initializes a multidimensional array object with the given dimensions
        /// </summary>
        /// <param name="variableDataType"></param>
        /// <param name="arraySize"></param>
        /// <returns></returns>
        internal static IMultidimensionalArray GetDefaultArrayObject(this TypeCode variableDataType, ArrayDimension[] arraySize)
        {
            // Without dimensions no array is created and null is returned.
            if (arraySize != null)
            {
                var dimensions = arraySize.GetLengthAndOffsets();
                return variableDataType.GetDefaultArrayObject(dimensions.Lengths, dimensions.Offsets);
            }
            return null;
        }

        #region Normalization

        /// <summary>
        /// calculates the normalization of the value based on the ValueIn and DecimalPoint
        /// </summary>
        /// <param name="normalizedValue">the normalized value</param>
        /// <returns>the value in the process format</returns>
        public static object CalculateValue(this Unit unit, TypeCode cacheType, object normalizedValue)
        {
            // The line through (X1,Y1) and (X2,Y2) gives y = valueFactor*x + valueOffset; with X 0
            // to 10 and Y 0 to 100, factor 10 and offset 0, so 5 becomes 50. Equal X values fall
            // back to factor 1.
            var factor = unit.X2 - unit.X1;
            var valueFactor = (factor == 0) ? 1 : (unit.Y2 - unit.Y1) / factor;
            double valueOffset = (unit.Y1 - valueFactor * unit.X1);
            var decimalPoint = unit.DecimalPoint;

            try
            {
                if (normalizedValue == null)
                {
                    // A null input is scaled as zero, yielding just the offset.
                    normalizedValue = 0.0f;
                }

                var type = Type.GetTypeCode(normalizedValue.GetType());
                double value = Convert.ToDouble(normalizedValue);
                value = value * valueFactor + valueOffset;

                // The decimal shift follows scaling and applies only when the input's own type is
                // numeric; with decimal point 1, 50 becomes 5.
                if (decimalPoint != 0 && type.IsNumeric())
                {
                    value *= Math.Pow(10, -decimalPoint);
                }

                return cacheType.ChangeToDataType(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Any failure while converting or changing type yields null instead of an
                // exception.
                return null;
            }
        }

        /// <summary>
        /// reverse calculation of the normalization of the value
        /// </summary>
        /// <returns>the normalized value</returns>
        public static object ReverseCalculateValue(this Unit unit, TypeCode processType, object calculatedValue)
        {
            var factor = unit.X2 - unit.X1;
            var valueFactor = (factor == 0) ? 1 : (unit.Y2 - unit.Y1) / factor;
            double valueOffset = (unit.Y1 - valueFactor * unit.X1);
            var decimalPoint = unit.DecimalPoint;

            try
            {
                if (calculatedValue == null)
                {
                    calculatedValue = (double)0.0;
                }
                // Here the shift comes first and is tested against the target process type; with
                // decimal point 1, 5 becomes 50.
                if (decimalPoint != 0 &&
                    processType.IsNumeric())
                {
                    calculatedValue = Convert.ToDouble(calculatedValue) * Math.Pow(10, decimalPoint);
                }

                double value = Convert.ToDouble(calculatedValue);
                // Inverts the linear map, so 50 with factor 10 and offset 0 returns to 5.
                value = (value - valueOffset) / valueFactor;

                return processType.ChangeToDataType(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Normalization
    }
}
