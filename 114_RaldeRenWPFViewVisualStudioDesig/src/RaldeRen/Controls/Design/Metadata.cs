/*
 * Builds the design-time metadata for the control library. The designer reads the AttributeTable
 * property, which fills one AttributeTableBuilder with attributes keyed by type-name strings and
 * returns the finished table. Many control types first pass through SetCustomAttributes, which
 * gives them a default-size initializer, a hidden Content property and dialog editors for a fixed
 * list of property names. The getter then adds per-type extras: Browsable flags, more initializer
 * features, collection item types and selection-dialog filters. Types registered without
 * SetCustomAttributes get only the attributes written out for them, and no state is kept between
 * reads.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using RaldeRen.WPF.View.VisualStudio.Design;

namespace RaldeRen.Controls.Design
{
    /// <summary>
    /// Implements IProvideAttributeTable, the hook through which the designer extensibility
    /// framework obtains metadata. The class has no fields, so an instance carries nothing from one
    /// read of AttributeTable to the next.
    /// </summary>
    public class Metadata : IProvideAttributeTable
    {
        #region IProvideAttributeTable Members

        /// <summary>
        /// Types are named by strings rather than typeof expressions, so nothing here binds to the
        /// control classes at compile time. A misspelled type or property name still compiles.
        /// </summary>
        public Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.AttributeTable AttributeTable
        {
            // Each read allocates a fresh builder and returns a fresh table. Within each control's
            // block, the shared registration through SetCustomAttributes comes first and the
            // type-specific lines follow, which keeps everything for one type together.
            get
            {

                // All registrations go into this one builder. The type-name strings must match the
                // full names of the control classes exactly, including the namespace; Quadrangle
                // lives under RaldeRen.Shapes rather than RaldeRen.Controls.
                var builder = new AttributeTableBuilder();
                // After this call, TextVarIn's VariableName already carries the
                // VariableNameDialogPropertyEditor. The next two lines add a label initializer and
                // a selection filter on top of that.
                SetCustomAttributes(builder, "RaldeRen.Controls.TextVarIn");
                // AddCallback defers the attribute until the designer needs TextVarIn's metadata.
                // The FeatureAttribute attaches LabelTextPropertyInitializer as a feature.
                // Together with the DefaultSizeInitializer from SetCustomAttributes, the type ends
                // up with two initializer features.
                builder.AddCallback("RaldeRen.Controls.TextVarIn", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.LabelTextPropertyInitializer))));
                // Puts ItemDataTypeFilter.UnlimitedString into the selection-dialog settings for
                // TextVarIn's VariableName. This attribute and the editor attribute from
                // SetCustomAttributes are different attribute types on the same property, so both
                // are present.
                builder.AddCustomAttributes("RaldeRen.Controls.TextVarIn", "VariableName", new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedString }));

                // NumericVarIn gets the same defaults and label initializer as TextVarIn, but no
                // ItemSelectionDialogSettingsAttribute on VariableName. Its variable dialog
                // therefore has no data-type filter set here.
                SetCustomAttributes(builder, "RaldeRen.Controls.NumericVarIn");
                builder.AddCallback("RaldeRen.Controls.NumericVarIn", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.LabelTextPropertyInitializer))));
                // NumericTextBox is a different type from NumericVarIn. It gets only
                // ToolboxBrowsableAttribute(false), which keeps it off the toolbox, and none of
                // the shared defaults from SetCustomAttributes.
                builder.AddCustomAttributes("RaldeRen.Controls.NumericTextBox", new ToolboxBrowsableAttribute(false));

                // PasswordVarIn follows the NumericVarIn pattern: shared defaults plus
                // LabelTextPropertyInitializer, with no filter on VariableName.
                SetCustomAttributes(builder, "RaldeRen.Controls.PasswordVarIn");
                builder.AddCallback("RaldeRen.Controls.PasswordVarIn", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.LabelTextPropertyInitializer))));

                // VariableBaseControl and VariableBaseContentControl receive only the shared
                // bundle. They have no Browsable changes and no initializer beyond the
                // default-size one.
                SetCustomAttributes(builder, "RaldeRen.Controls.VariableBaseControl");
                SetCustomAttributes(builder, "RaldeRen.Controls.VariableBaseContentControl");

                // The output controls NumericVarOut and TextVarOut reuse the label initializer
                // that the input controls use, written here by its short name through the using
                // directive.
                SetCustomAttributes(builder, "RaldeRen.Controls.NumericVarOut");
                builder.AddCallback("RaldeRen.Controls.NumericVarOut", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(LabelTextPropertyInitializer))));

                SetCustomAttributes(builder, "RaldeRen.Controls.TextVarOut");
                builder.AddCallback("RaldeRen.Controls.TextVarOut", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(LabelTextPropertyInitializer))));

                // Region, like Bar, Gauge and several others below, gets nothing beyond the
                // SetCustomAttributes bundle.
                SetCustomAttributes(builder, "RaldeRen.Controls.Region");

                // Switch hides its Text pair and explicitly marks its LabelText pair browsable.
                // Hidden and shown properties are always handled in matching plain/Localizable
                // pairs, so the grid never shows one half of a pair.
                SetCustomAttributes(builder, "RaldeRen.Controls.Switch");
                // LocalizableText still receives the TextDialogPropertyEditor from
                // SetCustomAttributes. This line only keeps the property out of the property grid.
                builder.AddCustomAttributes("RaldeRen.Controls.Switch", "Text", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.Switch", "LocalizableText", new BrowsableAttribute(false));
                // BrowsableAttribute(true) is added explicitly for LabelText and
                // LocalizableLabelText. These are the only label properties SetCustomAttributes
                // touches, and it adds no Browsable attribute to them.
                builder.AddCustomAttributes("RaldeRen.Controls.Switch", "LabelText", new BrowsableAttribute(true));
                builder.AddCustomAttributes("RaldeRen.Controls.Switch", "LocalizableLabelText", new BrowsableAttribute(true));
                // Switch gets TextPropertyInitializer instead of LabelTextPropertyInitializer. Its
                // only initializer features are this one and the default-size one.
                builder.AddCallback("RaldeRen.Controls.Switch", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                // RadioSwitch hides the Text pair and shows four on/off text properties.
                // LocalizableTextOn and LocalizableTextOff already carry the text dialog editor
                // from SetCustomAttributes.
                SetCustomAttributes(builder, "RaldeRen.Controls.RadioSwitch");
                builder.AddCustomAttributes("RaldeRen.Controls.RadioSwitch", "Text", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioSwitch", "LocalizableText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioSwitch", "TextOff", new BrowsableAttribute(true));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioSwitch", "TextOn", new BrowsableAttribute(true));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioSwitch", "LocalizableTextOff", new BrowsableAttribute(true));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioSwitch", "LocalizableTextOn", new BrowsableAttribute(true));
                builder.AddCallback("RaldeRen.Controls.RadioSwitch", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                // CheckBox hides eight properties: the Text, TextOn and TextOff pairs and both
                // Symbol properties. It shows only the LabelText pair, and its initializer is the
                // label one.
                SetCustomAttributes(builder, "RaldeRen.Controls.CheckBox");
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "Text", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "TextOff", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "TextOn", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "LocalizableText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "LocalizableTextOff", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "LocalizableTextOn", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "SymbolOff", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "SymbolOn", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "LabelText", new BrowsableAttribute(true));
                builder.AddCustomAttributes("RaldeRen.Controls.CheckBox", "LocalizableLabelText", new BrowsableAttribute(true));
                builder.AddCallback("RaldeRen.Controls.CheckBox", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(LabelTextPropertyInitializer))));

                // RadioButton hides the same eight properties as CheckBox and gets the same label
                // initializer. Unlike CheckBox, it adds no explicit BrowsableAttribute(true) for
                // the LabelText pair.
                SetCustomAttributes(builder, "RaldeRen.Controls.RadioButton");
                builder.AddCustomAttributes("RaldeRen.Controls.RadioButton", "Text", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioButton", "TextOff", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioButton", "TextOn", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioButton", "LocalizableText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioButton", "LocalizableTextOff", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioButton", "LocalizableTextOn", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioButton", "SymbolOff", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.RadioButton", "SymbolOn", new BrowsableAttribute(false));
                builder.AddCallback("RaldeRen.Controls.RadioButton", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(LabelTextPropertyInitializer))));

                // Bar and Gauge get only the shared defaults.
                SetCustomAttributes(builder, "RaldeRen.Controls.Bar");
                SetCustomAttributes(builder, "RaldeRen.Controls.Gauge");

                // The Button pattern hides the LabelText pair and attaches
                // TextPropertyInitializer. ToggleButton, Key, NavigationButton,
                // NavigationToggleButton and LanguageChangeSwitch repeat the same three steps.
                SetCustomAttributes(builder, "RaldeRen.Controls.Button");
                builder.AddCustomAttributes("RaldeRen.Controls.Button", "LabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.Button", "LocalizableLabelText", new BrowsableAttribute(false));
                builder.AddCallback("RaldeRen.Controls.Button", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                SetCustomAttributes(builder, "RaldeRen.Controls.ToggleButton");
                builder.AddCustomAttributes("RaldeRen.Controls.ToggleButton", "LabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.ToggleButton", "LocalizableLabelText", new BrowsableAttribute(false));
                builder.AddCallback("RaldeRen.Controls.ToggleButton", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                // Key follows the Button pattern and, in the lines after the blank one, also hides
                // the TextOn and TextOff pairs.
                SetCustomAttributes(builder, "RaldeRen.Controls.Key");
                builder.AddCustomAttributes("RaldeRen.Controls.Key", "LabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.Key", "LocalizableLabelText", new BrowsableAttribute(false));

                // These four hidden properties are what set Key apart from ToggleButton in this
                // table.
                builder.AddCustomAttributes("RaldeRen.Controls.Key", "TextOff", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.Key", "TextOn", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.Key", "LocalizableTextOff", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.Key", "LocalizableTextOn", new BrowsableAttribute(false));
                builder.AddCallback("RaldeRen.Controls.Key", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                // StatePresenter gets only the shared defaults.
                SetCustomAttributes(builder, "RaldeRen.Controls.StatePresenter");

                //Label
                SetCustomAttributes(builder, "RaldeRen.Controls.Label");
                // Label registers two separate callbacks, and each adds its own FeatureAttribute.
                // Counting DefaultSizeInitializer, Label therefore carries three initializer
                // features.
                builder.AddCallback("RaldeRen.Controls.Label", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextMarginPropertyInitializer))));
                builder.AddCallback("RaldeRen.Controls.Label", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //IndexLabel
                SetCustomAttributes(builder, "RaldeRen.Controls.IndexLabel");
                // IndexLabel keeps all properties at their default browsability and adds only
                // TextPropertyInitializer.
                builder.AddCallback("RaldeRen.Controls.IndexLabel", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //TextBlock
                SetCustomAttributes(builder, "RaldeRen.Controls.TextBlock");
                // TextBlock is handled exactly like IndexLabel.
                builder.AddCallback("RaldeRen.Controls.TextBlock", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //NavigationButton
                SetCustomAttributes(builder, "RaldeRen.Controls.NavigationButton");
                // NavigationButton hides the label pair, as the Button pattern does.
                builder.AddCustomAttributes("RaldeRen.Controls.NavigationButton", "LabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.NavigationButton", "LocalizableLabelText", new BrowsableAttribute(false));
                builder.AddCallback("RaldeRen.Controls.NavigationButton", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //NavigationRadioButton
                SetCustomAttributes(builder, "RaldeRen.Controls.NavigationRadioButton");
                // NavigationRadioButton hides the label pair and explicitly shows the Text pair,
                // the reverse of Switch. LanguageChangeRadioButton further down repeats this
                // exactly.
                builder.AddCustomAttributes("RaldeRen.Controls.NavigationRadioButton", "LabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.NavigationRadioButton", "LocalizableLabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.NavigationRadioButton", "Text", new BrowsableAttribute(true));
                builder.AddCustomAttributes("RaldeRen.Controls.NavigationRadioButton", "LocalizableText", new BrowsableAttribute(true));
                builder.AddCallback("RaldeRen.Controls.NavigationRadioButton", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //NavigationToggleButton
                SetCustomAttributes(builder, "RaldeRen.Controls.NavigationToggleButton");
                // NavigationToggleButton is the plain Button pattern with no extra Browsable(true)
                // lines.
                builder.AddCustomAttributes("RaldeRen.Controls.NavigationToggleButton", "LabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.NavigationToggleButton", "LocalizableLabelText", new BrowsableAttribute(false));
                builder.AddCallback("RaldeRen.Controls.NavigationToggleButton", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //Clock
                SetCustomAttributes(builder, "RaldeRen.Controls.Clock");

                //AlarmLine
                SetCustomAttributes(builder, "RaldeRen.Controls.AlarmLine");

                //AlarmList
                SetCustomAttributes(builder, "RaldeRen.Controls.AlarmList");

                //ListBox
                SetCustomAttributes(builder, "RaldeRen.Controls.ListBox");

                //ComboBox
                SetCustomAttributes(builder, "RaldeRen.Controls.ComboBox");
                // Hides ComboBox.IsDropDownOpen from the property grid. This is the one
                // ComboBox-specific property change here.
                builder.AddCustomAttributes("RaldeRen.Controls.ComboBox", "IsDropDownOpen", new BrowsableAttribute(false));
                // ComboBox uses the label initializer, like the VarIn and VarOut controls.
                builder.AddCallback("RaldeRen.Controls.ComboBox", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.LabelTextPropertyInitializer))));

                //Scale
                SetCustomAttributes(builder, "RaldeRen.Controls.Scale");

                //SetViewAction
                SetCustomAttributes(builder, "RaldeRen.Controls.SetViewAction");

                //CloseViewAction
                SetCustomAttributes(builder, "RaldeRen.Controls.CloseViewAction");

                //HideViewAction
                SetCustomAttributes(builder, "RaldeRen.Controls.HideViewAction");

                //ShowDialogAction
                SetCustomAttributes(builder, "RaldeRen.Controls.ShowDialogAction");

                //CloseDialogAction
                SetCustomAttributes(builder, "RaldeRen.Controls.CloseDialogAction");

                //ResetBitAction
                SetCustomAttributes(builder, "RaldeRen.Controls.ResetBitAction");

                //SetBitAction
                SetCustomAttributes(builder, "RaldeRen.Controls.SetBitAction");

                //SetVariableAction
                SetCustomAttributes(builder, "RaldeRen.Controls.SetVariableAction");

                //ToggleBitAction
                SetCustomAttributes(builder, "RaldeRen.Controls.ToggleBitAction");

                //IncrementVariableAction
                SetCustomAttributes(builder, "RaldeRen.Controls.IncrementVariableAction");

                //DecrementVariableAction
                SetCustomAttributes(builder, "RaldeRen.Controls.DecrementVariableAction");

                //VerificationBehavior
                SetCustomAttributes(builder, "RaldeRen.Controls.VerificationBehavior");

                //TouchKeyboardButton
                builder.AddCustomAttributes("RaldeRen.Controls.TouchKeyboardButton", new ToolboxBrowsableAttribute(false));

                //TouchKeyboardToggleButton
                builder.AddCustomAttributes("RaldeRen.Controls.TouchKeyboardToggleButton", new ToolboxBrowsableAttribute(false));

                //View
                builder.AddCustomAttributes("RaldeRen.Controls.View", new ToolboxBrowsableAttribute(false));

                //SymbolPresenter
                SetCustomAttributes(builder, "RaldeRen.Controls.SymbolPresenter");

                //TrendCurve
                builder.AddCustomAttributes("RaldeRen.Controls.TrendCurve", "TrendName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TrendDialogPropertyEditor)));
                // TrendCurve is not passed through SetCustomAttributes. It has no
                // DefaultSizeInitializer and no hidden Content, only TrendDialogPropertyEditor on
                // TrendName and, here, on ArchiveName.
                builder.AddCustomAttributes("RaldeRen.Controls.TrendCurve", "ArchiveName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TrendDialogPropertyEditor)));

                // NewItemTypesAttribute on TrendCurveContainer.Curves names TrendCurve, by string,
                // as the item type the collection editor offers to add.
                builder.AddCustomAttributes("RaldeRen.Controls.TrendCurveContainer", "Curves", new NewItemTypesAttribute("RaldeRen.Controls.TrendCurve"));

                //annoing disabled to properties
                builder.AddCustomAttributes("RaldeRen.Controls.TrendCurveManipulation", "IsManipulationEnabled", new BrowsableAttribute(false));

                //XYCurve
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurve", "TriggerVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // XYCurve gives its trigger, X and Y variable properties the variable-name editor,
                // but adds no ItemSelectionDialogSettingsAttribute. The XYCurveNumeric,
                // XYCurveDateTime and XYCurveTimeSpan blocks further down do add one.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurve", "XVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurve", "YVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // XYCurveContainer.Curves offers XYCurve as its new item type, mirroring the
                // TrendCurveContainer line.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveContainer", "Curves", new NewItemTypesAttribute("RaldeRen.Controls.XYCurve"));

                //annoing disabled to properties
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveManipulation", "IsManipulationEnabled", new BrowsableAttribute(false));

                //ChartMarker
                builder.AddCustomAttributes("RaldeRen.Controls.ChartMarker", "LocalizableText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));

                //TrendCurve2
                builder.AddCustomAttributes("RaldeRen.Controls.TrendCurve2", "TrendName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TrendDialogPropertyEditor)));
                // TrendCurve2 repeats TrendCurve's two trend editors. It also needs its own
                // LocalizableText editor line, because it skips SetCustomAttributes.
                builder.AddCustomAttributes("RaldeRen.Controls.TrendCurve2", "ArchiveName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TrendDialogPropertyEditor)));
                // For types outside SetCustomAttributes, a text dialog editor exists only where a
                // line like this one adds it.
                builder.AddCustomAttributes("RaldeRen.Controls.TrendCurve2", "LocalizableText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));

                //XYCurveNumeric
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "ElementCountVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // Each XYCurveNumeric variable property gets two lines: an editor attribute and a
                // settings attribute. For the count, offset, trigger and trigger-response
                // properties, the filter ORs four ItemDataTypeFilter flags: UnlimitedNumeric,
                // Timmer, DateTime and TimeSpan. No ItemComplexFilter is set for them.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "ElementCountVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "ElementOffsetVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // Every settings line builds its own ItemSelectionDialogSettings instance.
                // Changing the filter for one property here does not affect the others.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "ElementOffsetVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "TriggerVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "TriggerVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "TriggerResponseVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "TriggerResponseVariableName", new ItemSelectionDialogSettingsAttribute(
                   new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "XVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // XVariableName uses a different filter from the four scalar properties:
                // UnlimitedNumeric | UnlimitedString, plus ItemComplexFilter.Array.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "XVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings
                    {
                        ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.UnlimitedString,
                        ItemComplexFilter = ItemComplexFilter.Array
                    }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "YVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // YVariableName narrows the data types to UnlimitedNumeric | Timmer and keeps the
                // Array complex filter.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "YVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings
                    {
                        ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer,
                        ItemComplexFilter = ItemComplexFilter.Array
                    }));
                // Gives XYCurveNumeric a LocalizableText editor, since SetCustomAttributes is
                // never called for this type.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveNumeric", "LocalizableText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));

                //XYCurveDateTime
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "ElementCountVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // XYCurveDateTime repeats the four scalar filters and the X filter from
                // XYCurveNumeric exactly. Only its YVariableName settings differ.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "ElementCountVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "ElementOffsetVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "ElementOffsetVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "TriggerVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "TriggerVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "TriggerResponseVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "TriggerResponseVariableName", new ItemSelectionDialogSettingsAttribute(
                   new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "XVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "XVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings
                    {
                        ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.UnlimitedString,
                        ItemComplexFilter = ItemComplexFilter.Array
                    }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "YVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // For XYCurveDateTime, Y uses the single DateTimeArray data-type flag together
                // with the Array complex filter.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "YVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings
                    {
                        ItemDataTypeFilter = ItemDataTypeFilter.DateTimeArray,
                        ItemComplexFilter = ItemComplexFilter.Array
                    }));
                // Explicit LocalizableText editor for XYCurveDateTime, for the same reason as in
                // the Numeric block.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveDateTime", "LocalizableText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));

                //XYCurveTimeSpan
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "ElementCountVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // XYCurveTimeSpan again repeats the shared scalar filter and the X filter. Keeping
                // all three curve blocks in step means editing each one separately.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "ElementCountVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "ElementOffsetVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "ElementOffsetVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "TriggerVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "TriggerVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "TriggerResponseVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "TriggerResponseVariableName", new ItemSelectionDialogSettingsAttribute(
                   new ItemSelectionDialogSettings { ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.Timmer | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.TimeSpan }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "XVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "XVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings
                    {
                        ItemDataTypeFilter = ItemDataTypeFilter.UnlimitedNumeric | ItemDataTypeFilter.UnlimitedString,
                        ItemComplexFilter = ItemComplexFilter.Array
                    }));
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "YVariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
                // Only ItemComplexFilter is set here. ItemDataTypeFilter keeps whatever value a
                // new ItemSelectionDialogSettings starts with, unlike the Y filters of the two
                // sibling curve types.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "YVariableName", new ItemSelectionDialogSettingsAttribute(
                    new ItemSelectionDialogSettings
                    {
                        ItemComplexFilter = ItemComplexFilter.Array
                    }));
                // Explicit LocalizableText editor for XYCurveTimeSpan.
                builder.AddCustomAttributes("RaldeRen.Controls.XYCurveTimeSpan", "LocalizableText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));

                //LanguageChangeRadioButton
                SetCustomAttributes(builder, "RaldeRen.Controls.LanguageChangeRadioButton");
                // LanguageChangeRadioButton copies the NavigationRadioButton registrations line
                // for line.
                builder.AddCustomAttributes("RaldeRen.Controls.LanguageChangeRadioButton", "LabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.LanguageChangeRadioButton", "LocalizableLabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.LanguageChangeRadioButton", "Text", new BrowsableAttribute(true));
                builder.AddCustomAttributes("RaldeRen.Controls.LanguageChangeRadioButton", "LocalizableText", new BrowsableAttribute(true));
                builder.AddCallback("RaldeRen.Controls.LanguageChangeRadioButton", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //LanguageChangeSwitch
                SetCustomAttributes(builder, "RaldeRen.Controls.LanguageChangeSwitch");
                // LanguageChangeSwitch follows the plain Button pattern: it hides the label pair
                // and uses TextPropertyInitializer.
                builder.AddCustomAttributes("RaldeRen.Controls.LanguageChangeSwitch", "LabelText", new BrowsableAttribute(false));
                builder.AddCustomAttributes("RaldeRen.Controls.LanguageChangeSwitch", "LocalizableLabelText", new BrowsableAttribute(false));
                builder.AddCallback("RaldeRen.Controls.LanguageChangeSwitch", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //GroupBox
                SetCustomAttributes(builder, "RaldeRen.Controls.GroupBox");
                // GroupBox hides Header and uses HeaderTextPropertyInitializer. A second GroupBox
                // callback, adding GroupBoxInitializer, is registered later with the Quadrangle
                // line. Together with DefaultSizeInitializer, GroupBox ends up with three
                // initializer features.
                builder.AddCustomAttributes("RaldeRen.Controls.GroupBox", "Header", new BrowsableAttribute(false));
                builder.AddCallback("RaldeRen.Controls.GroupBox", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.HeaderTextPropertyInitializer))));

                //DateTimeVarOut
                SetCustomAttributes(builder, "RaldeRen.Controls.DateTimeVarOut");
                // DateTimeVarOut uses the label initializer, as the other VarOut controls do.
                builder.AddCallback("RaldeRen.Controls.DateTimeVarOut", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(LabelTextPropertyInitializer))));

                //DateTimeVarIn
                SetCustomAttributes(builder, "RaldeRen.Controls.DateTimeVarIn");
                // DateTimeVarIn matches the other VarIn controls, except that no selection filter
                // is set on its VariableName.
                builder.AddCallback("RaldeRen.Controls.DateTimeVarIn", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(LabelTextPropertyInitializer))));

                //PictureBox
                SetCustomAttributes(builder, "RaldeRen.Controls.PictureBox");
                //Wheel
                SetCustomAttributes(builder, "RaldeRen.Controls.Wheel");

                //Quadrangle
                SetCustomAttributes(builder, "RaldeRen.Shapes.Quadrangle");

                //Slider
                SetCustomAttributes(builder, "RaldeRen.Controls.Slider");

                //RangeSlider
                SetCustomAttributes(builder, "RaldeRen.Controls.RangeSlider");

                //NavigationContainer
                SetCustomAttributes(builder, "RaldeRen.Controls.NavigationContainer");

                //NavigationContainerItem
                SetCustomAttributes(builder, "RaldeRen.Controls.NavigationContainerItem");

                //NotificationItem
                SetCustomAttributes(builder, "RaldeRen.Controls.NotificationItem");

                //AlarmNotificationItem
                SetCustomAttributes(builder, "RaldeRen.Controls.AlarmNotificationItem");

                //LanguageComboBox 
                SetCustomAttributes(builder, "RaldeRen.Controls.LanguageComboBox");

                //PieChart 
                SetCustomAttributes(builder, "RaldeRen.Controls.PieChart");
                // PieChart uses the label initializer on top of the shared defaults.
                builder.AddCallback("RaldeRen.Controls.PieChart", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.LabelTextPropertyInitializer))));

                //PieSegment 
                SetCustomAttributes(builder, "RaldeRen.Controls.PieSegment");
                // PieSegment gets two initializer features here, PieSegmentInitializer and
                // TextPropertyInitializer, plus DefaultSizeInitializer from SetCustomAttributes.
                builder.AddCallback("RaldeRen.Controls.PieSegment", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.PieSegmentInitializer))));
                builder.AddCallback("RaldeRen.Controls.PieSegment", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.TextPropertyInitializer))));

                //Controls
                builder.AddCallback("RaldeRen.Controls.GroupBox", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.GroupBoxInitializer))));
                // Quadrangle, registered earlier under RaldeRen.Shapes, gains
                // QuadrangleInitializer here. Its type string must use that same namespace, or the
                // feature lands on a different type name.
                builder.AddCallback("RaldeRen.Shapes.Quadrangle", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.QuadrangleInitializer))));
                // ListBoxItem and ComboBoxItem never go through SetCustomAttributes.
                // ValuePropertyInitializer is their only metadata in this table.
                builder.AddCallback("RaldeRen.Controls.ListBoxItem", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.ValuePropertyInitializer))));
                builder.AddCallback("RaldeRen.Controls.ComboBoxItem", callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.ValuePropertyInitializer))));

                // Turns everything accumulated in the builder into the returned table. Nothing is
                // cached, so every read of the property repeats the whole build.
                return builder.CreateTable();
            }
        }

        /// <summary>
        /// Applies one fixed bundle to the named type, whatever properties that type actually has.
        /// The bundle is a DefaultSizeInitializer callback, a hidden Content property and a dialog
        /// editor for each name in the list. Names the type lacks are registered all the same,
        /// because the method checks none of them.
        /// </summary>
        private void SetCustomAttributes(AttributeTableBuilder builder, string type)
        {
            // Every type passed here gets DefaultSizeInitializer as a feature. Callers that add
            // further initializers therefore end up with two or more features per type.
            builder.AddCallback(type, callbackBuilder => callbackBuilder.AddCustomAttributes(new FeatureAttribute(typeof(WPF.View.VisualStudio.Design.DefaultSizeInitializer))));
            // Hides Content on every type passed here, including text-bearing controls such as
            // Label and GroupBox, which instead get their text through other properties.
            builder.AddCustomAttributes(type, "Content", new BrowsableAttribute(false));
            // From here through LocalizableLegendText, fourteen property names share
            // TextDialogPropertyEditor. DescriptionText is among them even though it lacks the
            // Localizable prefix.
            builder.AddCustomAttributes(type, "LocalizableLabelText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableTextOn", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableTextOff", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableFormatString", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableUnitText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableHeaderText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "DescriptionText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableWatermarkText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableDecreaseUnitText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableDecreaseLabelText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableIncreaseUnitText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableIncreaseLabelText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "LocalizableLegendText", PropertyValueEditor.CreateEditorAttribute(typeof(Design.TextDialogPropertyEditor)));
            // VariableName gets the variable-name dialog editor for every type in the bundle.
            // Per-type filters, such as TextVarIn's string filter, are added by the caller.
            builder.AddCustomAttributes(type, "VariableName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.VariableNameDialogPropertyEditor)));
            // Three rights-related properties, AuthorizationRight, AcknowledgeAllRightName and
            // AcknowledgeRightName, use RightDialogPropertyEditor.
            builder.AddCustomAttributes(type, "AuthorizationRight", PropertyValueEditor.CreateEditorAttribute(typeof(Design.RightDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "AcknowledgeAllRightName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.RightDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "AcknowledgeRightName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.RightDialogPropertyEditor)));
            // RegionName is the only property given RegionNameDialogPropertyEditor.
            builder.AddCustomAttributes(type, "RegionName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.RegionNameDialogPropertyEditor)));
            // Seven properties, from ViewName through VerificationDialogViewName, all use
            // ViewNameDialogPropertyEditor, including StartView and the checked/unchecked
            // variants.
            builder.AddCustomAttributes(type, "ViewName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.ViewNameDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "DesignTimeView", PropertyValueEditor.CreateEditorAttribute(typeof(Design.ViewNameDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "StartView", PropertyValueEditor.CreateEditorAttribute(typeof(Design.ViewNameDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "ViewNameChecked", PropertyValueEditor.CreateEditorAttribute(typeof(Design.ViewNameDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "ViewNameUnchecked", PropertyValueEditor.CreateEditorAttribute(typeof(Design.ViewNameDialogPropertyEditor)));
            // DialogName and VerificationDialogViewName use the same editor type as the view
            // properties above, rather than a separate dialog editor.
            builder.AddCustomAttributes(type, "DialogName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.ViewNameDialogPropertyEditor)));
            builder.AddCustomAttributes(type, "VerificationDialogViewName", PropertyValueEditor.CreateEditorAttribute(typeof(Design.ViewNameDialogPropertyEditor)));
        }
        #endregion
    }

}
