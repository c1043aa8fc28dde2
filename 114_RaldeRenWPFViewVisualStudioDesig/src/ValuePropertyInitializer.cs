using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    /// <summary>
    /// This class allows setting default values when dropping a new item to VS or blend.
    /// </summary>
    public class ValuePropertyInitializer : DefaultInitializer
    {
        /// <summary>
        /// Nothing is caught; a missing Value property makes the drop fail.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            // The type name is stored as Value, so the Value property must accept a string.
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "Value")].SetValue(item.ItemType.Name);
        }
    }
}
