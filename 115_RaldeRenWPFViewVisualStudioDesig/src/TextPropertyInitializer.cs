/*
 * Sets Text on a newly created item to its type's short name, so a type named Foo starts showing
 * Foo.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
	public class TextPropertyInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);

			item.Properties[new PropertyIdentifier(item.ItemType, "Text")].SetValue(item.ItemType.Name);
		}
	}
}
