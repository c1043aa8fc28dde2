using RaldeRen.WpfPropertyGrid;

namespace RaldeRen.Controls.Design
{
    // The dialog editors the attribute table names for control properties. The studio's property
    // grid opens the matching selection dialog of the studio when the property's editor button is
    // pressed.

    /// <summary>Picks a variable name for a property.</summary>
    public class VariableNameDialogPropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks a unit class name.</summary>
    public class UnitClassDialogPropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks or edits a localizable text.</summary>
    public class TextDialogPropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks a region name.</summary>
    public class RegionNameDialogPropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks a view (or dialog) name.</summary>
    public class ViewNameDialogPropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks a trend or archive name.</summary>
    public class TrendDialogPropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks a project language.</summary>
    public class LanguagePropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks a date or time format.</summary>
    public class DateTimeFormatDialogPropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks an authorization right.</summary>
    public class RightDialogPropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks an image of the project.</summary>
    public class ImageSourcePropertyEditor : DialogPropertyEditor { }

    /// <summary>Picks a symbol of the project as a data template.</summary>
    public class SymbolDataTemplatePropertyEditor : DialogPropertyEditor { }
}
