/*
 * After base defaults run, sets the designer item's Content to a new empty Grid, a panel that can
 * hold several child elements.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows.Controls;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    public class GroupBoxInitializer : DefaultInitializer
    {

        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            item.Properties["Content"].SetValue(new Grid());
        }

    }
}
