/*
 * Modal dialog, owned by the main window, that lists the comparison elements passed to Show and
 * returns the ShowDialog result. In the designer the list holds one placeholder object instead.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using RaldeRen.ProjectCompare.Model;


namespace RaldeRen.ProjectCompare.View
{
  /// <summary>
  /// Interaction logic for NotCopiedElementsDialog.xaml
  /// </summary>
  public partial class NotCopiedElementsDialog : Window
  {
    public NotCopiedElementsDialog()
    {
      this.InitializeComponent();
      this.Owner = Application.Current.MainWindow;

      // The placeholder is built only at design time, so a running dialog never shows it.
      if (DesignerProperties.GetIsInDesignMode(this.listView))
      {
        // for the visual studio designer show dummy content
        var dummyItems = new CompareBase[] { new CompareObject(null, null, "left", "right", "t_Name", null, CompareObjectType.Alarm, null) };
        this.listView.ItemsSource = CollectionViewSource.GetDefaultView(dummyItems);
      }
    }

    /// <summary>
    /// Runs the public constructor first, then replaces the item source with a default collection
    /// view over the given elements.
    /// </summary>
    private NotCopiedElementsDialog(IEnumerable<CompareBase> blocker):this()
    {
      this.listView.ItemsSource = CollectionViewSource.GetDefaultView(blocker);
    }

    /// <summary>
    /// new hides Window.Show, so callers of this static method always get the modal form and its
    /// result.
    /// </summary>
    internal static new bool? Show(IEnumerable<CompareBase> notCopied)
    {
      var window = new NotCopiedElementsDialog(notCopied);
      return window.ShowDialog();
    }
  }
}
