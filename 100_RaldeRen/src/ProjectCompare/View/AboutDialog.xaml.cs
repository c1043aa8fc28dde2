/*
 * Window for the about box, which reports AboutViewModel as its view-model type and stores the
 * view model in its DataContext.
 */
using System;
using System.Windows;
using RaldeRen.ProjectCompare.ViewModel;

namespace RaldeRen.ProjectCompare.View
{
	/// <summary>
	/// Interaction logic for AboutDialog.xaml
	/// </summary>
	public partial class AboutDialog : Window, IView
	{

		public AboutDialog()
		{
			this.InitializeComponent();
				}
		public Type ViewModelType
		{
			get { return typeof(AboutViewModel);}
		}

		public IViewModel ViewModel
		{
			get { return this.DataContext as AboutViewModel; }
			set { this.DataContext = value; }
		}
	}
}
