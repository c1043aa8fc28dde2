/*
 * Sets HeaderText on a newly created item to the short name of its own type, so an item whose type
 * is named Foo starts with header text Foo.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    public class HeaderTextPropertyInitializer : DefaultInitializer
    {
        public HeaderTextPropertyInitializer()
        {
        }

        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            item.Properties[new PropertyIdentifier(item.ItemType, "HeaderText")].SetValue(item.ItemType.Name);
        }
    }
}
