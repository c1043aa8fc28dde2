// Stand-in for Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing (Visual Studio 2022
// XAML designer property editors). Types of the control library are named by full-name strings.
using System;
using System.ComponentModel;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing
{
    /// <summary>Base of the inline property editors of the designer's property window.</summary>
    public class PropertyValueEditor
    {
        /// <summary>Makes the EditorAttribute that names an editor type for a property.</summary>
        public static EditorAttribute CreateEditorAttribute(Type editorType)
        {
            if (editorType == null) throw new ArgumentNullException(nameof(editorType));
            return new EditorAttribute(editorType, typeof(PropertyValueEditor));
        }
    }

    /// <summary>Base of the editors that open a dialog from the property window.</summary>
    public class DialogPropertyValueEditor : PropertyValueEditor
    {
    }

    /// <summary>Lists the item types (by full name) the collection editor offers for a property.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true)]
    public sealed class NewItemTypesAttribute : Attribute
    {
        public NewItemTypesAttribute(params string[] typeNames) { TypeNames = typeNames; }
        public string[] TypeNames { get; }
        public override object TypeId => this;
    }
}
