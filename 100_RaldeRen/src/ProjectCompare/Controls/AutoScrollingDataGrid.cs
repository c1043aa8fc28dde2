/*
 * Extends DataGrid so that its visible row range is exposed as dependency properties and can be
 * driven from outside. Scrolling the inner ScrollViewer updates FirstVisibleRow and the read-only
 * LastVisibleRow. Setting FirstVisibleRow, for example through a binding, scrolls the grid to that
 * row. The ScrollViewer is looked up in the visual tree on Loaded, so neither property follows
 * scrolling before then. Selecting an item scrolls it into view, and Return, Up and Down never
 * reach the DataGrid's own key handling.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using RaldeRen.ProjectCompare.Extensions;

namespace RaldeRen.ProjectCompare.Controls
{
    public class AutoScrollingDataGrid : DataGrid
    {
        /// <summary>
        /// Registered read-only so that only this class, through the key, can set LastVisibleRow;
        /// outside code reads it via LastVisibleRowProperty.
        /// </summary>
        static readonly DependencyPropertyKey LastVisibleRowPropertyKey =
DependencyProperty.RegisterReadOnly("LastVisibleRow", typeof(int),
typeof(AutoScrollingDataGrid), new PropertyMetadata(0));

        public static readonly DependencyProperty LastVisibleRowProperty
            = LastVisibleRowPropertyKey.DependencyProperty;

        public static readonly DependencyProperty FirstVisibleRowProperty =
DependencyProperty.Register("FirstVisibleRow", typeof(int), typeof(AutoScrollingDataGrid),
new PropertyMetadata(0, OnFirstVisibleRowPropertyChanged));

        static Key[] KeysToIgnore = new[] { Key.Return, Key.Up, Key.Down };

        static void OnFirstVisibleRowPropertyChanged(
DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as AutoScrollingDataGrid;

            if (grid != null)
            {
                var scroll = grid.FindVisualChild<ScrollViewer>();
                if (scroll != null)
                {
                    // Clamps the requested row so the viewport stays filled, treating offset and
                    // viewport height as row counts: with 100 items, a viewport of 20 and a
                    // request of 90, the value becomes 80 and the grid scrolls to offset 80.
                    grid.FirstVisibleRow = Math.Min(grid.FirstVisibleRow, grid.Items.Count - (int)scroll.ViewportHeight);
                    scroll.ScrollToVerticalOffset(grid.FirstVisibleRow);
                }

            }
        }

        public AutoScrollingDataGrid()
        {
            this.SelectionChanged += AutoScrollingDataGrid_SelectionChanged;
            this.Loaded += AutoScrollingDataGrid_Loaded;
        }



        public int FirstVisibleRow
        {
            get { return (int)GetValue(FirstVisibleRowProperty); }
            set { SetValue(FirstVisibleRowProperty, value); }
        }

        public int LastVisibleRow
        {
            get { return (int)GetValue(LastVisibleRowProperty); }
            private set { SetValue(LastVisibleRowPropertyKey, value); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (KeysToIgnore.Contains(e.Key)) return;
            base.OnKeyDown(e);
        }

        void AutoScrollingDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is queued at Background priority so it runs after the dispatcher's pending
            // higher-priority work from loading.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.Focus()));
            var scroll = this.FindVisualChild<ScrollViewer>();
            if (scroll != null)
            {
                scroll.ScrollChanged += Scroll_ScrollChanged;
                UpdateVisibleRowIndexes(scroll);
            }
        }


        void AutoScrollingDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (0 < e.AddedItems.Count)
            {
                this.ScrollIntoView(e.AddedItems[0]);
            }
        }

        void Scroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scroll = sender as ScrollViewer;
            if (scroll != null)
                UpdateVisibleRowIndexes(scroll);
        }

        private void UpdateVisibleRowIndexes(ScrollViewer scroll)
        {
            // Both values come from the current offset: offset 10 and viewport 20 give
            // LastVisibleRow 31 and FirstVisibleRow 10. Setting FirstVisibleRow runs its change
            // callback, which clamps the value and scrolls to it.
            LastVisibleRow = (int)scroll.VerticalOffset + (int)scroll.ViewportHeight + 1;
            FirstVisibleRow = (int)scroll.VerticalOffset;
        }
    }
}
