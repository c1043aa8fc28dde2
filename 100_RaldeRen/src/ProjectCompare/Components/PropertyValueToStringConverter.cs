/*
 * Formats an arbitrary property value as display text for bindings, one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RaldeRen.Localization;

namespace RaldeRen.ProjectCompare.Components;

[ValueConversion(typeof(object), typeof(string))]
class PropertyValueToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Convert(value, culture);
    }

    /// <summary>
    /// The order of checks matters: enums implement IFormattable, so the Enum test must come first
    /// to get localized names. Strings are quoted so that an empty string can be told apart from
    /// null, which yields nothing; formattable values use the binding's culture.
    /// </summary>
    public static string Convert(object value, CultureInfo culture)
    {
        if (value == null)
            return "";
        if (value is Enum)
            return ((Enum)value).Localize();
        if (value is string)
            return "\"" + (string)value + "\"";
        if (value is IFormattable)
            return ((IFormattable)value).ToString(null, culture);
        return value.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

}
