using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    /// <summary>
    /// This class allows setting default values when dropping a new item to VS or blend.
    /// </summary>
    public class HeaderTextPropertyInitializer : DefaultInitializer
    {
        /// <summary>
        /// Nothing is caught, so the type must expose a string HeaderText property.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            // The header shows the short type name so the dropped control is identifiable at a
            // glance.
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "HeaderText")].SetValue(item.ItemType.Name);
        }
    }
}
