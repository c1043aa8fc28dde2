using System;
using RaldeRen.Runtime.System.Helper;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.System.DataAccess
{
    internal static class DecPointCalculations
    {
        /// <summary>
        /// Shifts a numeric value by the process decimal point: read from the kernel divides by
        /// 10^decPoint, send to the kernel multiplies by it and converts back to the variable's
        /// data type. Non-numeric values and a decimal point of 0 are returned unchanged.
        /// </summary>
        internal static object CalculateDecPointValue(this object value, int decPoint, CalculatedDirection direction, TypeCode dataType)
        {
            if (value == null || decPoint == 0 || value is string || value is bool || value is DateTime)
                return value;

            if (value is Array array)
            {
                var result = new object[array.Length];
                for (var i = 0; i < array.Length; i++)
                    result[i] = array.GetValue(i).CalculateDecPointValue(decPoint, direction, dataType);
                return result;
            }

            double number;
            try
            {
                number = Convert.ToDouble(value);
            }
            catch (Exception)
            {
                return value;
            }

            var factor = Math.Pow(10, decPoint);
            if (direction == CalculatedDirection.ReadFromKernel)
                return number / factor;

            number *= factor;
            return dataType == TypeCode.Empty || dataType == TypeCode.Object
                ? number
                : DataTypesConvert.ChangeType(number, dataType.ToClrType());
        }
    }
}
