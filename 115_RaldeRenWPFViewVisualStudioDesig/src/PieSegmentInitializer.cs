/*
 * Gives a newly created PieSegment a RoyalBlue Fill and a White Foreground after the base
 * defaults. Both properties are identified on the resolved PieSegment type rather than on
 * item.ItemType.
 */
using System;
using System.Windows.Media;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    public class PieSegmentInitializer : DefaultInitializer
    {
        public PieSegmentInitializer()
        {
        }

        public override void InitializeDefaults(ModelItem item)
        {
            // Call base class method first
            base.InitializeDefaults(item);
            
            try
            {
                // Set default fill and foreground
                item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.PieSegment"), "Fill")]
                    .SetValue(Brushes.RoyalBlue);
                
                // Both assignments share one try block, so a failure on Fill also skips
                // Foreground, and the catch keeps whatever was already set.
                item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.PieSegment"), "Foreground")]
                    .SetValue(Brushes.White);
            }
            catch (Exception)
            {
                // Don't disrupt the design experience
            }
        }
    }
}
