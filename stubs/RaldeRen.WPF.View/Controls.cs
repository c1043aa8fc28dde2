// Plain stand-in for the runtime WPF control library (namespace RaldeRen.Controls, not in this
// tree). The real controls are WPF elements that render; here each is a plain class with the name
// the designer metadata resolves, and only the members the design-time initializers set through
// reflection. A designer host loads this assembly where it would load the control library.
using System.Collections.ObjectModel;

namespace RaldeRen.Controls
{
    /// <summary>Base of the controls bound to one variable.</summary>
    public class VariableBaseControl
    {
        public string VariableName { get; set; }
        public string Text { get; set; }
        public string LocalizableText { get; set; }
        public string LabelText { get; set; }
        public string LocalizableLabelText { get; set; }
    }

    /// <summary>Base of the variable-bound controls with content.</summary>
    public class VariableBaseContentControl : VariableBaseControl
    {
        public object Content { get; set; }
    }

    /// <summary>One coloured value range of a bar.</summary>
    public class Limit
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public object Fill { get; set; }
    }

    public class LimitCollection : Collection<Limit> { }

    public enum AlarmProperty { ActivationTime, Text, Group }

    /// <summary>One column of an alarm line or list.</summary>
    public class AlarmColumn
    {
        public AlarmProperty AlarmProperty { get; set; }
    }

    public class Bar : VariableBaseControl { public LimitCollection Limits { get; set; } }
    public class AlarmLine { public ObservableCollection<AlarmColumn> Columns { get; set; } public string FormatDate { get; set; } public string FormatTime { get; set; } }
    public class AlarmList { public ObservableCollection<AlarmColumn> Columns { get; set; } }
    public class PieSegment : VariableBaseControl { public double Value { get; set; } public object Fill { get; set; } public object Foreground { get; set; } }
    public class PieChart { public ObservableCollection<PieSegment> Items { get; set; } public string LabelText { get; set; } }
    public class ListBoxItem { public string Value { get; set; } public string Text { get; set; } }
    public class ComboBoxItem { public string Value { get; set; } public string Text { get; set; } }
    public class GroupBox { public object Content { get; set; } public string HeaderText { get; set; } public string LocalizableHeaderText { get; set; } }
    public class Label { public string Text { get; set; } public string LocalizableText { get; set; } public object TextMargin { get; set; } }
    public class AlarmNotificationItem { }
    public class Button : VariableBaseContentControl { }
    public class ChangeLanguageAction { }
    public class ChartMarker { }
    public class CheckBox : VariableBaseControl { }
    public class Clock { }
    public class CloseDialogAction { }
    public class CloseViewAction { }
    public class ComboBox : VariableBaseControl { }
    public class DateTimeVarIn : VariableBaseControl { }
    public class DateTimeVarOut : VariableBaseControl { }
    public class DecrementVariableAction { }
    public class Gauge : VariableBaseControl { }
    public class HideViewAction { }
    public class IncrementVariableAction { }
    public class IndexLabel : VariableBaseControl { }
    public class Key : VariableBaseContentControl { }
    public class LanguageChangeRadioButton : VariableBaseControl { }
    public class LanguageChangeSwitch : VariableBaseControl { }
    public class LanguageComboBox : VariableBaseControl { }
    public class ListBox : VariableBaseControl { }
    public class NavigationButton : VariableBaseContentControl { }
    public class NavigationContainer { }
    public class NavigationContainerItem { }
    public class NavigationRadioButton : VariableBaseContentControl { }
    public class NavigationToggleButton : VariableBaseContentControl { }
    public class NotificationItem { }
    public class NumericTextBox : VariableBaseControl { }
    public class NumericVarIn : VariableBaseControl { }
    public class NumericVarOut : VariableBaseControl { }
    public class PDFViewer { }
    public class PanoramaNavigation { }
    public class PanoramaRegion { }
    public class PasswordVarIn : VariableBaseControl { }
    public class PictureBox { }
    public class RadioButton : VariableBaseControl { }
    public class RadioSwitch : VariableBaseControl { }
    public class RangeSlider : VariableBaseControl { }
    public class Region { }
    public class RepeatButton : VariableBaseContentControl { }
    public class ResetBitAction { }
    public class Scale { }
    public class SetBitAction { }
    public class SetVariableAction { }
    public class SetViewAction { }
    public class ShowDialogAction { }
    public class Slider : VariableBaseControl { }
    public class State { }
    public class StatePresenter : VariableBaseControl { }
    public class Switch : VariableBaseControl { }
    public class SymbolPresenter { }
    public class SymbolState { }
    public class TextBlock { }
    public class TextVarIn : VariableBaseControl { }
    public class TextVarOut : VariableBaseControl { }
    public class TimeScale { }
    public class ToggleBitAction { }
    public class ToggleButton : VariableBaseContentControl { }
    public class TouchKeyboard { }
    public class TouchKeyboardButton { }
    public class TouchKeyboardToggleButton { }
    public class TrendChart { }
    public class TrendCurve { }
    public class TrendCurve2 { }
    public class TrendCurveContainer { }
    public class TrendCurveManipulation { }
    public class TrendCurvesContainerDateTime { }
    public class TrendCurvesContainerNumeric { }
    public class TrendCurvesContainerTimeSpan { }
    public class UpDownNumericVarIn : VariableBaseControl { }
    public class VerificationBehavior { }
    public class View { }
    public class WebViewer { }
    public class Wheel : VariableBaseControl { }
    public class XYChart { }
    public class XYCurve { }
    public class XYCurveContainer { }
    public class XYCurveDateTime { }
    public class XYCurveManipulation { }
    public class XYCurveNumeric { }
    public class XYCurveTimeSpan { }
    public class XYCurvesContainerDateTime { }
    public class XYCurvesContainerNumeric { }
    public class XYCurvesContainerTimeSpan { }
}

namespace RaldeRen.Shapes
{
    public class Quadrangle { public double X2 { get; set; } public double X3 { get; set; } public double Y3 { get; set; } public double Y4 { get; set; } public object Fill { get; set; } }
}

namespace RaldeRen.ValidationRules
{
    public class LengthValidationRule { }
}

namespace RaldeRen.ValidationRules
{
    public class MinMaxValueValidationRule { }
}

namespace RaldeRen.ValidationRules
{
    public class StringRangeValidationRule { }
}
