using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Windows.Media;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    /// <summary>
    /// This class allows setting default values when dropping a new item to VS or blend.
    /// </summary>
    public class PieSegmentInitializer : DefaultInitializer
    {
        /// <summary>
        /// Runs once when the control is dropped on the designer; the base call comes first so
        /// these values are written after the framework defaults.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            try
            {
                // Any failure here, such as a missing property, is swallowed so the drop still
                // succeeds.
                item.Properties["Fill"].SetValue(Brushes.RoyalBlue);
                item.Properties["Foreground"].SetValue(Brushes.White);
            }
            catch (Exception) // these are just defaults not required for function
            { }
        }
    }

}
