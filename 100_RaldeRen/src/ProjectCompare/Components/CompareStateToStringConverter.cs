/*
 * Turns a CompareState into display text for bindings, reading the localized text from TextRes.
 * Conversion runs in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.Components;

[ValueConversion(typeof(CompareState), typeof(string))]
class CompareStateToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Convert((CompareState)value);
    }

    /// <summary>
    /// None yields an empty cell. Each other named state builds a resource key from its enum name;
    /// for example, Different becomes "Enum.CompareState.Different".
    /// </summary>
    private static string Convert(CompareState state)
    {
        switch (state)
        {
            case CompareState.None:
                return String.Empty;
            case CompareState.Identical:
            case CompareState.Different:
            case CompareState.LeftOnly:
            case CompareState.RightOnly:
            case CompareState.Deleted:
                return TextRes.GetText(string.Format("Enum.CompareState.{0}", state));
        }
        // Only values outside the named states reach this line.
        return "unknown";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

}
