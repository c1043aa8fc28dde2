/*
 * Builds the design-time metadata that a WPF designer reads for the RaldeRen controls. Each
 * control type is looked up by its full name and given property editors, property-grid visibility,
 * variable filters, toolbox visibility, collection item types and initializer features. The
 * AttributeTable getter drives all of it: most controls first pass through SetCustomAttributes
 * (editors chosen by property name plus a default-size feature) and SetAttributeDescriptions
 * (descriptions from a culture-specific XML file), then get per-control overrides. GetDescription
 * loads that XML once through LoadXMLDescriptionFile and keeps it in a field for every later
 * lookup. Controls that may be absent are guarded by null checks on the resolved type.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RaldeRen.DesignInterfaces.WPFDesign;
using RaldeRen.WpfPropertyGrid;
using SybeRen.View.Design.WPF;

namespace RaldeRen.Controls.Design
{
    /// <summary>
    /// Provides metadata for the View.Design.WPF
    /// </summary>
    public class Metadata : IProvideAttributeTable
    {
        /// <summary>
        /// Holds the parsed XML documentation for the view controls. LoadXMLDescriptionFile fills
        /// it on first use, and every later GetDescription call on this instance reuses it. It
        /// stays null while no current culture is set or the culture folder has no file. In that
        /// case each lookup tries the load again, and descriptions fall back to the type name
        /// joined with the property name.
        /// </summary>
        private XElement viewWPFDescriptions = null;

        /// <summary>
        /// The designer reads this through IProvideAttributeTable. Each read builds a new table
        /// from scratch, so everything below runs again every time. Only the loaded XML
        /// descriptions carry over between reads, through viewWPFDescriptions.
        /// </summary>
        public AttributeTable AttributeTable
        {
            // Inside each control's block the generic helpers run first and the explicit
            // AddCustomAttributes calls follow. That lets a property the name-based pass gave an
            // editor still be hidden afterwards. For example, CheckBox.SymbolOn gets a symbol
            // editor from SetCustomAttributes and is then marked non-browsable further down.
            get
            {
                // One builder collects both the immediate attributes and the deferred callbacks.
                // Nothing is handed to the designer until CreateTable at the end of the getter, so
                // the order of calls only matters where two attributes of the same kind land on
                // the same member.
                AttributeTableBuilder builder = new AttributeTableBuilder();
                // Custom attributes for TextVarIn
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarIn"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarIn"));
                // AddCallback defers the work until the designer first asks for TextVarIn's
                // metadata. The callback builder is bound to that type, so AddCustomAttributes
                // inside it takes no type or member name and attaches the attribute to the class
                // itself.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarIn"),
                    blder =>
                    {
                        // FeatureAttribute registers LabelTextPropertyInitializer as a feature
                        // provider for TextVarIn. It sits alongside the DefaultSizeInitializer
                        // that SetCustomAttributes already attached through its own callback; each
                        // callback adds its own feature.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // Limit datatypes for VariableName
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarIn"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Text })
                );
                // Custom attributes for NumericVarIn
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarIn"));
                //LabelText, LocalizableLabelText, LowerUnitText, UpperUnitText, LowerLabelText, UpperLabelText, LocalizableLowerUnitText, LocalizableUpperUnitText, 
                //LocalizableLowerLabelText, LocalizableUpperLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarIn"));
                // NumericVarIn follows the TextVarIn pattern with the same
                // LabelTextPropertyInitializer feature. Only its VariableName filter below
                // differs.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarIn"),
                    blder =>
                    {
                        // This is the same feature as on TextVarIn, attached when the designer
                        // first requests NumericVarIn's metadata.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // ItemSelectionDialogSettingsAttribute is added on top of the
                // VariableNameDialogPropertyEditor that SetCustomAttributes gave VariableName. It
                // carries ItemDataTypeFilter.Numeric as the setting for that property, where the
                // text controls above and below carry ItemDataTypeFilter.Text.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarIn"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                );
                // Custom attributes for NumericTextBox
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericTextBox"),
                    new ToolboxBrowsableAttribute(false)
                );
                // Custom attributes for PasswordVarIn
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"));
                // PasswordVarIn repeats the TextVarIn configuration exactly: the label feature and
                // a Text-only VariableName filter.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"),
                    blder =>
                    {
                        // PasswordVarIn gets the label initializer, the same as the other input
                        // controls with a label.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // Limit datatypes for VariableName
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Text })
                );
                // Custom attributes for VariableBaseControl
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.VariableBaseControl"));
                // Properties declared on VariableBaseControl itself get descriptions only through
                // this call. SetAttributeDescriptions skips any property whose DeclaringType is
                // not the type passed in, so the calls for the concrete controls leave inherited
                // members undescribed.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.VariableBaseControl"));
                // Custom attributes for VariableBaseContentControl
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.VariableBaseContentControl"));
                // This has the same effect for VariableBaseContentControl: only the properties it
                // declares itself receive a DescriptionAttribute here.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.VariableBaseContentControl"));
                // Custom attributes for NumericVarOut
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarOut"));
                //LabelText, LocalizableLabelText, LowerUnitText, UpperUnitText, LowerLabelText, UpperLabelText, LocalizableLowerUnitText, LocalizableUpperUnitText, 
                //LocalizableLowerLabelText, LocalizableUpperLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarOut"));
                // NumericVarOut mirrors NumericVarIn: the label initializer feature plus a Numeric
                // VariableName filter.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarOut"),
                    blder =>
                    {
                        // This feature is registered lazily for NumericVarOut, like the label
                        // initializers on the input controls.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // The output control keeps the same Numeric restriction as its input counterpart,
                // so the picker settings match for both directions.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NumericVarOut"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                );
                // Custom attributes for TextVarOut
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarOut"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarOut"));
                // TextVarOut gets the label initializer and, below, a Text filter, matching
                // TextVarIn.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarOut"),
                    blder =>
                    {
                        // This is the label initializer feature for TextVarOut.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // The Text filter matches TextVarIn and PasswordVarIn.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextVarOut"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Text })
                );
                // Custom attributes for Region
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Region"));
                // Region gets only the generic treatment: name-based editors, the
                // DefaultSizeInitializer feature and descriptions. No per-control overrides follow
                // for it.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Region"));
                // Custom attributes for Switch
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"));
                // Switch hides Text and LocalizableText and explicitly shows LabelText and
                // LocalizableLabelText, the reverse of the Button family further down.
                // LocalizableText still carries the text dialog editor from SetCustomAttributes;
                // it is just not listed in the property grid.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "Text",
                    new BrowsableAttribute(false)
                );
                // The localizable twin must be hidden separately. Browsability is set per member,
                // so hiding Text does not affect LocalizableText.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "LocalizableText",
                    new BrowsableAttribute(false)
                );
                // Visibility of LabelText is stated explicitly as true here, so the Switch entry
                // in the table lists both halves of the swap: Text hidden, LabelText shown.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "LabelText",
                    new BrowsableAttribute(true)
                );
                // This is the localizable counterpart of the visible label, also set explicitly to
                // true.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "LocalizableLabelText",
                    new BrowsableAttribute(true)
                );
                // Switch uses TextPropertyInitializer rather than LabelTextPropertyInitializer.
                // RadioSwitch, Button, ToggleButton, Key and the navigation buttons do the same,
                // while CheckBox and RadioButton use the label initializer.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"),
                    blder =>
                    {
                        // The feature is attached to the Switch class itself, through the
                        // type-bound callback builder.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // Switch restricts VariableName to Integer variables. The same Integer filter is
                // used for the other switching and selection controls below.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Switch"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for RadioSwitch
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"));
                //LabelText, LocalizableLabelText, TextOff, TextOn, LocalizableTextOff, LocalizableTextOn
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"));
                // RadioSwitch hides Text and LocalizableText and shows the four on/off text
                // properties: TextOff, TextOn, LocalizableTextOff and LocalizableTextOn.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Text",
                    new BrowsableAttribute(false)
                );
                // LocalizableText keeps its text dialog editor from SetCustomAttributes but leaves
                // the grid.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "LocalizableText",
                    new BrowsableAttribute(false)
                );
                // TextOff and TextOn are made visible explicitly. CheckBox and Key hide these same
                // names, so the visibility of a shared property name depends on the control.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "TextOff",
                    new BrowsableAttribute(true)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "TextOn",
                    new BrowsableAttribute(true)
                );
                // The localizable on/off texts also got TextDialogPropertyEditor from the generic
                // pass. Here they are also made visible.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "LocalizableTextOff",
                    new BrowsableAttribute(true)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "LocalizableTextOn",
                    new BrowsableAttribute(true)
                );
                // RadioSwitch takes the text initializer, like Switch.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // RadioSwitch gets the Integer VariableName filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for CheckBox
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"));
                //LabelText, LocalizableLabelText, TextOff, TextOn, SymbolOff, SymbolOn, LocalizableTextOff, LocalizableTextOn
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"));
                // CheckBox hides eight properties: Text, TextOff, TextOn, their three localizable
                // forms, SymbolOff and SymbolOn. That leaves the LabelText pair as the visible
                // text.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "Text",
                    new BrowsableAttribute(false)
                );
                // TextOff is hidden here although RadioSwitch shows it, which is why each control
                // spells out its own list.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "TextOff",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "TextOn",
                    new BrowsableAttribute(false)
                );
                // The localizable forms are hidden individually. Hiding the plain text property
                // does not carry over to them.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LocalizableText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LocalizableTextOff",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LocalizableTextOn",
                    new BrowsableAttribute(false)
                );
                // SymbolOff and SymbolOn already received SymbolDataTemplatePropertyEditor in
                // SetCustomAttributes. Hiding them here keeps that editor attached to the member
                // but takes it out of the property grid.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "SymbolOff",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "SymbolOn",
                    new BrowsableAttribute(false)
                );
                // The label pair is shown explicitly, like on Switch.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LabelText",
                    new BrowsableAttribute(true)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LocalizableLabelText",
                    new BrowsableAttribute(true)
                );
                // CheckBox uses the label initializer, consistent with keeping LabelText as its
                // visible text.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // CheckBox gets the Integer VariableName filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.CheckBox"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for RadioButton
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"));
                //LabelText, LocalizableLabelText, TextOff, TextOn, SymbolOff, SymbolOn, LocalizableTextOff, LocalizableTextOn
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"));
                // RadioButton hides the same eight properties as CheckBox. Unlike CheckBox, it
                // adds no explicit BrowsableAttribute(true) for LabelText and
                // LocalizableLabelText, so nothing in this table changes their visibility for
                // RadioButton.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "Text",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "TextOff",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "TextOn",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "LocalizableText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "LocalizableTextOff",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "LocalizableTextOn",
                    new BrowsableAttribute(false)
                );
                // The symbol editors from the generic pass stay attached, but these two properties
                // are hidden.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "SymbolOff",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "SymbolOn",
                    new BrowsableAttribute(false)
                );
                // RadioButton takes the label initializer, like CheckBox.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // RadioButton gets the Integer VariableName filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.RadioButton"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for Bar
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Bar"));
                // LowerUnitText, UpperUnitText, LowerLabelText, UpperLabelText, LocalizableLowerUnitText, LocalizableUpperUnitText, 
                // LocalizableLowerLabelText, LocalizableUpperLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Bar"));
                // Bar is filtered to Numeric variables. Bar's BarInitializer feature is registered
                // separately near the end of the getter, not here.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Bar"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                );
                // Custom attributes for Gauge
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Gauge"));
                //Labels[0].Text, Labels[1].Text, Labels[2].Text, Labels[3].Text, Labels[4].Text, LocalizableUnitText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Gauge"));
                // Gauge has no initializer feature in this table. It only gets the generic pass
                // and this Numeric filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Gauge"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                );
                // Custom attributes for Button
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Button"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Button"));
                // Button hides its label pair and, below, uses the text initializer, so its own
                // Text property is the one edited in the grid.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Button"), "LabelText",
                    new BrowsableAttribute(false)
                );
                // LocalizableLabelText keeps the text dialog editor from SetCustomAttributes but
                // is hidden.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Button"), "LocalizableLabelText",
                    new BrowsableAttribute(false)
                );
                // No VariableName filter is registered for Button in this getter. If Button has
                // that property, it only gets the generic variable editor and
                // DuplicateWithVariableSelectionAttribute from SetCustomAttributes.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Button"),
                    blder =>
                    {
                        // This is the text initializer for Button.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // Custom attributes for ToggleButton
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleButton"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleButton"));
                // ToggleButton matches Button (label pair hidden, text initializer) and
                // additionally filters VariableName to Integer.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "LabelText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "LocalizableLabelText",
                    new BrowsableAttribute(false)
                );
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleButton"),
                    blder =>
                    {
                        // This is the text initializer for ToggleButton.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // The Integer filter is what sets ToggleButton apart from Button in this table.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for Key
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"));
                //LabelText, LocalizableLabelText, TextOff, TextOn, LocalizableTextOff, LocalizableTextOn
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"));
                // Key hides six properties: the label pair, TextOff, TextOn and their localizable
                // forms.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "LabelText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "LocalizableLabelText",
                    new BrowsableAttribute(false)
                );
                // The on/off texts are hidden here, as on CheckBox and unlike RadioSwitch.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "TextOff",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "TextOn",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "LocalizableTextOff",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "LocalizableTextOn",
                    new BrowsableAttribute(false)
                );
                // Key takes the text initializer.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // Key gets the Integer VariableName filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Key"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for StatePresenter
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.StatePresenter"));
                // StatePresenter gets only the generic editors, default size and descriptions.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.StatePresenter"));
                // Custom attributes for Label
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Label"));
                // Text
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Label"));
                // The Label type is held in a local only to probe it. The registration below still
                // calls the resolver again with the same name.
                Type labelType = RaldeRenTypeResolver.GetType("RaldeRen.Controls.Label");
                // The null-conditional operator sends two cases past the TextMargin initializer:
                // Label not resolving, and Label having no public property named exactly
                // TextMargin. GetProperty matches the name case-sensitively, so a property spelled
                // with different casing is not found.
                if (labelType?.GetProperty("TextMargin") != null)
                {
                    // This is reached only when TextMargin exists, so the margin initializer is
                    // attached only to a Label that has that property.
                    builder.AddCallback(
                      RaldeRenTypeResolver.GetType("RaldeRen.Controls.Label"),
                      blder =>
                      {
                          // This registers TextMarginPropertyInitializer as a feature on the Label
                          // class.
                          blder.AddCustomAttributes(
                              new FeatureAttribute(typeof(TextMarginPropertyInitializer)));

                      });
                }
                // This second callback for Label is unconditional and adds
                // TextPropertyInitializer. When TextMargin exists, Label ends up with three
                // features from three separate callbacks: margin, text and the
                // DefaultSizeInitializer from SetCustomAttributes.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Label"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // Custom attributes for IndexLabel
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.IndexLabel"));
                // Text
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.IndexLabel"));
                // IndexLabel takes the text initializer, like Label, but has no TextMargin probe.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.IndexLabel"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // IndexLabel gets the Integer VariableName filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.IndexLabel"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for TextBlock
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextBlock"));
                // Text
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextBlock"));
                // TextBlock gets the text initializer and no variable filter.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.TextBlock"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // Custom attributes for NavigationButton
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationButton"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationButton"));
                // NavigationButton hides the label pair and uses the text initializer, like
                // Button.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationButton"), "LabelText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationButton"), "LocalizableLabelText",
                    new BrowsableAttribute(false)
                );
                // This is the text initializer for NavigationButton.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationButton"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // Custom attributes for NavigationRadioButton
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"));
                //LabelText, LocalizableLabelText, Text, LocalizableText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"));
                // NavigationRadioButton hides the label pair and explicitly shows Text and
                // LocalizableText.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "LabelText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "LocalizableLabelText",
                    new BrowsableAttribute(false)
                );
                // Text is shown explicitly here, which Button and NavigationButton do not do.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "Text",
                    new BrowsableAttribute(true)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "LocalizableText",
                    new BrowsableAttribute(true)
                );
                // This is the text initializer for NavigationRadioButton.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // NavigationRadioButton gets the Integer VariableName filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for NavigationToggleButton
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"));
                //LabelText, LocalizableLabelText, Text, LocalizableText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"));
                // NavigationToggleButton hides the label pair but, unlike NavigationRadioButton,
                // adds no explicit visibility for Text.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "LabelText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "LocalizableLabelText",
                    new BrowsableAttribute(false)
                );
                // This is the text initializer for NavigationToggleButton.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // NavigationToggleButton gets the Integer VariableName filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for Clock
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Clock"));
                // Clock gets only the generic pass.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Clock"));
                // Custom attributes for AlarmLine
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmLine"));
                // AlarmLine's AlarmLineInitializer feature is added later in the getter. Here it
                // only gets editors and descriptions.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmLine"));
                // Custom attributes for AlarmList
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmList"));
                // The same applies to AlarmList: its initializer is registered near the end.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmList"));
                // Custom attributes for ListBox
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBox"));
                // ListBox passes through SetCustomAttributes like the others. That method compares
                // the type against the resolved ListBox and ComboBox, so these two do not get
                // DuplicateWithVariableSelectionAttribute.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBox"));
                // ListBox still gets the variable editor and this Integer filter, even though it
                // is excluded from the duplicate attribute.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBox"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // NewItemTypesAttribute lists ListBoxItem as the type the designer offers when
                // adding to Items. ListBoxItem gets its ValuePropertyInitializer at the very end
                // of the getter.
                builder.AddCustomAttributes(
                   RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBox"), "Items",
                   new NewItemTypesAttribute(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBoxItem"))
                );
                // Custom attributes for ComboBox
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"));
                // ComboBox is handled like ListBox, with the extra settings below.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"));
                // IsDropDownOpen is hidden so the drop-down state is not offered as an editable
                // property.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"), "IsDropDownOpen",
                    new BrowsableAttribute(false)
                );
                // ComboBox uses the label initializer, unlike ListBox, which has no initializer
                // feature here.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // The Integer filter applies, and like ListBox there is no duplicate-with-variable
                // attribute.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Items offers ComboBoxItem. LanguageComboBox further down offers the same item
                // type.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"), "Items",
                    new NewItemTypesAttribute(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBoxItem"))
                );
                // Custom attributes for State
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.State"));
                // Custom attributes for SymbolState
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SymbolState"));
                // Custom attributes for Scale
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Scale"));
                // Scale gets the generic pass. State and SymbolState just above get
                // SetCustomAttributes only, with no descriptions.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Scale"));
                // Custom attributes for TimeScale
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TimeScale"));
                // TimeScale is treated the same as Scale.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TimeScale"));
                // Custom attributes for SetViewAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SetViewAction"));
                // ViewName, DesignTimeView, StartView
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SetViewAction"));
                // Custom attributes for CloseViewAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.CloseViewAction"));
                // CloseViewAction gets the generic pass, so any ViewName-style property it has
                // gets the view picker by name.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.CloseViewAction"));
                // Custom attributes for HideViewAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.HideViewAction"));
                // HideViewAction is treated the same. ShowDialogAction and CloseDialogAction,
                // next, only get descriptions, so they get neither name-based editors nor
                // DefaultSizeInitializer.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.HideViewAction"));
                // Custom attributes for ShowDialogAction
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ShowDialogAction"));
                // Custom attributes for CloseDialogAction
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.CloseDialogAction"));
                // Custom attributes for ResetBitAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ResetBitAction"));
                // ResetBitAction's VariableName is limited to Integer. SetBitAction and
                // ToggleBitAction get the same limit.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ResetBitAction"));
                // VariableName
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ResetBitAction"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for SetBitAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SetBitAction"));
                // SetBitAction gets the generic pass followed by the Integer filter.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SetBitAction"));
                // VariableName
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.SetBitAction"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for SetVariableAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SetVariableAction"));
                // SetVariableAction combines Numeric, Text and DateTime with bitwise OR of the
                // ItemDataTypeFilter flags, so one setting carries all three. The bit actions
                // around it accept only Integer.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SetVariableAction"));
                // VariableName
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.SetVariableAction"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric | ItemDataTypeFilter.Text | ItemDataTypeFilter.DateTime })
                );
                // Custom attributes for ToggleBitAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleBitAction"));
                // ToggleBitAction is configured like SetBitAction and ResetBitAction.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleBitAction"));
                // VariableName
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ToggleBitAction"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for IncrementVariableAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.IncrementVariableAction"));
                // Increment and decrement use Numeric rather than Integer, unlike the bit actions.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.IncrementVariableAction"));
                // VariableName
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.IncrementVariableAction"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                );
                // Custom attributes for DecrementVariableAction
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.DecrementVariableAction"));
                // DecrementVariableAction is configured like IncrementVariableAction.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.DecrementVariableAction"));
                // VariableName
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.DecrementVariableAction"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                );
                // Custom attributes for ChangeLanguageAction
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.ChangeLanguageAction"), "LCID",
                    new EditorAttribute(typeof(LanguagePropertyEditor), typeof(DialogPropertyEditor))
                );
                // Custom attributes for VerificationBehavior
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.VerificationBehavior"));
                //VerificationDialogViewName
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.VerificationBehavior"));
                // Custom attributes for TouchKeyboardButton
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.TouchKeyboardButton"),
                    new ToolboxBrowsableAttribute(false)
                );
                //RowSpan, ColSpan
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TouchKeyboardButton"));
                // Custom attributes for TouchKeyboard
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.TouchKeyboard"));
                // Custom attributes for TouchKeyboardToggleButton
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.TouchKeyboardToggleButton"),
                    new ToolboxBrowsableAttribute(false)
                );
                // Custom attributes for View
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.View"),
                    new ToolboxBrowsableAttribute(false)
                );
                // Custom attributes for SymbolPresenter
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SymbolPresenter"));
                //CheckedSymbol, UncheckedSymbol, UnknownSymbol
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.SymbolPresenter"));
                // Custom attributes for TrendCurve
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurve") != null)
                {
                    // This block runs only when TrendCurve resolves. TrendName and ArchiveName
                    // both open TrendDialogPropertyEditor. TrendCurve is never passed to
                    // SetCustomAttributes, so it gets no DefaultSizeInitializer and no name-based
                    // editors, only those listed here.
                    Type trendCurveType = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurve");
                    // TrendCurve names its trend through a dialog editor rather than free text.
                    builder.AddCustomAttributes(trendCurveType, "TrendName", new EditorAttribute(typeof(TrendDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    // ArchiveName shares the trend dialog editor with TrendName.
                    builder.AddCustomAttributes(trendCurveType, "ArchiveName", new EditorAttribute(typeof(TrendDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    // The container is resolved separately and may be absent even when TrendCurve
                    // exists, hence the nested check.
                    Type trendCurveContainer = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurveContainer");
                    if (trendCurveContainer != null)
                    {
                        // Curves in the container offers TrendCurve as its new item type.
                        builder.AddCustomAttributes(trendCurveContainer, "Curves", new NewItemTypesAttribute(trendCurveType));
                    }
                    // UnitClassName TrendCurvesContainerTimeSpan
                    Type trendCurvesContainerTimeSan = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurvesContainerTimeSpan");
                    // This only runs when TrendCurve resolved; a missing
                    // TrendCurvesContainerTimeSpan is skipped.
                    if (trendCurvesContainerTimeSan != null)
                    {
                        // TrendCurvesContainerTimeSpan also gets this same editor at the
                        // UnitClassName step of the TrendChart block when TrendChart resolves.
                        // With both charts present, that member carries the editor attribute from
                        // both places.
                        builder.AddCustomAttributes(trendCurvesContainerTimeSan, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    // IsManipulationEnabled TrendCurveManipulation
                    Type trendCurveManipulation = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurveManipulation");
                    // The manipulation type is optional like the container.
                    if (trendCurveManipulation != null)
                    {
                        // IsManipulationEnabled is hidden on TrendCurveManipulation.
                        builder.AddCustomAttributes(trendCurveManipulation, "IsManipulationEnabled", new BrowsableAttribute(false));
                    }
                    // Descriptions are added for TrendCurve only. The container and manipulation
                    // types in this block get none here.
                    SetAttributeDescriptions(builder, trendCurveType);
                }
                // Custom attributes for XYCurve
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurve") != null)
                {
                    // The XY types are resolved up front into locals so each one is looked up once
                    // within this block.
                    Type xyCurveType = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurve");
                    // XYCurveManipulation is optional; it is null-checked before use.
                    Type xyCurveManipulation = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurveManipulation");
                    // The container is used only when XYCurve also resolved, as checked below.
                    Type xyCurveContainer = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurveContainer");
                    // Each of the three axis containers is resolved independently and may be null.
                    Type xyCurvesContainerTimeSpan = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurvesContainerTimeSpan");
                    Type xyCurvesContainerNumeric = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurvesContainerNumeric");
                    Type xyCurvesContainerDateTime = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurvesContainerDateTime");
                    // These two locals hold the unit-class editor and its base type, reused for
                    // the three containers below.
                    Type dialogPropertyEditorUnitClass = typeof(UnitClassDialogPropertyEditor);
                    // DialogPropertyEditor is the second EditorAttribute argument, the base type
                    // of the editor, in every registration of this file.
                    Type dialogPropertyEditor = typeof(DialogPropertyEditor);
                    // The outer if already required XYCurve to resolve, so this branch runs
                    // whenever the block does.
                    if (xyCurveType != null)
                    {
                        // XYCurve's variable properties get the variable dialog without any
                        // ItemSelectionDialogSettings, unlike the XYCurveNumeric, XYCurveDateTime
                        // and XYCurveTimeSpan types in the XYChart block.
                        builder.AddCustomAttributes(xyCurveType, "TriggerVariableName",
                            new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // XVariableName gets the same variable dialog with no filter.
                        builder.AddCustomAttributes(xyCurveType, "XVariableName",
                            new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // YVariableName is treated like XVariableName.
                        builder.AddCustomAttributes(xyCurveType, "YVariableName",
                            new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // XYCurve's own declared properties get descriptions.
                        SetAttributeDescriptions(builder, xyCurveType);
                    }
                    // IsManipulationEnabled is hidden on XYCurveManipulation when that type
                    // exists.
                    if (xyCurveManipulation != null)
                    {
                        // This is the same as TrendCurveManipulation above.
                        builder.AddCustomAttributes(xyCurveManipulation, "IsManipulationEnabled", new BrowsableAttribute(false));
                    }
                    // Both types must resolve, since the container offers XYCurve as its only new
                    // item type.
                    if (xyCurveContainer != null && xyCurveType != null)
                    {
                        // Curves on XYCurveContainer creates XYCurve items.
                        builder.AddCustomAttributes(xyCurveContainer, "Curves", new NewItemTypesAttribute(xyCurveType));
                    }
                    // The UnitClassName editor is attached only to the containers that resolve.
                    if (xyCurvesContainerTimeSpan != null)
                    {
                        // The shared editor locals from above are used here.
                        builder.AddCustomAttributes(xyCurvesContainerTimeSpan, "UnitClassName", new EditorAttribute(dialogPropertyEditorUnitClass, dialogPropertyEditor));
                    }
                    if (xyCurvesContainerNumeric != null)
                    {
                        // The numeric container gets the same unit-class editor.
                        builder.AddCustomAttributes(xyCurvesContainerNumeric, "UnitClassName", new EditorAttribute(dialogPropertyEditorUnitClass, dialogPropertyEditor));
                    }
                    if (xyCurvesContainerDateTime != null)
                    {
                        // The DateTime container gets the same unit-class editor.
                        builder.AddCustomAttributes(xyCurvesContainerDateTime, "UnitClassName", new EditorAttribute(dialogPropertyEditorUnitClass, dialogPropertyEditor));
                    }
                }
                // Custom attributes for ChartMarker
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.ChartMarker") != null)
                {
                    // ChartMarker gets only a text dialog for LocalizableText. It is not passed to
                    // SetCustomAttributes or SetAttributeDescriptions, so it has no descriptions
                    // or default size.
                    Type chartMarkerType = RaldeRenTypeResolver.GetType("RaldeRen.Controls.ChartMarker");
                    //LocalizableText
                    builder.AddCustomAttributes(chartMarkerType, "LocalizableText", new EditorAttribute(typeof(TextDialogPropertyEditor), typeof(DialogPropertyEditor)));
                }
                // Custom attributes for TrendChart
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendChart") != null)
                {
                    // The outer if already required TrendChart, so trendChartType is non-null
                    // throughout this block.
                    Type trendChartType = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendChart");
                    // Each container is optional and checked before use.
                    Type trendCurvesContainerDateTime = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurvesContainerDateTime");
                    Type trendCurvesContainerTimeSpan = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurvesContainerTimeSpan");
                    Type trendCurvesContainerNumeric = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurvesContainerNumeric");
                    // The local trendCurveType here holds TrendCurve2, not TrendCurve. The earlier
                    // variable of the same name lived only inside the TrendCurve block, so the two
                    // do not clash.
                    Type trendCurveType = RaldeRenTypeResolver.GetType("RaldeRen.Controls.TrendCurve2");
                    // With DateTime and TimeSpan containers both resolved, CurvesContainers offers
                    // both. With only DateTime, it offers just that one. If DateTime is missing,
                    // CurvesContainers gets no NewItemTypesAttribute even when TimeSpan resolves.
                    // The Numeric container is not offered in any of these cases.
                    if (trendCurvesContainerTimeSpan != null && trendCurvesContainerDateTime != null)
                    {
                        // This offers two container types in the order DateTime then TimeSpan.
                        builder.AddCustomAttributes(trendChartType, "CurvesContainers", new NewItemTypesAttribute(
                            new Type[] { trendCurvesContainerDateTime, trendCurvesContainerTimeSpan }));
                    }
                    else if (trendCurvesContainerDateTime != null)
                    {
                        // This is the DateTime-only fallback when TimeSpan did not resolve.
                        builder.AddCustomAttributes(trendChartType, "CurvesContainers", new NewItemTypesAttribute(trendCurvesContainerDateTime));
                    }
                    // Each container offers TrendCurve2 for Curves, and only when both the
                    // container and TrendCurve2 resolved.
                    if (trendCurvesContainerDateTime != null && trendCurveType != null)
                    {
                        // The DateTime container creates TrendCurve2 items.
                        builder.AddCustomAttributes(trendCurvesContainerDateTime, "Curves", new NewItemTypesAttribute(trendCurveType));
                    }
                    if (trendCurvesContainerNumeric != null && trendCurveType != null)
                    {
                        // The numeric container gets Curves item types here even though
                        // CurvesContainers never lists it.
                        builder.AddCustomAttributes(trendCurvesContainerNumeric, "Curves", new NewItemTypesAttribute(trendCurveType));
                    }
                    if (trendCurvesContainerTimeSpan != null && trendCurveType != null)
                    {
                        // The TimeSpan container creates TrendCurve2 items.
                        builder.AddCustomAttributes(trendCurvesContainerTimeSpan, "Curves", new NewItemTypesAttribute(trendCurveType));
                    }
                    // Unit-class editors follow for each container that exists.
                    if (trendCurvesContainerDateTime != null)
                    {
                        // This is the UnitClassName editor for the DateTime container.
                        builder.AddCustomAttributes(trendCurvesContainerDateTime, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    if (trendCurvesContainerNumeric != null)
                    {
                        // This is the UnitClassName editor for the numeric container.
                        builder.AddCustomAttributes(trendCurvesContainerNumeric, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    if (trendCurvesContainerTimeSpan != null)
                    {
                        // This is the second registration point for TrendCurvesContainerTimeSpan's
                        // UnitClassName editor, alongside the one in the TrendCurve block.
                        builder.AddCustomAttributes(trendCurvesContainerTimeSpan, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    // TrendCurve2 gets four dialog editors explicitly, because it does not pass
                    // through SetCustomAttributes.
                    if (trendCurveType != null)
                    {
                        // These are the same trend editors as TrendCurve's.
                        builder.AddCustomAttributes(trendCurveType, "TrendName", new EditorAttribute(typeof(TrendDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        builder.AddCustomAttributes(trendCurveType, "ArchiveName", new EditorAttribute(typeof(TrendDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // LocalizableText opens the text dialog, matching what SetCustomAttributes
                        // would give a member of that name.
                        builder.AddCustomAttributes(trendCurveType, "LocalizableText", new EditorAttribute(typeof(TextDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // UnitClassName on the curve itself gets the unit-class editor.
                        builder.AddCustomAttributes(trendCurveType, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    // Descriptions come first for the chart, then for each resolved container and
                    // the curve type.
                    SetAttributeDescriptions(builder, trendChartType);
                    // Descriptions are added only for the containers that resolved.
                    if (trendCurvesContainerDateTime != null)
                    {
                        SetAttributeDescriptions(builder, trendCurvesContainerDateTime);
                    }
                    if (trendCurvesContainerNumeric != null)
                    {
                        SetAttributeDescriptions(builder, trendCurvesContainerNumeric);
                    }
                    if (trendCurvesContainerTimeSpan != null)
                    {
                        SetAttributeDescriptions(builder, trendCurvesContainerTimeSpan);
                    }
                    // This adds the curve's own declared properties.
                    if (trendCurveType != null)
                    {
                        SetAttributeDescriptions(builder, trendCurveType);
                    }
                }
                // Custom attributes for XYChart
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYChart") != null)
                {
                    // The outer if already required XYChart, so xyChartType is non-null inside
                    // this block.
                    Type xyChartType = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYChart");
                    // Three containers and three curve types are each resolved independently.
                    Type xyCurvesContainerNumeric = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurvesContainerNumeric");
                    Type xyCurvesContainerDateTime = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurvesContainerDateTime");
                    Type xyCurvesContainerTimeSpan = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurvesContainerTimeSpan");
                    // These are the curve variants by X/Y value kind; each is null-checked before
                    // its attributes.
                    Type xyCurveNumeric = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric");
                    Type xyCurveDateTime = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime");
                    Type xyCurveTimeSpan = RaldeRenTypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan");
                    // This branch always runs, because the outer if checked the same type.
                    if (xyChartType != null)
                    {
                        // CurvesContainers offers all three containers in the order Numeric,
                        // DateTime, TimeSpan.
                        builder.AddCustomAttributes(xyChartType, "CurvesContainers", new NewItemTypesAttribute(
                           new Type[] { xyCurvesContainerNumeric, xyCurvesContainerDateTime, xyCurvesContainerTimeSpan }));
                    }
                    if (xyCurvesContainerNumeric != null)
                    {
                        // Every container offers the same three curve types, so any curve kind can
                        // be added to any container.
                        builder.AddCustomAttributes(xyCurvesContainerNumeric, "Curves", new NewItemTypesAttribute(
                           new Type[] { xyCurveNumeric, xyCurveDateTime, xyCurveTimeSpan }));
                        // The numeric container gets the unit-class editor.
                        builder.AddCustomAttributes(xyCurvesContainerNumeric, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    if (xyCurvesContainerDateTime != null)
                    {
                        // The DateTime container gets the same three curve types.
                        builder.AddCustomAttributes(xyCurvesContainerDateTime, "Curves", new NewItemTypesAttribute(
                           new Type[] { xyCurveNumeric, xyCurveDateTime, xyCurveTimeSpan }));
                        // This is the unit-class editor for the DateTime container.
                        builder.AddCustomAttributes(xyCurvesContainerDateTime, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    if (xyCurvesContainerTimeSpan != null)
                    {
                        // The TimeSpan container gets the same three curve types.
                        builder.AddCustomAttributes(xyCurvesContainerTimeSpan, "Curves", new NewItemTypesAttribute(
                           new Type[] { xyCurveNumeric, xyCurveDateTime, xyCurveTimeSpan }));
                        // This is the unit-class editor for the TimeSpan container.
                        builder.AddCustomAttributes(xyCurvesContainerTimeSpan, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    // Each XY curve variable property gets two attributes in a row on the same
                    // member: the variable dialog editor, then an
                    // ItemSelectionDialogSettingsAttribute that carries its filter.
                    if (xyCurveNumeric != null)
                    {
                        // ElementCountVariableName opens the variable dialog.
                        builder.AddCustomAttributes(xyCurveNumeric, "ElementCountVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // The count variable is limited to Integer.
                        builder.AddCustomAttributes(xyCurveNumeric, "ElementCountVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveNumeric, "ElementOffsetVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // The offset variable is also Integer-only.
                        builder.AddCustomAttributes(xyCurveNumeric, "ElementOffsetVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveNumeric, "TriggerVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // The trigger variable is Integer-only.
                        builder.AddCustomAttributes(xyCurveNumeric, "TriggerVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveNumeric, "TriggerResponseVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // The trigger response variable is Integer-only as well.
                        builder.AddCustomAttributes(xyCurveNumeric, "TriggerResponseVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveNumeric, "XVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // XVariableName combines Numeric and DateTime with bitwise OR and adds
                        // ItemComplexFilter.Array, so the X setting names array variables of
                        // either kind.
                        builder.AddCustomAttributes(xyCurveNumeric, "XVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric | ItemDataTypeFilter.DateTime, ItemComplexFilter = ItemComplexFilter.Array }));
                        builder.AddCustomAttributes(xyCurveNumeric, "YVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // The numeric curve's Y axis names Numeric arrays only.
                        builder.AddCustomAttributes(xyCurveNumeric, "YVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric, ItemComplexFilter = ItemComplexFilter.Array }));
                        // This is the text dialog for the curve label.
                        builder.AddCustomAttributes(xyCurveNumeric, "LocalizableText", new EditorAttribute(typeof(TextDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // UnitClassName on the numeric curve gets the unit-class editor.
                        builder.AddCustomAttributes(xyCurveNumeric, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    // XYCurveDateTime repeats the XYCurveNumeric settings except for the Y filter.
                    if (xyCurveDateTime != null)
                    {
                        // The count, offset, trigger and response variables keep their Integer
                        // filters.
                        builder.AddCustomAttributes(xyCurveDateTime, "ElementCountVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        builder.AddCustomAttributes(xyCurveDateTime, "ElementCountVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveDateTime, "ElementOffsetVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        builder.AddCustomAttributes(xyCurveDateTime, "ElementOffsetVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveDateTime, "TriggerVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        builder.AddCustomAttributes(xyCurveDateTime, "TriggerVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveDateTime, "TriggerResponseVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        builder.AddCustomAttributes(xyCurveDateTime, "TriggerResponseVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveDateTime, "XVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // X accepts Numeric or DateTime arrays, the same as on the other two curve
                        // types.
                        builder.AddCustomAttributes(xyCurveDateTime, "XVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric | ItemDataTypeFilter.DateTime, ItemComplexFilter = ItemComplexFilter.Array }));
                        builder.AddCustomAttributes(xyCurveDateTime, "YVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // The Y axis of the DateTime curve names DateTime arrays only.
                        builder.AddCustomAttributes(xyCurveDateTime, "YVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.DateTime, ItemComplexFilter = ItemComplexFilter.Array }));
                        builder.AddCustomAttributes(xyCurveDateTime, "LocalizableText", new EditorAttribute(typeof(TextDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // This is the unit-class editor, as on the numeric curve.
                        builder.AddCustomAttributes(xyCurveDateTime, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    // XYCurveTimeSpan again repeats the pattern.
                    if (xyCurveTimeSpan != null)
                    {
                        builder.AddCustomAttributes(xyCurveTimeSpan, "ElementCountVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "ElementCountVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "ElementOffsetVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "ElementOffsetVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "TriggerVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // The trigger variable is Integer-only here too.
                        builder.AddCustomAttributes(xyCurveTimeSpan, "TriggerVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "TriggerResponseVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "TriggerResponseVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer }));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "XVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // The X setting is unchanged across all three curve types.
                        builder.AddCustomAttributes(xyCurveTimeSpan, "XVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric | ItemDataTypeFilter.DateTime, ItemComplexFilter = ItemComplexFilter.Array }));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "YVariableName", new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // YVariableName on the TimeSpan curve sets only ItemComplexFilter.Array
                        // and leaves ItemDataTypeFilter at its default. So, unlike the Numeric and
                        // DateTime curves, no data type is named for its Y axis.
                        builder.AddCustomAttributes(xyCurveTimeSpan, "YVariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemComplexFilter = ItemComplexFilter.Array }));
                        builder.AddCustomAttributes(xyCurveTimeSpan, "LocalizableText", new EditorAttribute(typeof(TextDialogPropertyEditor), typeof(DialogPropertyEditor)));
                        // This is the unit-class editor for the TimeSpan curve.
                        builder.AddCustomAttributes(xyCurveTimeSpan, "UnitClassName", new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor)));
                    }
                    // Descriptions are added for the chart first, then for each resolved container
                    // and curve type.
                    if (xyChartType != null)
                    {
                        // This adds the chart's own declared properties.
                        SetAttributeDescriptions(builder, xyChartType);
                    }
                    if (xyCurvesContainerDateTime != null)
                    {
                        // The DateTime container comes first here, unlike the attribute order
                        // above. The order does not affect the result, since each call covers a
                        // different type.
                        SetAttributeDescriptions(builder, xyCurvesContainerDateTime);
                    }
                    if (xyCurvesContainerNumeric != null)
                    {
                        SetAttributeDescriptions(builder, xyCurvesContainerNumeric);
                    }
                    if (xyCurvesContainerTimeSpan != null)
                    {
                        SetAttributeDescriptions(builder, xyCurvesContainerTimeSpan);
                    }
                    if (xyCurveDateTime != null)
                    {
                        // These are descriptions for the curve variants that resolved.
                        SetAttributeDescriptions(builder, xyCurveDateTime);
                    }
                    if (xyCurveNumeric != null)
                    {
                        SetAttributeDescriptions(builder, xyCurveNumeric);
                    }
                    if (xyCurveTimeSpan != null)
                    {
                        SetAttributeDescriptions(builder, xyCurveTimeSpan);
                    }
                }
                // Custom attributes for LanguageChangeRadioButton
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"));
                //LabelText, LocalizableLabelText, Text, LocalizableText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"));
                // LanguageChangeRadioButton mirrors NavigationRadioButton: label pair hidden, Text
                // pair shown, text initializer and an Integer filter.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "LabelText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "LocalizableLabelText",
                    new BrowsableAttribute(false)
                );
                // Text is shown explicitly, like on NavigationRadioButton.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "Text",
                    new BrowsableAttribute(true)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "LocalizableText",
                    new BrowsableAttribute(true)
                );
                // This is the text initializer for the language radio button.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // The Integer VariableName filter is followed below by the language editor for
                // LCID.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for LCID
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "LCID",
                    new EditorAttribute(typeof(LanguagePropertyEditor), typeof(DialogPropertyEditor))
                );
                // Custom attributes for LanguageChangeSwitch
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"));
                // LanguageChangeSwitch hides the label pair and uses the text initializer. Its
                // LCID gets the language editor below.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "LabelText",
                    new BrowsableAttribute(false)
                );
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "LocalizableLabelText",
                    new BrowsableAttribute(false)
                );
                // This is the text initializer for the language switch.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(TextPropertyInitializer)));

                    });
                // The Integer filter applies, as on the other switch controls.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for LCID
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "LCID",
                    new EditorAttribute(typeof(LanguagePropertyEditor), typeof(DialogPropertyEditor))
                );
                // Custom attributes for GroupBox
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.GroupBox"));
                //Header
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.GroupBox"));
                // GroupBox hides Header itself. If GroupBox declares LocalizableHeaderText, that
                // property keeps the text dialog from SetCustomAttributes.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.GroupBox"), "Header",
                    new BrowsableAttribute(false)
                );
                // HeaderTextPropertyInitializer is one of three features GroupBox receives.
                // DefaultSizeInitializer comes from SetCustomAttributes and GroupBoxInitializer
                // from the callback near the end.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.GroupBox"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(HeaderTextPropertyInitializer)));

                    });
                // Custom attributes for DateTimeVarOut
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"));
                // DateTimeVarOut restricts VariableName to DateTime variables.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.DateTime })
                );
                // This is the label initializer for the DateTime output.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // Custom attributes for DateTimeVarIn
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"));
                //LabelText, LocalizableLabelText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"));
                // DateTimeVarIn uses the same DateTime filter as DateTimeVarOut.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.DateTime })
                );
                // This is the label initializer for the DateTime input.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // Custom attributes for PictureBox
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PictureBox"));
                // PictureBox gets the generic pass.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PictureBox"));
                // PictureBox's VariableName is limited to Integer.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.PictureBox"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Integer })
                );
                // Custom attributes for UpDownNumericVarIn
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.UpDownNumericVarIn"));
                //LabelText, LocalizableLabelText, LowerUnitText, UpperUnitText, LocalizableLowerUnitText, LocalizableUpperUnitText
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.UpDownNumericVarIn"));
                // UpDownNumericVarIn uses the Numeric filter like NumericVarIn.
                builder.AddCustomAttributes(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.UpDownNumericVarIn"), "VariableName",
                    new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                );
                // This is the label initializer for the up/down input.
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.UpDownNumericVarIn"),
                    blder =>
                    {
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                    });
                // Custom attributes for PanoramaNavigation
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PanoramaNavigation"));
                // PanoramaNavigation gets only the generic pass.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PanoramaNavigation"));
                // Custom attributes for PanoramaRegion
                SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PanoramaRegion"));
                // PanoramaRegion is treated the same.
                SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PanoramaRegion"));
                // Custom attributes for Wheel
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.Wheel") != null)
                {
                    // Wheel is optional and configured only when it resolves.
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Wheel"));
                    // These are descriptions for Wheel's declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Wheel"));
                    // Wheel's VariableName is limited to Numeric.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.Wheel"), "VariableName",
                        new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                    );
                }
                // Custom attributes for Quadrangle
                if (RaldeRenTypeResolver.GetType("RaldeRen.Shapes.Quadrangle") != null)
                {
                    // Quadrangle lives in the Shapes namespace, unlike every other resolved name
                    // here. Its initializer is registered under the same null check near the end.
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Shapes.Quadrangle"));
                    // These are descriptions for Quadrangle's declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Shapes.Quadrangle"));
                }
                // Slider is optional.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.Slider") != null)
                {
                    // Custom attributes for Slider
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Slider"));
                    // These are descriptions for Slider's declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.Slider"));
                    // Slider's VariableName is limited to Numeric.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.Slider"), "VariableName",
                        new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                    );
                }
                // RangeSlider's variable properties are named LowerVariableName and
                // UpperVariableName. They do not match the exact "VariableName" rule in
                // SetCustomAttributes, so both their editors and their filters are set here.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider") != null)
                {
                    // Custom attributes for RangeSlider
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider"));
                    // These are descriptions for RangeSlider's declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider"));
                    // LowerVariableName gets the variable dialog editor.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider"), "LowerVariableName",
                        new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                    // UpperVariableName gets the same editor.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider"), "UpperVariableName",
                        new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                    // The lower bound variable is limited to Numeric.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider"), "LowerVariableName",
                        new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                    );
                    // The upper bound variable matches the lower bound's Numeric filter.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.RangeSlider"), "UpperVariableName",
                        new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                    );
                }
                // NavigationContainer is optional.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer") != null)
                {
                    // Custom attributes for NavigationContainer
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"));
                    // These are descriptions for its declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"));
                    // Items offers NavigationContainerItem, which is configured in the next block.
                    builder.AddCustomAttributes(
                       RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "Items",
                       new NewItemTypesAttribute(RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"))
                    );
                    // BottomViewName is outside the view-name list in SetCustomAttributes, so its
                    // view picker is assigned only here.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "BottomViewName",
                        new EditorAttribute(typeof(ViewNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                    // RegionName and ContextRegionName also match the generic rule in
                    // SetCustomAttributes, which already assigned this editor if
                    // NavigationContainer has them. DynamicRegionName falls outside that list and
                    // is covered only here.
                    builder.AddCustomAttributes(
                       RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "RegionName",
                       new EditorAttribute(typeof(RegionNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                   );
                    // DynamicRegionName gets the region picker only through this explicit call.
                    builder.AddCustomAttributes(
                       RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "DynamicRegionName",
                       new EditorAttribute(typeof(RegionNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                   );
                    // ContextRegionName is registered again explicitly with the same editor the
                    // name rule gives it.
                    builder.AddCustomAttributes(
                       RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainer"), "ContextRegionName",
                       new EditorAttribute(typeof(RegionNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                   );
                }
                // NavigationContainerItem is optional.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem") != null)
                {
                    // Custom attributes for NavigationContainerItem
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"));
                    // These are descriptions for its declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"));
                    // All four names set below, RegionName, ViewName, ContextRegionName and
                    // ContextViewName, also appear in the generic name lists of
                    // SetCustomAttributes.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"), "RegionName",
                        new EditorAttribute(typeof(RegionNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                    // ViewName gets the view picker.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"), "ViewName",
                        new EditorAttribute(typeof(ViewNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                    // ContextRegionName gets the region picker.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"), "ContextRegionName",
                        new EditorAttribute(typeof(RegionNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                    // ContextViewName gets the view picker.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"), "ContextViewName",
                        new EditorAttribute(typeof(ViewNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                // NotificationItem is optional and gets only the generic pass.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.NotificationItem") != null)
                {
                    // Custom attributes for NotificationItem
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NotificationItem"));
                    // These are descriptions for NotificationItem's declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.NotificationItem"));
                }

                // AlarmNotificationItem is handled the same way.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem") != null)
                {
                    // Custom attributes for AlarmNotificationItem
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem"));
                    // These are descriptions for AlarmNotificationItem's declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem"));
                }
                // LanguageComboBox is optional.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageComboBox") != null)
                {
                    //Custom attributes for LanguageComboBox
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"));
                    // These are descriptions for its declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"));
                    // Items offers ComboBoxItem, the same item type as ComboBox.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"), "Items",
                        new NewItemTypesAttribute(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBoxItem"))
                    );
                }
                // PieChart is optional and offers PieSegment for Items.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart") != null)
                {
                    //Custom attributes for PieChart
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart"));
                    // These are descriptions for PieChart's declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart"));
                    // PieSegment is configured in its own block just below.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart"), "Items",
                        new NewItemTypesAttribute(RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment"))
                    );
                    // PieChart receives two features from two callbacks: PieChartInitializer here
                    // and LabelTextPropertyInitializer next.
                    builder.AddCallback(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart"),
                        blder =>
                        {
                            // This registers PieChartInitializer.
                            blder.AddCustomAttributes(
                                new FeatureAttribute(typeof(PieChartInitializer)));

                        });
                    // This is a separate callback for the label initializer on the same type.
                    builder.AddCallback(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart"),
                        blder =>
                        {
                            // This is the label initializer for PieChart.
                            blder.AddCustomAttributes(
                                new FeatureAttribute(typeof(LabelTextPropertyInitializer)));

                        });
                }
                // PieSegment is optional.
                if (RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment") != null)
                {
                    //Custom attributes for PieSegment
                    SetCustomAttributes(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment"));
                    // These are descriptions for PieSegment's declared properties.
                    SetAttributeDescriptions(builder, RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment"));
                    // Each segment's VariableName is limited to Numeric.
                    builder.AddCustomAttributes(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment"), "VariableName",
                        new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.Numeric })
                    );
                    // PieSegment gets PieSegmentInitializer and, in a second callback, the text
                    // initializer.
                    builder.AddCallback(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment"),
                        blder =>
                        {
                            // This registers PieSegmentInitializer.
                            blder.AddCustomAttributes(
                                new FeatureAttribute(typeof(PieSegmentInitializer)));

                        });
                    // This is a separate callback for the text initializer.
                    builder.AddCallback(
                        RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment"),
                        blder =>
                        {
                            // This is the text initializer for PieSegment.
                            blder.AddCustomAttributes(
                                new FeatureAttribute(typeof(TextPropertyInitializer)));

                        });
                }
                // Custom attribute initializer for Bar
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.Bar"),
                    blder =>
                    {
                        // Bar's initializer is registered here without a null check. Quadrangle's,
                        // just below, is guarded.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(BarInitializer)));

                    });
                // Custom attribute initializer for AlarmLine
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmLine"),
                    blder =>
                    {
                        // This is AlarmLine's own initializer, added on top of the default size
                        // feature.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(AlarmLineInitializer)));

                    });
                // Custom attribute initializer for AlarmList
				builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmList"),
                    blder =>
                    {
                        // This is AlarmList's own initializer.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(AlarmListInitializer)));

                    });
                // Custom attribute initializer for GroupBox
                builder.AddCallback(
                    RaldeRenTypeResolver.GetType("RaldeRen.Controls.GroupBox"),
                    blder =>
                    {
                        // This is the third feature for GroupBox, after DefaultSizeInitializer and
                        // HeaderTextPropertyInitializer.
                        blder.AddCustomAttributes(
                            new FeatureAttribute(typeof(GroupBoxInitializer)));

                    });
                // Custom attribute initializer for Quadrangle
                if (RaldeRenTypeResolver.GetType("RaldeRen.Shapes.Quadrangle") != null)
                {
                    // Quadrangle's initializer is registered only when the type resolves, matching
                    // its configuration block above.
                    builder.AddCallback(
                        RaldeRenTypeResolver.GetType("RaldeRen.Shapes.Quadrangle"),
                        blder =>
                        {
                            // This registers QuadrangleInitializer.
                            blder.AddCustomAttributes(
                                new FeatureAttribute(typeof(QuadrangleInitializer)));

                        });
                }
                // ListBoxItem is never passed to SetCustomAttributes. Its only metadata in this
                // table is this ValuePropertyInitializer feature and its role as the new item type
                // for ListBox.Items.
                builder.AddCallback(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBoxItem"), blder => blder.AddCustomAttributes(new FeatureAttribute(typeof(ValuePropertyInitializer))));
                // ComboBoxItem gets the same feature and serves as the new item type for both
                // ComboBox and LanguageComboBox.
                builder.AddCallback(RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBoxItem"), blder => blder.AddCustomAttributes(new FeatureAttribute(typeof(ValuePropertyInitializer))));
                // CreateTable turns everything gathered into the AttributeTable. The callbacks
                // registered above run later, when the designer requests metadata for their types.
                return builder.CreateTable();
            }
        }

        /// <summary>
        /// Gives one control type its generic design-time setup. First it registers
        /// DefaultSizeInitializer through a deferred callback. Then it walks every public property,
        /// including inherited ones, and attaches editors or visibility by property name alone.
        /// Three independent checks apply per property: Content is hidden; one name list picks a
        /// dialog editor; ValidationRules or UnitClassName get their own attribute. Because
        /// matching is by name, a property named for example ViewName gets the view picker on every
        /// type passed here.
        /// </summary>
        private void SetCustomAttributes(AttributeTableBuilder builder, Type type)
        {
            // A null type returns without doing anything, so callers can pass an unresolved
            // optional control without a check.
            if (type == null)
            {
                // Nothing is registered for an unresolved type, not even the size feature.
                return;
            }
            // Every type passed in gets DefaultSizeInitializer, which is why the control types
            // skipped here (the item types, the chart curves and containers, ChartMarker, View,
            // ShowDialogAction and others) have no default size feature in this table.
            builder.AddCallback(type,
                blder =>
                {
                    // The callback builder is bound to the type, so the feature attaches to the
                    // class itself.
                    blder.AddCustomAttributes(
                        new FeatureAttribute(typeof(DefaultSizeInitializer)));
                });
            // Custom editors and templates
            foreach (PropertyInfo property in type.GetProperties().ToList())
            {
                // This check stands outside the if/else-if chain below. A property named Content
                // is hidden, and the chain still runs for it, although no name in the chain
                // matches Content.
                if (property.Name.Equals("Content"))
                {
                    // Content is hidden on every passed type that exposes it, including one
                    // inherited from a base class.
                    builder.AddCustomAttributes(type, property.Name,
                        new BrowsableAttribute(false)
                    );
                }
                // These fourteen names, mostly the Localizable family plus DescriptionText, all
                // get the text dialog. String comparison is exact and case-sensitive.
                if (property.Name.Equals("LocalizableLabelText") || property.Name.Equals("LocalizableTextOn") || property.Name.Equals("LocalizableTextOff") || property.Name.Equals("LocalizableText")
                         || property.Name.Equals("LocalizableFormatString") || property.Name.Equals("LocalizableUnitText") || property.Name.Equals("LocalizableHeaderText")
                         || property.Name.Equals("DescriptionText") || property.Name.Equals("LocalizableWatermarkText") || property.Name.Equals("LocalizableLowerUnitText")
                         || property.Name.Equals("LocalizableLowerLabelText") || property.Name.Equals("LocalizableUpperUnitText") || property.Name.Equals("LocalizableUpperLabelText")
                         || property.Name.Equals("LocalizableLegendText"))
                {
                    // This is the text dialog editor for the localizable names.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(TextDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                else if (property.Name.Equals("VariableName"))
                {
                    // VariableName gets the variable picker. The getter often adds an
                    // ItemSelectionDialogSettingsAttribute to the same member afterwards.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(VariableNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                    // Duplicate with variable selection (only for controls that bind directly to a single variable)
                    if (type != RaldeRenTypeResolver.GetType("RaldeRen.Controls.ListBox") && type != RaldeRenTypeResolver.GetType("RaldeRen.Controls.ComboBox"))
                    {
                        // This is a type-level attribute, because no member name is passed. For
                        // example, TextVarIn, if it has VariableName, gets one
                        // DuplicateWithVariableSelectionAttribute naming VariableName; ListBox and
                        // ComboBox get none.
                        builder.AddCustomAttributes(type, new DuplicateWithVariableSelectionAttribute("VariableName", null));
                    }
                }
                else if (property.Name.Equals("AuthorizationRight") || property.Name.Equals("AcknowledgeAllRightName") || property.Name.Equals("AcknowledgeRightName"))
                {
                    // The right-related property names share one rights editor.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(RightDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                else if (property.Name.Equals("RegionName") || property.Name.Equals("ContextRegionName"))
                {
                    // RegionName and ContextRegionName open the region picker.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(RegionNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                else if (property.Name.Equals("ViewName") || property.Name.Equals("DesignTimeView") || property.Name.Equals("StartView") || property.Name.Equals("ViewNameChecked")
                         || property.Name.Equals("ViewNameUnchecked") || property.Name.Equals("DialogName") || property.Name.Equals("VerificationDialogViewName")
                         || property.Name.Equals("ContextViewName"))
                {
                    // These eight names open the view picker. Besides view-named properties they
                    // include DialogName and VerificationDialogViewName.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(ViewNameDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                else if (property.Name.Equals("FormatTime"))
                {
                    // FormatTime, FormatDate and DateTimeMode all open the same
                    // DateTimeFormatDialogPropertyEditor through three separate branches.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(DateTimeFormatDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                else if (property.Name.Equals("FormatDate"))
                {
                    // FormatDate uses the same editor as FormatTime.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(DateTimeFormatDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                else if (property.Name.Equals("DateTimeMode"))
                {
                    // DateTimeMode uses the same editor as well.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(DateTimeFormatDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                else if (property.Name.Equals("Symbol") || property.Name.Equals("InvertedSymbol") || property.Name.Equals("SymbolOff") || property.Name.Equals("SymbolOn"))
                {
                    // Symbol, InvertedSymbol, SymbolOff and SymbolOn get the symbol template
                    // editor, even where the getter later hides them, as on CheckBox and
                    // RadioButton.
                    builder.AddCustomAttributes(type,  property.Name,
                        new EditorAttribute(typeof(SymbolDataTemplatePropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                else if (property.Name.Equals("ImageSource") || property.Name.Equals("Image"))
                {
                    // ImageSource and Image open the image editor.
                    builder.AddCustomAttributes(type,  property.Name,
                        new EditorAttribute(typeof(ImageSourcePropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
                // This second chain is independent of the first. It starts over with if, though no
                // name appears in both chains.
                if (property.Name.Equals("ValidationRules"))
                {
                    // ValidationRules offers three rule types, each resolved by name at the time
                    // this runs.
                    builder.AddCustomAttributes(type, property.Name,
                        new NewItemTypesAttribute(new Type[]{
                            RaldeRenTypeResolver.GetType("RaldeRen.ValidationRules.LengthValidationRule"),
                            RaldeRenTypeResolver.GetType("RaldeRen.ValidationRules.MinMaxValueValidationRule"),
                            RaldeRenTypeResolver.GetType("RaldeRen.ValidationRules.StringRangeValidationRule") })
                    );
                }
                else if (property.Name.Equals("UnitClassName"))
                {
                    // The chart containers and curves do not pass through this method, which is
                    // why the getter adds their UnitClassName editors itself.
                    builder.AddCustomAttributes(type, property.Name,
                        new EditorAttribute(typeof(UnitClassDialogPropertyEditor), typeof(DialogPropertyEditor))
                    );
                }
            }
        }

        /// <summary>
        /// Attaches a DescriptionAttribute to each public property that the given type declares
        /// itself. The text comes from GetDescription, falling back to the type and property name
        /// when the XML has no summary. Inherited properties are skipped, so base types need their
        /// own call.
        /// </summary>
        private void SetAttributeDescriptions(AttributeTableBuilder builder, Type type)
        {
            // A null type returns at once, which lets unresolved optional types pass through
            // unguarded.
            if (type == null)
            {
                // Nothing is described for an unresolved type.
                return;
            }
            // GetProperties returns public properties including inherited ones; the filter below
            // narrows them.
            foreach (PropertyInfo property in type.GetProperties().ToList())
            {
                // A property counts only when it is declared on exactly this type and that type is
                // public. IsPublic is false for nested types, so properties declared on a nested
                // type are skipped.
                if (property.DeclaringType.IsPublic && property.DeclaringType.Equals(type))
                {
                    // Set Description from attribute documentation
                    string str = GetDescription(string.Format("P:{0}.{1}", type.FullName, property.Name));
                    // A null result (no XML file or no matching entry) and an empty summary both
                    // fall back to the name.
                    if (string.IsNullOrEmpty(str))
                    {
                        // For a non-generic type, ToString gives its full name. For example, Text
                        // on RaldeRen.Controls.Label gets the description
                        // "RaldeRen.Controls.Label.Text".
                        str = (type.ToString() + "." + property.Name);
                    }
                    // Each described property gets exactly one DescriptionAttribute from this
                    // call.
                    builder.AddCustomAttributes(type, property.Name, new DescriptionAttribute(str));
                }
            }
        }

        /// <summary>
        /// Loads the culture-specific XML documentation into viewWPFDescriptions the first time it
        /// can. It needs a current culture and an existing file, and does nothing once the field is
        /// set.
        /// </summary>
        private void LoadXMLDescriptionFile()
        {
            // Once loaded, the XML is kept for the life of this instance. A later change of
            // culture does not reload it.
            if (viewWPFDescriptions == null)
            {
                // Without a current culture no file is tried, and every description falls back to
                // the type and property name.
                if (ProjectInfoLocator.Instance.CurrentCulture != null)
                {
                    // The path climbs one level above the assembly file itself, so "\..\" turns
                    // "C:\X\Design.dll" into "C:\X\de-DE\SybeRen.View.WPF.xml" for culture name
                    // "de-DE"; the XML is looked up in a culture-named folder beside the assembly.
                    var path = System.Reflection.Assembly.GetExecutingAssembly().Location + string.Format("\\..\\{0}\\SybeRen.View.WPF.xml", ProjectInfoLocator.Instance.CurrentCulture.Name);
                    // A missing file leaves the field null, so the next GetDescription call checks
                    // for it again.
                    if (File.Exists(path))
                    {
                        // XElement.Load parses the whole file. A malformed file makes it throw,
                        // and that exception leaves through GetDescription and the AttributeTable
                        // getter.
                        viewWPFDescriptions = XElement.Load(path);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the summary text for one documentation member name, such as
        /// "P:RaldeRen.Controls.Label.Text", or null when no XML is loaded or no entry matches.
        /// Each call loads the XML first if needed and then scans all member elements.
        /// </summary>
        private string GetDescription(string descriptionName)
        {
            // Loading happens here, on the first description request, rather than when the object
            // is created.
            LoadXMLDescriptionFile();
            // Without a loaded file the method skips the search and returns null.
            if (viewWPFDescriptions != null)
            {
                // XML documentation entries are matched by their exact "name" attribute, such as
                // "P:RaldeRen.Controls.Label.Text"; only the first match is used, so a duplicate
                // entry is ignored.
                return viewWPFDescriptions.Descendants("member")
                         .Where(member => member.Attribute("name").Value.Equals(descriptionName))
                         .Select(member => member.Element("summary").Value)
                         .FirstOrDefault();
            }
            // Callers treat this null like an empty summary and use the name fallback.
            return null;            
        }
    }
}
