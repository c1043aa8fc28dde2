using System.ComponentModel.Composition;
using System.Windows.Controls;
using IDE.Extensibility;

namespace IDE.Extensibility.About
{

	/// <summary>
	///		Base class for all RaldeRen.IDE packages that need to display information on the IDE's dialog window.
	/// </summary>
	/// <devdoc>
	///		Exposes member to customize IDE's dialog visibility and navigation.
	/// </devdoc>
	[InheritedExport(typeof(AboutDialogUserControlBase))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class AboutDialogUserControlBase : UserControl
	{
		/// <summary>
		/// A public parameterless constructor is needed so MEF can create the exported part.
		/// Because the part is shared, one instance serves every import.
		/// </summary>
		public AboutDialogUserControlBase()
		{
		}
	}
}
