/*
 * Builds the caption for a project from three bound values: display name, read-only flag and
 * changed flag. Malformed input yields an empty string instead of throwing, so the caption stays
 * blank until the binding supplies all three values correctly. One direction only.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Components;

[ValueConversion(typeof(ProjectInfo), typeof(string))]
class ProjectInfoToStringConverter : IMultiValueConverter
{

    /// <summary>
    /// The expected order is name, read-only, changed; a wrong count or a value of the wrong type,
    /// such as UnsetValue during binding setup, returns an empty string.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values == null)
            return string.Empty;
        if (values.Length != 3)
            return string.Empty;
        if (!(values[0] is string)) 
            return string.Empty;
        var displayName = (string)values[0];
        if (!(values[1] is bool)) 
            return string.Empty;
        var isReadOnly = (bool)values[1];
        if (!(values[2] is bool)) 
            return string.Empty;
        var isChanged = (bool)values[2];
        return Convert(displayName, isReadOnly, isChanged);
    }

    /// <summary>
    /// The changed marker comes before the read-only note. For example, "Demo" with both flags true
    /// becomes "Demo* (" + localized ReadOnly text + ")".
    /// </summary>
    private static string Convert(string displayName, bool isReadOnly, bool isChanged)
    {
        var sb = new StringBuilder();
        sb.Append(displayName);
        if (isChanged)
            sb.Append('*');
        if (isReadOnly)
            sb.Append(" (" + TextRes.GetText("ReadOnly") + ")");
        return sb.ToString();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

}
