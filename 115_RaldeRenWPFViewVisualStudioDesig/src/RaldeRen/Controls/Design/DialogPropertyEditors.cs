using System;
using Microsoft.Windows.Design.PropertyEditing;

namespace RaldeRen.Controls.Design
{
    // The dialog editors the attribute table names for control properties. The designer opens
    // the matching dialog of the engineering studio (variable, text, view, trend, date/time format,
    // right or region selection) when the property's editor button is pressed.

    /// <summary>Picks a variable name for a property.</summary>
    public class VariableNameDialogPropertyEditor : DialogPropertyValueEditor { }

    /// <summary>Picks or edits a localizable text.</summary>
    public class TextDialogPropertyEditor : DialogPropertyValueEditor { }

    /// <summary>Picks a view (or dialog) name.</summary>
    public class ViewNameDialogPropertyEditor : DialogPropertyValueEditor { }

    /// <summary>Picks a trend or archive name.</summary>
    public class TrendDialogPropertyEditor : DialogPropertyValueEditor { }

    /// <summary>Picks a date or time format.</summary>
    public class DateTimeFormatDialogPropertyEditor : DialogPropertyValueEditor { }

    /// <summary>Picks an authorization right.</summary>
    public class RightDialogPropertyEditor : DialogPropertyValueEditor { }

    /// <summary>Picks a region name.</summary>
    public class RegionNameDialogPropertyEditor : DialogPropertyValueEditor { }

    /// <summary>Names the toolbox image of a control: an embedded resource beside the given type.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ThumbnailAttribute : Attribute
    {
        public ThumbnailAttribute(Type resourceAnchor, string resourceName)
        {
            ResourceAnchor = resourceAnchor;
            ResourceName = resourceName;
        }

        public Type ResourceAnchor { get; }
        public string ResourceName { get; }
    }
}
