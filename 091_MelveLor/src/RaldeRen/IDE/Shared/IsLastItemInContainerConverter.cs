/*
 * WPF value converter that tells whether a bound item container is the last one in its
 * ItemsControl. It finds the owning control from the container and compares the container's index
 * with Items.Count - 1. Only one-way use is supported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace RaldeRen.IDE.Shared
{
    public class IsLastItemInContainerConverter : IValueConverter
    {
        #region IValueConverter Member

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DependencyObject item = (DependencyObject)value;
            ItemsControl ic = ItemsControl.ItemsControlFromItemContainer(item);
            // With three items, the container at index 2 gives true. The value must be a generated
            // container, since a non-container gives a null ItemsControl.
            return ic.ItemContainerGenerator.IndexFromContainer(item) == ic.Items.Count - 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
