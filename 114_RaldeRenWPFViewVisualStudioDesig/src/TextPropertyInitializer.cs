using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    /// <summary>
    /// This class allows setting default values when dropping a new item to VS or blend.
    /// </summary>
    public class TextPropertyInitializer : DefaultInitializer
    {
        /// <summary>
        /// The item's type must expose a settable Text property; nothing catches a failure here.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            // The caption is the bare type name, without namespace, so a dropped control shows
            // which control it is.
            item.Properties[new Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.PropertyIdentifier(item.ItemType, "Text")].SetValue(item.ItemType.Name);
        }
    }
}
