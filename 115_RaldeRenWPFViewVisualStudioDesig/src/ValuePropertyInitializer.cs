/*
 * Sets Value on a newly created item to its type's short name as a string, so a type named Foo
 * starts with Value Foo.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    public class ValuePropertyInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            item.Properties[new PropertyIdentifier(item.ItemType, "Value")].SetValue(item.ItemType.Name);
        }
    }
}
