namespace MelveLor.Development.Selection.Dialogs.Language
{
    /// <summary>
    /// One parameter attached to a text, as the studio's text parameter dialog edits it: its place
    /// in the text (Index), name, comment and whether its value is stored with the text. The
    /// subclasses are the kinds of value a parameter shows.
    /// </summary>
    public abstract partial class TextAttachedParameterBase
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public bool Storable { get; set; }
    }

    /// <summary>The value of a variable, optionally unit-converted.</summary>
    public partial class TextAttachedParameterVariableValue : TextAttachedParameterBase
    {
        public string VariableName { get; set; }
        public bool UseUnitConversion { get; set; }
        public bool AvoidCache { get; set; }
    }

    /// <summary>The text of a variable.</summary>
    public partial class TextAttachedParameterVariableText : TextAttachedParameterBase
    {
        public string VariableName { get; set; }
    }

    /// <summary>A localizable text, named by its full name.</summary>
    public partial class TextAttachedParameterLocalizableText : TextAttachedParameterBase
    {
        public string LocalizableFullName { get; set; }
    }

    /// <summary>The text of a text group that a variable's value selects.</summary>
    public partial class TextAttachedParameterLocalizableEnumurable : TextAttachedParameterBase
    {
        public string VariableName { get; set; }
        public string LocalizableGroupFullName { get; set; }
    }

    /// <summary>The system time, local or UTC.</summary>
    public partial class TextAttachedParameterSystemTime : TextAttachedParameterBase
    {
        public bool UseUTC { get; set; }
    }

    /// <summary>The name or text of the object the text belongs to (by its hierarchical key).</summary>
    public partial class TextAttachedParameterParentText : TextAttachedParameterBase
    {
        public string HierarchicalKey { get; set; }
        public bool UseText { get; set; }
    }
}
