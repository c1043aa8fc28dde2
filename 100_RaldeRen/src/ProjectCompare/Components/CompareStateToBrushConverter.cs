/*
 * Maps a CompareState to a Brush for WPF bindings. The brushes are looked up in the application
 * resources, and UiOptions replaces those resources, so a recolor takes effect on the next
 * conversion. Conversion runs in one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.Components;

[ValueConversion(typeof(CompareState), typeof(Brush))]
class CompareStateToBrushConverter : IValueConverter
{
    /// <summary>
    /// value is unboxed directly, so a null value or a non-CompareState value throws instead of
    /// falling back.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Convert((CompareState)value);
    }

    /// <summary>
    /// Resources are read on every call rather than cached, so a brush replaced through
    /// UiOptions.Read or Adopt is returned on the next call.
    /// </summary>
    public static Brush Convert(CompareState state)
    {
        switch (state)
        {
            case CompareState.None:
                return (Brush)Application.Current.Resources["CompareStateNoneBrush"];
            case CompareState.Identical:
                return (Brush)Application.Current.Resources["CompareStateIdenticalBrush"];
            case CompareState.Different:
                return (Brush)Application.Current.Resources["CompareStateDifferentBrush"];
            case CompareState.LeftOnly:
                return (Brush)Application.Current.Resources["CompareStateLeftOnlyBrush"];
            case CompareState.RightOnly:
                return (Brush)Application.Current.Resources["CompareStateRightOnlyBrush"];
            case CompareState.Deleted:
                return (Brush)Application.Current.Resources["CompareStateDeletedBrush"];
        }
        // Reached only for values outside the six named states.
        return Brushes.White;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

}
