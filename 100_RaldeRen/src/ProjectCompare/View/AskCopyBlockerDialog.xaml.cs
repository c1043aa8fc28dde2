/*
 * Modal dialog, owned by the main window, that lists the blocking compare entries passed to Show.
 * ShowDialog returns true when the user confirms with OK.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.View
{
	/// <summary>
	/// Interaction logic for AskCopyBlockerDialog.xaml
	/// </summary>
	public partial class AskCopyBlockerDialog : Window
	{
		public AskCopyBlockerDialog()
		{
			InitializeComponent();
		}

		private AskCopyBlockerDialog( ISet<CompareBase> blocker) : this()
		{
			// The XAML binds to the set's default collection view rather than to the set itself.
			DataContext = CollectionViewSource.GetDefaultView(blocker);
			Owner = Application.Current.MainWindow;
		}

		internal static bool? Show( ISet<CompareBase> blocker, Options options)
		{
			var d = new AskCopyBlockerDialog(blocker);
			return d.ShowDialog();
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the window and makes ShowDialog return true.
			DialogResult = true;
		}
	}
}
