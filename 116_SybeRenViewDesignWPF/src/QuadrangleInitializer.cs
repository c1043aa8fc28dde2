/*
 * Gives a newly dropped quadrangle an opaque gray fill and a 120 by 100 size, and places some of
 * its corner coordinates on the edges of that box. Properties are addressed through item.ItemType,
 * so the code works for whatever type this initializer is attached to.
 */
using Microsoft.Windows.Design.Model;
using System.Windows.Media;

namespace SybeRen.View.Design.WPF
{
	//This class handles Initialization of the control when dragged to 
	//Visual Designer
	//Refers to VSIP Programming Guide for details
	public class QuadrangleInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
             base.InitializeDefaults(item);
        	 
			BrushConverter converter = new BrushConverter();
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "Fill")].SetValue((Brush)converter.ConvertFrom("#FF808080"));
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "Width")].SetValue(120d);
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "Height")].SetValue(100d);
			// X2 and X3 equal the Width, and Y3 and Y4 equal the Height, so those coordinates lie
			// on the right and bottom edges of the box. The d suffix passes double values rather
			// than int.
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "X2")].SetValue(120d);
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "X3")].SetValue(120d);
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "Y3")].SetValue(100d);
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "Y4")].SetValue(100d);
 		}
	}
}
