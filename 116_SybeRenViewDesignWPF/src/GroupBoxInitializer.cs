using Microsoft.Windows.Design.Model;
using System.Windows.Controls;

namespace SybeRen.View.Design.WPF
{
	//This class handles Initialization of the control when dragged to 
	//Visual Designer
	//Refers to VSIP Programming Guide for details
	public class GroupBoxInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);

			// Set the content to a Grid.
            var type = RaldeRenTypeResolver.GetType("RaldeRen.Controls.GroupBox");
			// The Content property is looked up on the resolved GroupBox type, not on
			// item.ItemType, so a new empty Grid becomes the content container for child controls.
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(type, "Content")].SetValue(new Grid());
		}
	}
}
