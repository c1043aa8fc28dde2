using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    /// <summary>
    /// This class allows setting default values when dropping a new item to VS or blend.
    /// </summary>
    public class TextMarginPropertyInitializer : DefaultInitializer
    {
        /// <summary>
        /// Requires a TextMargin property of type Thickness on the dropped control's type.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            // Left and right margins of 8 with zero top and bottom keep text off the side edges
            // only.
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "TextMargin")].SetValue(new Thickness(8d,0d,8d,0d));
        }
    }
}
