/*
 * Sizes a newly created quadrangle to 120 by 100 and gives it a Fill that BrushConverter parses
 * from a hex color string.
 */
using System.Windows.Media;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    public class QuadrangleInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            var converter = new BrushConverter();

            item.Properties[new PropertyIdentifier(item.ItemType, "Fill")].SetValue(
                (Brush)converter.ConvertFrom("#FF808080"));
            item.Properties[new PropertyIdentifier(item.ItemType, "Width")].SetValue(120d);
            item.Properties[new PropertyIdentifier(item.ItemType, "Height")].SetValue(100d);
            // X2 and X3 match the width of 120, and Y3 and Y4 match the height of 100. This places
            // the second and third corners on the right edge and the third and fourth corners on
            // the bottom edge of the box.
            item.Properties[new PropertyIdentifier(item.ItemType, "X2")].SetValue(120d);
            item.Properties[new PropertyIdentifier(item.ItemType, "X3")].SetValue(120d);
            item.Properties[new PropertyIdentifier(item.ItemType, "Y3")].SetValue(100d);
            item.Properties[new PropertyIdentifier(item.ItemType, "Y4")].SetValue(100d);
        }
    }
}
