/*
 * Binds an enum value to a bool so that a group of radio buttons can share one enum property, with
 * each button's ConverterParameter naming its value.
 */
using System;
using System.Windows.Data;

namespace RaldeRen.ProjectCompare.Components
{
    public class EnumToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Yields true when the bound value equals the parameter, and null when the value is null.
        /// </summary>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
            => value?.Equals(parameter);

        /// <summary>
        /// Only a true check writes the parameter back; false or null returns Binding.DoNothing, so
        /// unchecking one button never overwrites the source.
        /// </summary>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
            => (value ?? false).Equals(true)
                ? parameter
                : Binding.DoNothing;
    }
}
