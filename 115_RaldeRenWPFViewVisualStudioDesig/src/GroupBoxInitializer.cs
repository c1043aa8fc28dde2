/*
 * Gives a newly created GroupBox a fresh Grid as its Content after the base defaults. The property
 * is identified on the resolved GroupBox type, not on item.ItemType.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    public class GroupBoxInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.GroupBox"), "Content")]
                .SetValue(new Grid());
        }
    }
}
