/*
 * Sets LabelText on a newly created item to its type's short name, so a type named Foo starts
 * labelled Foo.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
	public class LabelTextPropertyInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);

			item.Properties[new PropertyIdentifier(item.ItemType, "LabelText")].SetValue(item.ItemType.Name);
		}
	}
}
