/*
 * Gives custom controls a starting size when a WPF design surface creates them, by writing Width
 * and Height values into the designer's model of the new element. The single override first lets
 * the base initializer run, then picks a size from the element's full type name.
 * RaldeRenTypeResolver supplies both the runtime Type used to address each property and, for two
 * switch-like controls, flags that say which style assembly is loaded. Types that match no case
 * keep whatever the base initializer left, and nothing is stored between calls.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using System.Diagnostics;

using RaldeRen.DesignInterfaces.WPFDesign;

namespace SybeRen.View.Design.WPF
{
    /// <summary>
    /// Designer-side initializer that the design tool's metadata associates with controls; it holds
    /// no fields, so each call depends only on the item passed in and the resolver's current state.
    /// </summary>
    public class DefaultSizeInitializer : DefaultInitializer
    {
        /// <summary>
        /// Called for a freshly created model item; every value written here becomes a property set
        /// on that item in the designer's model, and any value a case leaves out remains at its
        /// default.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            // The base defaults run first so that the sizes chosen below are written last and win
            // over anything the base sets on Width or Height.
            base.InitializeDefaults(item);

            // Every branch resolves its PropertyIdentifier through RaldeRenTypeResolver.GetType
            // with the same name string as its case label. When adding a control, both strings
            // must match, or the Width and Height lookup targets a different type than the one
            // being placed.
            switch(item.ItemType.FullName)
            {
                // Each case is an exact, case-sensitive comparison against ItemType.FullName, so a
                // control in another namespace or a renamed one falls through with no size
                // applied. Example: a Wheel becomes 400 wide and 50 high.
                case "RaldeRen.Controls.Wheel":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Wheel"), "Width")].SetValue(400.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Wheel"), "Height")].SetValue(50.0);
                    break;

                // Gauge gets a square 250 by 250 box.
                case "RaldeRen.Controls.Gauge":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Gauge"), "Width")].SetValue(250.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Gauge"), "Height")].SetValue(250.0);
                    break;

                // Only Height is written for Bar, so its Width stays at whatever value it had
                // after the base call.
                case "RaldeRen.Controls.Bar":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Bar"), "Height")].SetValue(240.0);
                    break;

                // Button and the navigation and key variants below share the 145 by 40 size;
                // changing one does not change the others, because each case writes its own
                // literals.
                case "RaldeRen.Controls.Button":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Button"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Button"), "Width")].SetValue(145.0);
                    break;

                case "RaldeRen.Controls.NavigationButton":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationButton"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationButton"), "Width")].SetValue(145.0);
                    break;

                case "RaldeRen.Controls.NavigationToggleButton":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "Width")].SetValue(145.0);
                    break;

                // Key uses the same 40 high by 145 wide footprint as the button cases above.
                case "RaldeRen.Controls.Key":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "Width")].SetValue(145.0);
                    break;

                case "RaldeRen.Controls.CheckBox":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "Width")].SetValue(145.0);
                    break;

                // GroupBox starts as a 300 by 300 square so it has room for child controls placed
                // into it.
                case "RaldeRen.Controls.GroupBox":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.GroupBox"), "Height")].SetValue(300.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.GroupBox"), "Width")].SetValue(300.0);
                    break;

                // Label, TextBlock and LanguageChangeSwitch use a narrower 120 wide by 40 high box
                // than the button-like controls.
                case "RaldeRen.Controls.Label":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Label"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Label"), "Width")].SetValue(120.0);
                    break;

                case "RaldeRen.Controls.TextBlock":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextBlock"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextBlock"), "Width")].SetValue(120.0);
                    break;

                case "RaldeRen.Controls.LanguageChangeRadioButton":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "Width")].SetValue(145.0);
                    break;

                case "RaldeRen.Controls.LanguageChangeSwitch":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "Width")].SetValue(120.0);
                    break;

                // ListBox is taller than it is wide, at 200 high by 120 wide.
                case "RaldeRen.Controls.ListBox":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBox"), "Height")].SetValue(200.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBox"), "Width")].SetValue(120.0);
                    break;

                // NavigationContainer is the largest container case at 600 wide by 400 high.
                case "RaldeRen.Controls.NavigationContainer":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "Height")].SetValue(400.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "Width")].SetValue(600.0);
                    break;

                // Only Width is written for a NavigationContainerItem, so its height remains
                // whatever it was after the base call.
                case "RaldeRen.Controls.NavigationContainerItem":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"), "Width")].SetValue(106.0);
                    break;

                case "RaldeRen.Controls.NavigationRadioButton":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "Width")].SetValue(145.0);
                    break;

                case "RaldeRen.Controls.RadioButton":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "Width")].SetValue(145.0);
                    break;

                // The braces scope this case's statements; the size depends on which style
                // assembly the resolver reports rather than on the type alone.
                case "RaldeRen.Controls.RadioSwitch":
                    {
                        // The plain style assembly is tested first, so if both flags are true the
                        // plain sizing applies. Example: plain loaded gives 40 high by 50 wide.
                        if (RaldeRenTypeResolver.IsSybeRenPlainStyleAssemblyLoaded)
                        {
                            item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Height")].SetValue(40.0);
                            item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Width")].SetValue(50.0);
                        }
                        else if (RaldeRenTypeResolver.IsSybeRenStyleAssemblyLoaded)
                        {
                            // This branch is reached only when the plain style assembly is not
                            // loaded and the other style assembly is; it gives 40 by 60. If
                            // neither flag is true, no size is written.
                            item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Height")].SetValue(40.0);
                            item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Width")].SetValue(60.0);
                        }
                        // The break sits inside the braces but still ends the switch section, so
                        // all three outcomes of the if chain leave the switch here.
                        break;
                    }

                // RangeSlider and Slider share an 85 high by 250 wide box.
                case "RaldeRen.Controls.RangeSlider":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider"), "Height")].SetValue(85.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider"), "Width")].SetValue(250.0);
                    break;

                case "RaldeRen.Controls.RepeatButton":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RepeatButton"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.RepeatButton"), "Width")].SetValue(145.0);
                    break;

                case "RaldeRen.Controls.Slider":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Slider"), "Height")].SetValue(85.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Slider"), "Width")].SetValue(250.0);
                    break;

                // Switch follows the same rule as RadioSwitch: its width is 50 when the plain
                // style assembly is loaded, 60 when only the other style assembly is loaded, and
                // nothing is written when neither is loaded.
                case "RaldeRen.Controls.Switch":
                    {
                        // The check order matters in the same way as for RadioSwitch: plain style
                        // is tested first and wins when both are loaded.
                        if (RaldeRenTypeResolver.IsSybeRenPlainStyleAssemblyLoaded)
                        {
                            item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "Height")].SetValue(40.0);
                            item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "Width")].SetValue(50.0);
                        }
                        else if (RaldeRenTypeResolver.IsSybeRenStyleAssemblyLoaded)
                        {
                            item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "Height")].SetValue(40.0);
                            item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "Width")].SetValue(60.0);
                        }
                        break;
                    }

                // ToggleButton returns to the common 145 by 40 button size.
                case "RaldeRen.Controls.ToggleButton":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "Height")].SetValue(40.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "Width")].SetValue(145.0);
                    break;

                // This case and the VarIn and VarOut cases that follow all use 250 wide by 50
                // high; each case repeats the literals, so one of them can be changed without
                // affecting the rest.
                case "RaldeRen.Controls.UpDownNumericVarIn":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.UpDownNumericVarIn"), "Height")].SetValue(50.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.UpDownNumericVarIn"), "Width")].SetValue(250.0);
                    break;

                case "RaldeRen.Controls.TextVarIn":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarIn"), "Height")].SetValue(50.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarIn"), "Width")].SetValue(250.0);
                    break;

                case "RaldeRen.Controls.NumericVarIn":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarIn"), "Height")].SetValue(50.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarIn"), "Width")].SetValue(250.0);
                    break;

                case "RaldeRen.Controls.DateTimeVarIn":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"), "Height")].SetValue(50.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"), "Width")].SetValue(250.0);
                    break;

                case "RaldeRen.Controls.PasswordVarIn":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"), "Height")].SetValue(50.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"), "Width")].SetValue(250.0);
                    break;

                // The output variants match the input variants' 250 by 50 size.
                case "RaldeRen.Controls.TextVarOut":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarOut"), "Height")].SetValue(50.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarOut"), "Width")].SetValue(250.0);
                    break;

                case "RaldeRen.Controls.DateTimeVarOut":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"), "Height")].SetValue(50.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"), "Width")].SetValue(250.0);
                    break;

                case "RaldeRen.Controls.NumericVarOut":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarOut"), "Height")].SetValue(50.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarOut"), "Width")].SetValue(250.0);
                    break;

                // ComboBox writes Width before Height; the two writes target separate properties,
                // so their order has no effect on the result.
                case "RaldeRen.Controls.ComboBox":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"), "Width")].SetValue(250.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"), "Height")].SetValue(65.0);
                    break;

                // AlarmLine is wide and short at 550 by 80, while AlarmList below keeps the same
                // width with a height of 400.
                case "RaldeRen.Controls.AlarmLine":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "Width")].SetValue(550.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "Height")].SetValue(80.0);
                    break;

                case "RaldeRen.Controls.AlarmList":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmList"), "Width")].SetValue(550.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmList"), "Height")].SetValue(400.0);
                    break;

                // TrendChart and XYChart share the 550 by 400 size used by AlarmList.
                case "RaldeRen.Controls.TrendChart":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendChart"), "Width")].SetValue(550.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendChart"), "Height")].SetValue(400.0);
                    break;

                case "RaldeRen.Controls.XYChart":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYChart"), "Width")].SetValue(550.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYChart"), "Height")].SetValue(400.0);
                    break;

                // These two notification cases write double.NaN instead of a number; in WPF a NaN
                // Width or Height means no fixed size, so the element is sized by its content and
                // layout.
                case "RaldeRen.Controls.NotificationItem":
                    // Height is set to NaN explicitly rather than skipped, so any size the base
                    // call may have set is replaced with automatic sizing.
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NotificationItem"), "Height")].SetValue(double.NaN);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NotificationItem"), "Width")].SetValue(double.NaN);
                    break;

                // AlarmNotificationItem follows the same automatic sizing as NotificationItem.
                case "RaldeRen.Controls.AlarmNotificationItem":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem"), "Height")].SetValue(double.NaN);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem"), "Width")].SetValue(double.NaN);
                    break;

                // PieChart starts as a 300 by 300 square.
                case "RaldeRen.Controls.PieChart":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart"), "Height")].SetValue(300.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart"), "Width")].SetValue(300.0);
                    break;

                // LanguageComboBox is wider than ComboBox at 325, but shorter at 40.
                case "RaldeRen.Controls.LanguageComboBox":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"), "Width")].SetValue(325.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"), "Height")].SetValue(40.0);
                    break;

                // WebViewer and PDFViewer both start at 800 by 800, the largest default in this
                // switch.
                case "RaldeRen.Controls.WebViewer":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.WebViewer"), "Width")].SetValue(800.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.WebViewer"), "Height")].SetValue(800.0);
                    break;
                // PDFViewer repeats WebViewer's 800 by 800 size; with no default section after it,
                // any other type name leaves the item unchanged by this switch.
                case "RaldeRen.Controls.PDFViewer":
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.PDFViewer"), "Width")].SetValue(800.0);
                    item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.PDFViewer"), "Height")].SetValue(800.0);
                    break;
            }
        }
    }
}
