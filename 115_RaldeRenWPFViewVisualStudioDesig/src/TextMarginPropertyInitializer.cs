/*
 * Gives a newly created item a TextMargin of 8 left and right and 0 top and bottom, because
 * Thickness takes left, top, right, bottom.
 */
using System.Windows;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
	public class TextMarginPropertyInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);

			item.Properties[new PropertyIdentifier(item.ItemType, "TextMargin")].SetValue(new Thickness(8, 0, 8, 0));
		}
	}
}
