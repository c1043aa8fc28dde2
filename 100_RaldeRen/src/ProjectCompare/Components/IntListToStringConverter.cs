/*
 * Displays a list of integers as one comma-separated string in bindings, one direction only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace RaldeRen.ProjectCompare.Components;

class IntListToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null value, or anything that is not a List<int>, becomes an empty list and therefore
        // an empty string.
        return Convert((value as List<int>) ?? new List<int>());
    }

    /// <summary>
    /// For example, [1, 2, 3] gives "1, 2, 3".
    /// </summary>
    public static string Convert(List<int> list)
    {
        return string.Join(", ", list);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

}
