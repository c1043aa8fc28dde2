/*
 * Searches the visual tree depth-first for a descendant of a requested type.
 */
using System.Windows;
using System.Windows.Media;

namespace RaldeRen.ProjectCompare.Extensions
{
    internal static class DependencyObjectExtention
    {
        public static T FindVisualChild<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i) as DependencyObject;
                    // Each child is tested before its own subtree is searched, and one child's
                    // whole subtree is searched before the next sibling; a null start or no match
                    // yields null.
                    if (child is T)
                    {
                        return (T)child;
                    }

                    var childItem = FindVisualChild<T>(child);
                    if (childItem != null) return childItem;
                }
            }
            return null;
        }
    }
}
