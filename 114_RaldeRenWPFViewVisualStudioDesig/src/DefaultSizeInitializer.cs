/*
 * Supplies design-time starting sizes for custom controls when the Visual Studio designer creates
 * a new model item. The designer calls InitializeDefaults with the new item. The base initializer
 * runs first. Then a switch on the item's full type name picks a fixed Width and/or Height and
 * writes it through the item's property collection. Most matches set both dimensions to literal
 * doubles, a few set only one, and two notification types get automatic sizing plus a red
 * background. Types not named here keep only what the base initializer and the control itself
 * provide.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows;
using System.Windows.Media;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    /// <summary>
    /// One instance can serve many control types because the branch is chosen at run time from the
    /// item's type name rather than by a separate initializer class per control.
    /// </summary>
    public class DefaultSizeInitializer : DefaultInitializer
    {
        /// <summary>
        /// Works through the ModelItem's properties, the designer's editable model of the element,
        /// rather than on a control instance directly.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            // Base defaults are applied first, so the sizes set below are written after them and
            // take effect over any base values for the same properties.
            base.InitializeDefaults(item);

            // Matching is an exact, case-sensitive comparison on the namespace-qualified name, so
            // a subclass or a type with any other name falls to no case and gets no size; there is
            // no default branch.
            switch (item.ItemType.FullName)
            {
                // The d suffix makes each literal a double, the type of WPF's Width and Height;
                // e.g. a new Wheel starts at 400 wide by 50 high in device-independent units.
                case "RaldeRen.Controls.Wheel":
                    {
                        item.Properties["Width"].SetValue(400d);
                        item.Properties["Height"].SetValue(50d);
                        break;
                    }
                case "RaldeRen.Controls.Gauge":
                    {
                        item.Properties["Width"].SetValue(250d);
                        item.Properties["Height"].SetValue(250d);
                        break;
                    }
                // Only Height is set here, so Width stays whatever the base initializer or the
                // control's own default leaves it.
                case "RaldeRen.Controls.Bar":
                    {
                        item.Properties["Height"].SetValue(240d);
                        break;
                    }
                // Button and several button-like types below repeat the same 145 by 40 pair; each
                // case sets it on its own, so changing one leaves the others unchanged.
                case "RaldeRen.Controls.Button":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                case "RaldeRen.Controls.NavigationButton":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                case "RaldeRen.Controls.NavigationToggleButton":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                case "RaldeRen.Controls.Key":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                case "RaldeRen.Controls.CheckBox":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                case "RaldeRen.Controls.GroupBox":
                    {
                        item.Properties["Height"].SetValue(300d);
                        item.Properties["Width"].SetValue(300d);
                        break;
                    }
                case "RaldeRen.Controls.Label":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(120d);
                        break;
                    }
                case "RaldeRen.Controls.TextBlock":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(120d);
                        break;
                    }
                case "RaldeRen.Controls.LanguageChangeRadioButton":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                case "RaldeRen.Controls.LanguageChangeSwitch":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(120d);
                        break;
                    }
                case "RaldeRen.Controls.ListBox":
                    {
                        item.Properties["Height"].SetValue(200d);
                        item.Properties["Width"].SetValue(120d);
                        break;
                    }
                case "RaldeRen.Controls.NavigationContainer":
                    {
                        item.Properties["Height"].SetValue(400d);
                        item.Properties["Width"].SetValue(600d);
                        break;
                    }
                // Sets Width alone; Height is left untouched, the mirror of the Bar case.
                case "RaldeRen.Controls.NavigationContainerItem":
                    {
                        item.Properties["Width"].SetValue(106d);
                        break;
                    }
                case "RaldeRen.Controls.NavigationRadioButton":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                case "RaldeRen.Controls.RadioButton":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                // Switch-style controls get a narrow 50 by 40 footprint rather than the 145 by 40
                // button size.
                case "RaldeRen.Controls.RadioSwitch":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(50d);
                        break;
                    }
                // Slider and RangeSlider share 250 by 85, taller than the 50-high input and output
                // controls.
                case "RaldeRen.Controls.RangeSlider":
                    {
                        item.Properties["Height"].SetValue(85d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.RepeatButton":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                case "RaldeRen.Controls.Slider":
                    {
                        item.Properties["Height"].SetValue(85d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.Switch":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(50d);
                        break;
                    }
                case "RaldeRen.Controls.ToggleButton":
                    {
                        item.Properties["Height"].SetValue(40d);
                        item.Properties["Width"].SetValue(145d);
                        break;
                    }
                // The VarIn and VarOut cases that follow all use 250 by 50; each is its own case
                // block, so one size can be changed without affecting the rest.
                case "RaldeRen.Controls.UpDownNumericVarIn":
                    {
                        item.Properties["Height"].SetValue(50d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.TextVarIn":
                    {
                        item.Properties["Height"].SetValue(50d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.NumericVarIn":
                    {
                        item.Properties["Height"].SetValue(50d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.DateTimeVarIn":
                    {
                        item.Properties["Height"].SetValue(50d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.PasswordVarIn":
                    {
                        item.Properties["Height"].SetValue(50d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.TextVarOut":
                    {
                        item.Properties["Height"].SetValue(50d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.DateTimeVarOut":
                    {
                        item.Properties["Height"].SetValue(50d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                case "RaldeRen.Controls.NumericVarOut":
                    {
                        item.Properties["Height"].SetValue(50d);
                        item.Properties["Width"].SetValue(250d);
                        break;
                    }
                // Width is written before Height here; the order of the two writes within a case
                // does not change the result, since they touch different properties.
                case "RaldeRen.Controls.ComboBox":
                    {
                        item.Properties["Width"].SetValue(250d);
                        item.Properties["Height"].SetValue(65d);
                        break;
                    }
                // AlarmLine and AlarmList share a 550 width but differ in height, 80 against 400.
                case "RaldeRen.Controls.AlarmLine":
                    {
                        item.Properties["Width"].SetValue(550d);
                        item.Properties["Height"].SetValue(80d);
                        break;
                    }
                case "RaldeRen.Controls.AlarmList":
                    {
                        item.Properties["Width"].SetValue(550d);
                        item.Properties["Height"].SetValue(400d);
                        break;
                    }
                case "RaldeRen.Controls.TrendChart":
                    {
                        item.Properties["Width"].SetValue(550d);
                        item.Properties["Height"].SetValue(400d);
                        break;
                    }
                case "RaldeRen.Controls.XYChart":
                    {
                        item.Properties["Width"].SetValue(550d);
                        item.Properties["Height"].SetValue(400d);
                        break;
                    }
                // Both notification types take automatic sizing and a red background instead of
                // fixed dimensions.
                case "RaldeRen.Controls.NotificationItem":
                    {
                        // NaN is WPF's value for an unset Width or Height, so the element sizes
                        // itself from its content and container rather than to a fixed number.
                        item.Properties["Height"].SetValue(double.NaN);
                        item.Properties["Width"].SetValue(double.NaN);
                        // Brushes.Red is a shared, frozen brush from the WPF Brushes class, so the
                        // same instance can be assigned to every created item.
                        item.Properties["Background"].SetValue(Brushes.Red);
                        break;
                    }
                // Same values as NotificationItem; the type name differs, so it needs its own
                // case.
                case "RaldeRen.Controls.AlarmNotificationItem":
                    {
                        item.Properties["Height"].SetValue(double.NaN);
                        item.Properties["Width"].SetValue(double.NaN);
                        item.Properties["Background"].SetValue(Brushes.Red);
                        break;
                    }
                case "RaldeRen.Controls.PieChart":
                    {
                        item.Properties["Height"].SetValue(300d);
                        item.Properties["Width"].SetValue(300d);
                        break;
                    }
                // Last case, a wide, short 325 by 40 box; any type name not listed above reaches
                // no case and leaves the method with only the base defaults.
                case "RaldeRen.Controls.LanguageComboBox":
                    {
                        item.Properties["Width"].SetValue(325d);
                        item.Properties["Height"].SetValue(40d);
                        break;
                    }
            }
        }

    }
}
