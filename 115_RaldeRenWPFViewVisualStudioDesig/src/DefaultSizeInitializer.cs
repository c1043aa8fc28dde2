/*
 * Gives controls from the RaldeRen.Controls namespace a starting size in the WPF designer, so a
 * newly created instance of one of these controls gets set pixel values instead of the framework
 * defaults. The designer hands a ModelItem to InitializeDefaults, which runs the base initializer
 * first and then switches on the item's full type name to pick a size. Each match builds a
 * PropertyIdentifier from the type that TypeResolver.GetType returns plus a property name, and
 * writes the value through the model item's Properties. Three cases also read the style-assembly
 * flags on TypeResolver, so their result depends on which style assembly is loaded when the
 * control is created.
 */
using System;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.Metadata;
using System.Windows;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    public class DefaultSizeInitializer : DefaultInitializer
    {
        /// <summary>
        /// Called by the WPF design-time framework when it initializes a newly created item. It
        /// returns nothing and works only by writing property values into the item's model. Types
        /// that no case lists get only what the base initializer sets.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            // Runs before the switch so the base defaults are written first. Any size written
            // below for the same properties therefore replaces what the base wrote, not the other
            // way round.
            base.InitializeDefaults(item);
            // give some controls a default size

            switch (item.ItemType.FullName)
            {
                // Matching is by exact, case-sensitive comparison of the full type name. A
                // subclass of a listed control has its own full name, so it matches no case and
                // gets no size here unless it is added as its own case.
                case "RaldeRen.Controls.Wheel":
                    // Each identifier pairs the type that TypeResolver.GetType returns for the
                    // name with a property name given as a string. That string must exactly match
                    // a property the type exposes. The literals are plain doubles in
                    // device-independent units, so a Wheel starts at 400 wide by 50 high.
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Wheel"), "Width")].SetValue(400d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Wheel"), "Height")].SetValue(50d);
                    break;
                // Square default: 250 by 250.
                case "RaldeRen.Controls.Gauge":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Gauge"), "Width")].SetValue(250d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Gauge"), "Height")].SetValue(250d);
                    break;
                // Only Height is written for Bar, so its width stays at whatever the base
                // initializer or the control itself gives it.
                case "RaldeRen.Controls.Bar":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Bar"), "Height")].SetValue(240d);
                    break;
                // Button is one of a group of button-like controls that share the 145 wide by 40
                // high size. The group also covers the navigation buttons, Key, CheckBox, the
                // radio buttons, RepeatButton and ToggleButton, so a change meant for all of them
                // must be made in each case.
                case "RaldeRen.Controls.Button":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Button"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Button"), "Width")].SetValue(145d);
                    break;
                case "RaldeRen.Controls.NavigationButton":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationButton"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationButton"), "Width")].SetValue(145d);
                    break;
                case "RaldeRen.Controls.NavigationToggleButton":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "Width")].SetValue(145d);
                    break;
                case "RaldeRen.Controls.Key":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Key"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Key"), "Width")].SetValue(145d);
                    break;
                case "RaldeRen.Controls.CheckBox":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "Width")].SetValue(145d);
                    break;
                // Square container default: 300 by 300. PieChart below uses the same size.
                case "RaldeRen.Controls.GroupBox":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.GroupBox"), "Height")].SetValue(300d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.GroupBox"), "Width")].SetValue(300d);
                    break;
                // Label, TextBlock and LanguageChangeSwitch share a narrower 120 by 40 size
                // instead of the 145-wide button size.
                case "RaldeRen.Controls.Label":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Label"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Label"), "Width")].SetValue(120d);
                    break;
                case "RaldeRen.Controls.TextBlock":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.TextBlock"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.TextBlock"), "Width")].SetValue(120d);
                    break;
                case "RaldeRen.Controls.LanguageChangeRadioButton":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "Width")].SetValue(145d);
                    break;
                case "RaldeRen.Controls.LanguageChangeSwitch":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "Width")].SetValue(120d);
                    break;
                // Taller than wide, 120 by 200, unlike most controls here, which are wider than
                // tall.
                case "RaldeRen.Controls.ListBox":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.ListBox"), "Height")].SetValue(200d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.ListBox"), "Width")].SetValue(120d);
                    break;
                // The largest default here, 600 wide by 400 high.
                case "RaldeRen.Controls.NavigationContainer":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "Height")].SetValue(400d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "Width")].SetValue(600d);
                    break;
                // Only Width is set, to 106; Height is left to the base initializer or the
                // control.
                case "RaldeRen.Controls.NavigationContainerItem":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"), "Width")].SetValue(106d);
                    break;
                case "RaldeRen.Controls.NavigationRadioButton":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "Width")].SetValue(145d);
                    break;
                case "RaldeRen.Controls.RadioButton":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "Width")].SetValue(145d);
                    break;
                case "RaldeRen.Controls.RadioSwitch":
                    // The plain-style flag is checked first, so if both flags are true the plain
                    // size wins: 50 wide by 40 high rather than 60 by 40. If neither flag is true,
                    // neither branch runs and RadioSwitch gets no size from this method.
                    if (TypeResolver.IsSybeRenPlainStyleAssemblyLoaded)
                    {
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Height")].SetValue(40d);
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Width")].SetValue(50d);
                    }
                    else if (TypeResolver.IsSybeRenStyleAssemblyLoaded)
                    {
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Height")].SetValue(40d);
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Width")].SetValue(60d);
                    };
                    break;
                // RangeSlider and Slider share 250 wide by 85 high.
                case "RaldeRen.Controls.RangeSlider":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RangeSlider"), "Height")].SetValue(85d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RangeSlider"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.RepeatButton":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RepeatButton"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.RepeatButton"), "Width")].SetValue(145d);
                    break;
                case "RaldeRen.Controls.Slider":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Slider"), "Height")].SetValue(85d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Slider"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.Switch":
                    // Same rule as RadioSwitch: plain style gives 50 by 40, the other style gives
                    // 60 by 40, and with neither flag set no size is written.
                    if (TypeResolver.IsSybeRenPlainStyleAssemblyLoaded)
                    {
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Switch"), "Height")].SetValue(40d);
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Switch"), "Width")].SetValue(50d);
                    }
                    else if (TypeResolver.IsSybeRenStyleAssemblyLoaded)
                    {
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Switch"), "Height")].SetValue(40d);
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Switch"), "Width")].SetValue(60d);
                    };
                    break;
                case "RaldeRen.Controls.ToggleButton":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "Height")].SetValue(40d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "Width")].SetValue(145d);
                    break;
                // The VarIn and VarOut controls all share 250 wide by 50 high; each has its own
                // case because matching is by exact name.
                case "RaldeRen.Controls.UpDownNumericVarIn":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.UpDownNumericVarIn"), "Height")].SetValue(50d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.UpDownNumericVarIn"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.TextVarIn":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.TextVarIn"), "Height")].SetValue(50d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.TextVarIn"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.NumericVarIn":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NumericVarIn"), "Height")].SetValue(50d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NumericVarIn"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.DateTimeVarIn":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"), "Height")].SetValue(50d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.PasswordVarIn":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"), "Height")].SetValue(50d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.TextVarOut":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.TextVarOut"), "Height")].SetValue(50d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.TextVarOut"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.DateTimeVarOut":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"), "Height")].SetValue(50d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"), "Width")].SetValue(250d);
                    break;
                case "RaldeRen.Controls.NumericVarOut":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NumericVarOut"), "Height")].SetValue(50d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NumericVarOut"), "Width")].SetValue(250d);
                    break;
                // Width is written before Height here, but each SetValue is a separate property
                // write, so the order does not change the result: 250 wide by 65 high.
                case "RaldeRen.Controls.ComboBox":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.ComboBox"), "Width")].SetValue(250d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.ComboBox"), "Height")].SetValue(65d);
                    break;
                // AlarmLine shares the 550 width with AlarmList and the charts but is only 80
                // high.
                case "RaldeRen.Controls.AlarmLine":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "Width")].SetValue(550d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "Height")].SetValue(80d);
                    break;
                case "RaldeRen.Controls.AlarmList":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmList"), "Width")].SetValue(550d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmList"), "Height")].SetValue(400d);
                    break;
                // TrendChart and XYChart share the 550 by 400 size that AlarmList also uses.
                case "RaldeRen.Controls.TrendChart":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.TrendChart"), "Width")].SetValue(550d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.TrendChart"), "Height")].SetValue(400d);
                    break;
                case "RaldeRen.Controls.XYChart":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.XYChart"), "Width")].SetValue(550d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.XYChart"), "Height")].SetValue(400d);
                    break;
                case "RaldeRen.Controls.NotificationItem":
                    // In WPF a Width or Height of NaN means Auto, so this writes an explicit Auto
                    // size rather than a pixel value, and the item sizes to its content and
                    // layout.
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NotificationItem"), "Height")].SetValue(Double.NaN);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NotificationItem"), "Width")].SetValue(Double.NaN);
                    // Besides the Auto size, a red background is written. Brushes.Red is a shared,
                    // frozen brush from the WPF brush set, so the same instance is used each time.
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NotificationItem"), "Background")].SetValue(System.Windows.Media.Brushes.Red);
                    break;
                case "RaldeRen.Controls.AlarmNotificationItem":
                    // Same Auto size as NotificationItem. The Background identifier below is built
                    // from the NotificationItem type, not from AlarmNotificationItem.
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem"), "Height")].SetValue(Double.NaN);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem"), "Width")].SetValue(Double.NaN);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.NotificationItem"), "Background")].SetValue(System.Windows.Media.Brushes.Red);
                    break;
                // Square 300 by 300, the same as GroupBox.
                case "RaldeRen.Controls.PieChart":
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.PieChart"), "Height")].SetValue(300d);
                    item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.PieChart"), "Width")].SetValue(300d);
                    break;
                case "RaldeRen.Controls.LanguageComboBox":
                    // Height is 40 for either style; only the width depends on the flags. Plain
                    // style gives 325 and the other style gives 280. Plain is checked first, so it
                    // wins when both flags are set, and with neither flag set no size is written.
                    if (TypeResolver.IsSybeRenPlainStyleAssemblyLoaded)
                    {
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"), "Width")].SetValue(325d);
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"), "Height")].SetValue(40d);
                    }
                    else if (TypeResolver.IsSybeRenStyleAssemblyLoaded)
                    {
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"), "Width")].SetValue(280d);
                        item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"), "Height")].SetValue(40d);
                    };
                    // Last case. The switch has no default branch, so an unmatched type leaves the
                    // item exactly as the base initializer set it.
                    break;
            }

        }
    }
}
