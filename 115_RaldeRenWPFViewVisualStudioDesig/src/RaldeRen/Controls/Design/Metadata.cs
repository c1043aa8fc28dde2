/*
 * Builds the design-time attribute table that the WPF designer reads for the RaldeRen controls.
 * Each control type is looked up by its full name through TypeResolver and then given
 * property-grid visibility, custom property value editors, toolbox visibility, variable-selection
 * filters and feature initializers. The AttributeTable getter drives everything. For most controls
 * it first calls SetCustomAttributes, which attaches a DefaultSizeInitializer feature and picks an
 * editor for each public property purely by its name. The getter then layers control-specific
 * attributes on top, so one property or type can collect attributes from both places. Types that
 * may be absent are wrapped in null checks, and a single CreateTable call at the end produces the
 * result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using RaldeRen.Controls;
using RaldeRen.WPF.View.VisualStudio.Design;

namespace RaldeRen.Controls.Design
{
	/// <summary>
	/// Implements IProvideAttributeTable, the interface through which the designer framework asks
	/// an assembly for its metadata. The class holds no fields, so everything the designer sees
	/// comes from the getter below and from the helper it calls.
	/// </summary>
	public class Metadata : IProvideAttributeTable
	{
		/// <summary>
		/// Builds a new table on every read. No builder or table is cached, and every
		/// TypeResolver.GetType call is repeated. Reading the property twice therefore does all the
		/// work twice and yields two separate tables with the same content.
		/// </summary>
		public AttributeTable AttributeTable
		{
			get
			{
				// One builder collects every registration. AddCustomAttributes attaches attributes
				// to a type or to a named property right away. AddCallback registers a delegate
				// that adds attributes to the type itself when the designer later asks for that
				// type's metadata. Nothing reaches the designer until CreateTable runs at the end,
				// so every registration has to come before that return.
				AttributeTableBuilder attributeTableBuilder = new AttributeTableBuilder();
				// This is the pattern used for the input and output controls. SetCustomAttributes
				// first gives TextVarIn its DefaultSizeInitializer feature and its name-based
				// editors. A second callback then adds LabelTextPropertyInitializer. The type ends
				// up with both feature attributes, one from each callback.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.TextVarIn"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.TextVarIn"), delegate (AttributeCallbackBuilder blder)
				{
					// The callback builder is already bound to the type passed to AddCallback.
					// AddCustomAttributes here therefore applies the FeatureAttribute to TextVarIn
					// itself rather than to one of its properties.
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				// NumericVarIn, PasswordVarIn, NumericVarOut and TextVarOut repeat the TextVarIn
				// pairing exactly: SetCustomAttributes, followed by a callback that adds
				// LabelTextPropertyInitializer.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.NumericVarIn"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.NumericVarIn"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				// NumericTextBox is kept off the toolbox. Unlike the types around it, it is not
				// passed to SetCustomAttributes, so it gets no DefaultSizeInitializer and no
				// name-based editors from this table.
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NumericTextBox"), new Attribute[]
				{
					new ToolboxBrowsableAttribute(false)
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.PasswordVarIn"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				// VariableBaseControl and VariableBaseContentControl get only the helper defaults:
				// DefaultSizeInitializer, plus editors for any listed property names they declare
				// or inherit as public properties.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.VariableBaseControl"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.VariableBaseContentControl"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.NumericVarOut"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.NumericVarOut"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.TextVarOut"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.TextVarOut"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				// Region and Switch go through SetCustomAttributes before their property
				// overrides. If Switch has LocalizableText, that property therefore carries both
				// the TextDialogPropertyEditor from the helper and the BrowsableAttribute(false)
				// added a few lines below. Hiding a property from the grid does not remove its
				// editor registration.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Region"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Switch"));
				// Switch changes which text pair the property grid shows. Text and LocalizableText
				// are hidden, and LabelText and LocalizableLabelText are marked browsable. Its
				// callback below still attaches TextPropertyInitializer, not the
				// LabelTextPropertyInitializer used by the VarIn and VarOut controls.
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Switch"), "Text", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Switch"), "LocalizableText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				// Browsable(true) is stated explicitly rather than left out, so the table itself
				// marks these two properties as shown in the property grid.
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Switch"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Switch"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				// Feature attributes from all callbacks for a type add up. For Switch the result
				// is DefaultSizeInitializer from SetCustomAttributes plus TextPropertyInitializer
				// from this callback.
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.Switch"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"));
				// The thumbnail is identified by typeof(Metadata) together with the file name
				// RadioSwitch.png. ToggleButton uses the same form further down with its own file
				// name.
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), new Attribute[]
				{
					new ThumbnailAttribute(typeof(Metadata), "RadioSwitch.png")
				});
				// RadioSwitch hides the single-text pair, Text and LocalizableText, and marks the
				// four On/Off text properties as browsable. If LocalizableTextOff and
				// LocalizableTextOn exist on the type, they also keep the TextDialogPropertyEditor
				// from SetCustomAttributes, so they stay visible and open the text dialog.
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "Text", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "LocalizableText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "TextOff", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "TextOn", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "LocalizableTextOff", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), "LocalizableTextOn", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.RadioSwitch"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				// CheckBox hides eight properties: Text, TextOff, TextOn, their three Localizable
				// forms, SymbolOff and SymbolOn. It explicitly shows only LabelText and
				// LocalizableLabelText. Its callback attaches LabelTextPropertyInitializer. The
				// hidden Localizable properties still keep any editor the helper registered for
				// them.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.CheckBox"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "Text", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "TextOff", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "TextOn", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LocalizableText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LocalizableTextOff", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LocalizableTextOn", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "SymbolOff", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "SymbolOn", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.CheckBox"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				// RadioButton hides the same eight properties as CheckBox and uses the same
				// LabelTextPropertyInitializer. It adds no Browsable(true) for LabelText or
				// LocalizableLabelText, so those two keep whatever visibility the control and the
				// helper leave them.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.RadioButton"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "Text", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "TextOff", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "TextOn", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "LocalizableText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "LocalizableTextOff", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "LocalizableTextOn", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "SymbolOff", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), "SymbolOn", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.RadioButton"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				// Bar and Gauge receive only the helper attributes at this point. Bar also gets
				// BarInitializer from a callback registered near the end of the getter, so it ends
				// with two features: DefaultSizeInitializer and BarInitializer.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Bar"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Gauge"));
				// Button reverses the CheckBox pairing: it hides LabelText and
				// LocalizableLabelText and attaches TextPropertyInitializer. ToggleButton, Key,
				// NavigationButton, NavigationRadioButton, NavigationToggleButton and the two
				// LanguageChange controls repeat this pairing.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Button"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Button"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Button"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.Button"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.ToggleButton"));
				// ToggleButton gets a thumbnail in the same form as RadioSwitch, named
				// ToggleButton.png and tied to typeof(Metadata).
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.ToggleButton"), new Attribute[]
				{
					new ThumbnailAttribute(typeof(Metadata), "ToggleButton.png")
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.ToggleButton"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.ToggleButton"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				// Key hides six properties: the label pair and both On/Off text pairs with their
				// Localizable forms. It leaves Text and LocalizableText untouched here, and its
				// callback attaches TextPropertyInitializer.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Key"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Key"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Key"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Key"), "TextOff", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Key"), "TextOn", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Key"), "LocalizableTextOff", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.Key"), "LocalizableTextOn", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.Key"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				// StatePresenter receives only the helper defaults. Label gets the helper defaults
				// plus up to two more features below.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.StatePresenter"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Label"));
				// TextMarginPropertyInitializer is attached only when Label resolves and has a
				// public property named TextMargin. The ?. makes the whole test false when
				// TypeResolver returns null for Label. GetProperty returns null when no such
				// property exists, and throws AmbiguousMatchException if the name matches more
				// than one public property. When the test passes, Label ends with three features:
				// DefaultSizeInitializer, TextMarginPropertyInitializer and
				// TextPropertyInitializer.
				if (TypeResolver.GetType("RaldeRen.Controls.Label")?.GetProperty("TextMargin") != null)
				{
					attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.Label"), delegate (AttributeCallbackBuilder blder)
					{
						blder.AddCustomAttributes(new FeatureAttribute[]
						{
					new FeatureAttribute(typeof(TextMarginPropertyInitializer))
						});
					});
				}
				// This callback is registered outside the TextMargin check, so Label gets
				// TextPropertyInitializer whether or not TextMargin exists.
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.Label"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				// IndexLabel and TextBlock follow the plain text pattern: the helper defaults plus
				// TextPropertyInitializer, with no property visibility changes.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.IndexLabel"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.IndexLabel"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.TextBlock"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.TextBlock"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.NavigationButton"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NavigationButton"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NavigationButton"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.NavigationButton"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				// NavigationRadioButton hides the label pair but explicitly shows Text and
				// LocalizableText. LanguageChangeRadioButton further down uses the same four
				// visibility settings and the same initializer.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "Text", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), "LocalizableText", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.NavigationRadioButton"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.NavigationToggleButton"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				// Clock, AlarmLine, AlarmList and ListBox take only the helper attributes here.
				// AlarmLine and AlarmList each get their own initializer feature from callbacks
				// registered later in the getter.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Clock"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.AlarmLine"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.AlarmList"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.ListBox"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.ComboBox"));
				// ComboBox hides IsDropDownOpen from the grid and, unlike ListBox, gets
				// LabelTextPropertyInitializer on top of the helper defaults.
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.ComboBox"), "IsDropDownOpen", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.ComboBox"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				// Scale and the action and behavior types below are registered only through
				// SetCustomAttributes. Each gets DefaultSizeInitializer plus editors for matching
				// names. For example, a property named VariableName on SetVariableAction would get
				// VariableNameDialogPropertyEditor, and one named DialogName on ShowDialogAction
				// would get ViewNameDialogPropertyEditor.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Scale"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.SetViewAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.CloseViewAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.HideViewAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.ShowDialogAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.CloseDialogAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.ResetBitAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.SetBitAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.SetVariableAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.ToggleBitAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.IncrementVariableAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.DecrementVariableAction"));
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.VerificationBehavior"));
				// TouchKeyboardButton, TouchKeyboardToggleButton and View are only hidden from the
				// toolbox. Like NumericTextBox, they bypass SetCustomAttributes and receive
				// nothing else from this table.
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.TouchKeyboardButton"), new Attribute[]
				{
					new ToolboxBrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.TouchKeyboardToggleButton"), new Attribute[]
				{
					new ToolboxBrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.View"), new Attribute[]
				{
					new ToolboxBrowsableAttribute(false)
				});
				// SymbolPresenter gets only the helper defaults. TrendCurve below is not passed to
				// SetCustomAttributes; only TrendName and ArchiveName receive an editor, the same
				// TrendDialogPropertyEditor for both.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.SymbolPresenter"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.TrendCurve"), "TrendName", new Attribute[]
				{
					PropertyValueEditor.CreateEditorAttribute(typeof(TrendDialogPropertyEditor))
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.TrendCurve"), "ArchiveName", new Attribute[]
				{
					PropertyValueEditor.CreateEditorAttribute(typeof(TrendDialogPropertyEditor))
				});
				// NewItemTypesAttribute tells the collection editor for TrendCurveContainer.Curves
				// which item type it can create for new entries, here TrendCurve.
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.TrendCurveContainer"), "Curves", new Attribute[]
				{
					new NewItemTypesAttribute(TypeResolver.GetType("RaldeRen.Controls.TrendCurve"))
				});
				// Optional types from here on are resolved into a local and tested for null, so
				// their block is skipped when TypeResolver returns null for the name.
				// TrendCurveManipulation only has IsManipulationEnabled hidden.
				Type trendCurveManipulation = TypeResolver.GetType("RaldeRen.Controls.TrendCurveManipulation");
				if (trendCurveManipulation != null)
				{
					attributeTableBuilder.AddCustomAttributes(trendCurveManipulation, "IsManipulationEnabled", new Attribute[]
					{
						new BrowsableAttribute(false)
					});
				}
				// Only XYCurve's presence decides whether the next five registrations run.
				// XYCurveManipulation and XYCurveContainer are resolved inside the block without
				// their own checks. XYCurve's three variable-name properties share
				// VariableNameDialogPropertyEditor but get no
				// ItemSelectionDialogSettingsAttribute, so no data type filter is set for them
				// here.
				Type type = TypeResolver.GetType("RaldeRen.Controls.XYCurve");
				if (type != null)
				{
					attributeTableBuilder.AddCustomAttributes(type, "TriggerVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(type, "XVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(type, "YVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveManipulation"), "IsManipulationEnabled", new Attribute[]
					{
						new BrowsableAttribute(false)
					});
					// Gives XYCurveContainer.Curves XYCurve as the item type for new entries, the
					// same arrangement TrendCurveContainer has with TrendCurve.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveContainer"), "Curves", new Attribute[]
					{
						new NewItemTypesAttribute(TypeResolver.GetType("RaldeRen.Controls.XYCurve"))
					});
				}
				// ChartMarker is not passed to SetCustomAttributes, so its LocalizableText gets
				// the text dialog editor only through this explicit registration.
				Type type2 = TypeResolver.GetType("RaldeRen.Controls.ChartMarker");
				if (type2 != null)
				{
					attributeTableBuilder.AddCustomAttributes(type2, "LocalizableText", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(TextDialogPropertyEditor))
					});
				}
				// type3 serves only as the null test. The editors go on TrendCurve2, which is
				// resolved three times inside the block without its own check. TrendName and
				// ArchiveName reuse the trend dialog editor, and LocalizableText uses the text
				// dialog editor.
				Type type3 = TypeResolver.GetType("RaldeRen.Controls.TrendChart");
				if (type3 != null)
				{
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.TrendCurve2"), "TrendName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(TrendDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.TrendCurve2"), "ArchiveName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(TrendDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.TrendCurve2"), "LocalizableText", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(TextDialogPropertyEditor))
					});
				}
				// type4 serves only as the null test that gates the XYCurveNumeric,
				// XYCurveDateTime and XYCurveTimeSpan registrations. Each variable-name property
				// gets two separate AddCustomAttributes calls under the same name: one with
				// VariableNameDialogPropertyEditor and one with
				// ItemSelectionDialogSettingsAttribute. The builder keeps both attributes on that
				// property, so the picker editor and its selection settings end up paired.
				Type type4 = TypeResolver.GetType("RaldeRen.Controls.XYChart");
				if (type4 != null)
				{
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "ElementCountVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					// The filter is a bitwise OR of ItemDataTypeFilter flags. This set holds 15
					// integer flags and no floating-point or DateTime flag, so the element count
					// can only be chosen among integer items. ItemComplexFilter is left unset. The
					// offset, trigger and trigger-response settings below repeat this exact set.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "ElementCountVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "ElementOffsetVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "ElementOffsetVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "TriggerVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "TriggerVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "TriggerResponseVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "TriggerResponseVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "XVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					// The X filter adds Double, Real and DateTime to the 15 integer flags, 18 in
					// all. It also sets ItemComplexFilter.Scalar, which the count, offset and
					// trigger settings above leave unset.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "XVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Double | ItemDataTypeFilter.Real | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64),
							ItemComplexFilter = ItemComplexFilter.Scalar
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "YVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					// The Y filter for XYCurveNumeric is the X set without DateTime, 17 flags,
					// still with Scalar. DateTime items can therefore be chosen for X but not for
					// Y on this curve type.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "YVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Double | ItemDataTypeFilter.Real | ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64),
							ItemComplexFilter = ItemComplexFilter.Scalar
						})
					});
					// The XYCurve variants never pass through SetCustomAttributes, so
					// LocalizableText needs this explicit TextDialogPropertyEditor registration.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveNumeric"), "LocalizableText", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(TextDialogPropertyEditor))
					});
					// XYCurveDateTime repeats the XYCurveNumeric editors and filters for the
					// count, offset, trigger, trigger-response and X properties. Only Y differs.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "ElementCountVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "ElementCountVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "ElementOffsetVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "ElementOffsetVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "TriggerVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "TriggerVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "TriggerResponseVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "TriggerResponseVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "XVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "XVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Double | ItemDataTypeFilter.Real | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64),
							ItemComplexFilter = ItemComplexFilter.Scalar
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "YVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					// The Y filter here is DateTime alone with Scalar, the opposite of
					// XYCurveNumeric, which leaves DateTime out of Y.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "YVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = ItemDataTypeFilter.DateTime,
							ItemComplexFilter = ItemComplexFilter.Scalar
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveDateTime"), "LocalizableText", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(TextDialogPropertyEditor))
					});
					// XYCurveTimeSpan again repeats the numeric settings for every property except
					// Y.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "ElementCountVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "ElementCountVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "ElementOffsetVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "ElementOffsetVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "TriggerVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "TriggerVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "TriggerResponseVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "TriggerResponseVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64)
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "XVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "XVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemDataTypeFilter = (ItemDataTypeFilter.Double | ItemDataTypeFilter.Real | ItemDataTypeFilter.DateTime | ItemDataTypeFilter.Ulint | ItemDataTypeFilter.Int | ItemDataTypeFilter.Udint | ItemDataTypeFilter.Dint | ItemDataTypeFilter.Usint | ItemDataTypeFilter.Sint | ItemDataTypeFilter.Uint | ItemDataTypeFilter.SByte | ItemDataTypeFilter.Byte | ItemDataTypeFilter.Int16 | ItemDataTypeFilter.UInt16 | ItemDataTypeFilter.Int32 | ItemDataTypeFilter.UInt32 | ItemDataTypeFilter.Int64 | ItemDataTypeFilter.UInt64),
							ItemComplexFilter = ItemComplexFilter.Scalar
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "YVariableName", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
					// Only ItemComplexFilter is set here. ItemDataTypeFilter keeps whatever value
					// a new ItemSelectionDialogSettings starts with, so this code applies no data
					// type filter to the TimeSpan curve's Y variable.
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "YVariableName", new Attribute[]
					{
						new ItemSelectionDialogSettingsAttribute(new ItemSelectionDialogSettings
						{
							ItemComplexFilter = ItemComplexFilter.Scalar
						})
					});
					attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.XYCurveTimeSpan"), "LocalizableText", new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(TextDialogPropertyEditor))
					});
				}
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "Text", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), "LocalizableText", new Attribute[]
				{
					new BrowsableAttribute(true)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeRadioButton"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				// LanguageChangeSwitch hides the label pair and attaches TextPropertyInitializer.
				// Unlike LanguageChangeRadioButton, it leaves Text and LocalizableText untouched.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "LabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), "LocalizableLabelText", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.LanguageChangeSwitch"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(TextPropertyInitializer))
					});
				});
				// GroupBox hides Header and attaches HeaderTextPropertyInitializer here.
				// GroupBoxInitializer comes from a later callback, so GroupBox ends with three
				// features: DefaultSizeInitializer, HeaderTextPropertyInitializer and
				// GroupBoxInitializer. If it has a LocalizableHeaderText property, the helper
				// gives that property the text dialog editor.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.GroupBox"));
				attributeTableBuilder.AddCustomAttributes(TypeResolver.GetType("RaldeRen.Controls.GroupBox"), "Header", new Attribute[]
				{
					new BrowsableAttribute(false)
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.GroupBox"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(HeaderTextPropertyInitializer))
					});
				});
				// DateTimeVarOut and DateTimeVarIn follow the same LabelTextPropertyInitializer
				// pattern as the other VarIn and VarOut controls.
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.DateTimeVarOut"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.DateTimeVarIn"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(LabelTextPropertyInitializer))
					});
				});
				SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.PictureBox"));
				// From here, each optional type is resolved twice: once for the null test and once
				// for the call. A null result skips SetCustomAttributes, which would otherwise
				// call GetProperties on a null Type.
				if (TypeResolver.GetType("RaldeRen.Controls.Wheel") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Wheel"));
				}
				if (TypeResolver.GetType("RaldeRen.Shapes.Quadrangle") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Shapes.Quadrangle"));
				}
				if (TypeResolver.GetType("RaldeRen.Controls.Slider") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.Slider"));
				}
				if (TypeResolver.GetType("RaldeRen.Controls.RangeSlider") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.RangeSlider"));
				}
				if (TypeResolver.GetType("RaldeRen.Controls.NavigationContainer") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.NavigationContainer"));
				}
				if (TypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.NavigationContainerItem"));
				}
				if (TypeResolver.GetType("RaldeRen.Controls.NotificationItem") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.NotificationItem"));
				}
				if (TypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.AlarmNotificationItem"));
				}
				if (TypeResolver.GetType("RaldeRen.Controls.LanguageComboBox") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.LanguageComboBox"));
				}
				// When PieChart resolves, it gets three features from three callbacks:
				// DefaultSizeInitializer, PieChartInitializer and LabelTextPropertyInitializer.
				if (TypeResolver.GetType("RaldeRen.Controls.PieChart") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.PieChart"));
					attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.PieChart"), delegate (AttributeCallbackBuilder blder)
					{
						blder.AddCustomAttributes(new FeatureAttribute[]
						{
					new FeatureAttribute(typeof(PieChartInitializer))
						});
					});
					attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.PieChart"), delegate (AttributeCallbackBuilder blder)
					{
						blder.AddCustomAttributes(new FeatureAttribute[]
						{
					new FeatureAttribute(typeof(LabelTextPropertyInitializer))
						});
					});
				}
				// PieSegment likewise ends with three features: DefaultSizeInitializer,
				// PieSegmentInitializer and TextPropertyInitializer.
				if (TypeResolver.GetType("RaldeRen.Controls.PieSegment") != null)
				{
					SetCustomAttributes(attributeTableBuilder, TypeResolver.GetType("RaldeRen.Controls.PieSegment"));
					attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.PieSegment"), delegate (AttributeCallbackBuilder blder)
					{
						blder.AddCustomAttributes(new FeatureAttribute[]
						{
					new FeatureAttribute(typeof(PieSegmentInitializer))
						});
					});
					attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.PieSegment"), delegate (AttributeCallbackBuilder blder)
					{
						blder.AddCustomAttributes(new FeatureAttribute[]
						{
					new FeatureAttribute(typeof(TextPropertyInitializer))
						});
					});
				}
				// Bar, AlarmLine, AlarmList and GroupBox already got DefaultSizeInitializer from
				// SetCustomAttributes above. Each of these later callbacks adds one more feature
				// to the type.
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.Bar"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(BarInitializer))
					});
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.AlarmLine"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(AlarmLineInitializer))
					});
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.AlarmList"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(AlarmListInitializer))
					});
				});
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.GroupBox"), delegate (AttributeCallbackBuilder blder)
				{
					blder.AddCustomAttributes(new FeatureAttribute[]
					{
				new FeatureAttribute(typeof(GroupBoxInitializer))
					});
				});
				// The Quadrangle check is repeated independently of the one above.
				// QuadrangleInitializer is registered only when the type resolves, giving it
				// DefaultSizeInitializer plus this feature.
				if (TypeResolver.GetType("RaldeRen.Shapes.Quadrangle") != null)
				{
					attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Shapes.Quadrangle"), delegate (AttributeCallbackBuilder blder)
					{
						blder.AddCustomAttributes(new FeatureAttribute[]
						{
					new FeatureAttribute(typeof(QuadrangleInitializer))
						});
					});
				}
				// ListBoxItem and ComboBoxItem get only ValuePropertyInitializer from this table.
				// They are not passed through SetCustomAttributes, so they get no
				// DefaultSizeInitializer and no name-based editors. The lambda uses the params
				// overload of AddCustomAttributes, which has the same effect as the array form
				// used elsewhere.
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.ListBoxItem"), blder => blder.AddCustomAttributes(new FeatureAttribute(typeof(ValuePropertyInitializer))));
				attributeTableBuilder.AddCallback(TypeResolver.GetType("RaldeRen.Controls.ComboBoxItem"), blder => blder.AddCustomAttributes(new FeatureAttribute(typeof(ValuePropertyInitializer))));
				// CreateTable turns every collected registration into the table handed to the
				// designer. The callbacks registered above are not run by this getter itself.
				return attributeTableBuilder.CreateTable();
			}
		}
		/// <summary>
		/// Applies the shared defaults to one control type. It adds a DefaultSizeInitializer
		/// feature through a callback, hides a property named Content, and attaches at most one
		/// value editor per property, chosen by exact, case-sensitive name match. type must be
		/// non-null because GetProperties is called on it first. Example: a type whose public
		/// properties are Content, VariableName and Width gets Content hidden, VariableName bound
		/// to VariableNameDialogPropertyEditor, and nothing for Width.
		/// </summary>
		private void SetCustomAttributes(AttributeTableBuilder builder, Type type)
		{
			// GetProperties without binding flags returns public instance and static properties,
			// including inherited ones. A name declared on a base class therefore also earns its
			// editor on each derived type passed here.
			List<PropertyInfo> list = type.GetProperties().ToList<PropertyInfo>();
			// The size feature is registered before the loop and independently of it, so a type
			// with no public properties still gets DefaultSizeInitializer.
			builder.AddCallback(type, delegate (AttributeCallbackBuilder blder)
			{
				blder.AddCustomAttributes(new FeatureAttribute[]
				{
			new FeatureAttribute(typeof(DefaultSizeInitializer))
				});
			});
			foreach (PropertyInfo propertyInfo in list)
			{
				// Content is tested with its own if, outside the editor chain below, so hiding it
				// never stops an editor from matching. No name in the chain equals Content anyway.
				if (propertyInfo.Name.Equals("Content"))
				{
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						new BrowsableAttribute(false)
					});
				}
				// The else-if chain attaches one editor per property and stops at the first
				// matching name group. The groups share no names, so the order of the branches
				// does not change the result. DescriptionText is included even though it lacks the
				// Localizable prefix, so it also opens TextDialogPropertyEditor. A property
				// matching no name gets no editor from this method.
				if (propertyInfo.Name.Equals("LocalizableLabelText") || propertyInfo.Name.Equals("LocalizableTextOn") || propertyInfo.Name.Equals("LocalizableTextOff") || propertyInfo.Name.Equals("LocalizableText") || propertyInfo.Name.Equals("LocalizableFormatString") || propertyInfo.Name.Equals("LocalizableUnitText") || propertyInfo.Name.Equals("LocalizableHeaderText") || propertyInfo.Name.Equals("DescriptionText") || propertyInfo.Name.Equals("LocalizableWatermarkText") || propertyInfo.Name.Equals("LocalizableDecreaseUnitText") || propertyInfo.Name.Equals("LocalizableDecreaseLabelText") || propertyInfo.Name.Equals("LocalizableIncreaseUnitText") || propertyInfo.Name.Equals("LocalizableIncreaseLabelText") || propertyInfo.Name.Equals("LocalizableLegendText"))
				{
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(TextDialogPropertyEditor))
					});
				}
				else if (propertyInfo.Name.Equals("VariableName"))
				{
					// The match is on the name alone, whatever the property's type, so any
					// property called VariableName on any type passed here gets the variable
					// picker.
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(VariableNameDialogPropertyEditor))
					});
				}
				else if (propertyInfo.Name.Equals("AuthorizationRight") || propertyInfo.Name.Equals("AcknowledgeAllRightName") || propertyInfo.Name.Equals("AcknowledgeRightName"))
				{
					// AuthorizationRight, AcknowledgeAllRightName and AcknowledgeRightName all
					// share RightDialogPropertyEditor.
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(RightDialogPropertyEditor))
					});
				}
				else if (propertyInfo.Name.Equals("RegionName"))
				{
					// RegionName is the only name that maps to RegionNameDialogPropertyEditor.
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(RegionNameDialogPropertyEditor))
					});
				}
				else if (propertyInfo.Name.Equals("ViewName") || propertyInfo.Name.Equals("DesignTimeView") || propertyInfo.Name.Equals("StartView") || propertyInfo.Name.Equals("ViewNameChecked") || propertyInfo.Name.Equals("ViewNameUnchecked") || propertyInfo.Name.Equals("DialogName") || propertyInfo.Name.Equals("VerificationDialogViewName"))
				{
					// Seven names map to ViewNameDialogPropertyEditor: ViewName, DesignTimeView,
					// StartView, ViewNameChecked, ViewNameUnchecked, DialogName and
					// VerificationDialogViewName. Dialog names and view names therefore share the
					// same picker.
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(ViewNameDialogPropertyEditor))
					});
				}
				else if (propertyInfo.Name.Equals("FormatTime"))
				{
					// FormatTime, FormatDate and DateTimeMode sit in three separate branches, yet
					// each attaches the same DateTimeFormatDialogPropertyEditor. Combining them
					// into one condition would give the same result.
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeFormatDialogPropertyEditor))
					});
				}
				else if (propertyInfo.Name.Equals("FormatDate"))
				{
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeFormatDialogPropertyEditor))
					});
				}
				else if (propertyInfo.Name.Equals("DateTimeMode"))
				{
					builder.AddCustomAttributes(type, propertyInfo.Name, new Attribute[]
					{
						PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeFormatDialogPropertyEditor))
					});
				}
			}
		}
	}
}
