/*
 * Sets design-time defaults when a new item is placed: a gray fill, a 120 by 100 size, and the
 * coordinates X2, X3, Y3 and Y4 set to match that width and height. Each property is looked up by
 * name on the item's own type and assigned in turn.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows.Media;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    /// <summary>
    /// This class allows setting default values when dropping a new item to VS or blend.
    /// </summary>
    public class QuadrangleInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            // Calling the base first means the values below are applied after any defaults it
            // sets.
            base.InitializeDefaults(item);
            BrushConverter brushConverter = new BrushConverter();
            // ConvertFrom returns object, so the parsed hex colour needs a cast to Brush.
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "Fill")].SetValue((Brush)brushConverter.ConvertFrom("#FF808080"));
            // Written as double literals so the boxed values are doubles, not ints.
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "Width")].SetValue(120.0);
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "Height")].SetValue(100.0);
            // X2 and X3 take the width (120), and Y3 and Y4 below take the height (100).
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "X2")].SetValue(120.0);
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "X3")].SetValue(120.0);
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "Y3")].SetValue(100.0);
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "Y4")].SetValue(100.0);
        }
    }
}
