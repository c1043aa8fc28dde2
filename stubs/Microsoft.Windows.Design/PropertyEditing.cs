// Stand-in for Microsoft.Windows.Design.PropertyEditing (WPF designer property editors).
using System;
using System.ComponentModel;

namespace Microsoft.Windows.Design.PropertyEditing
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

    /// <summary>Lists the item types the collection editor offers for a property.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true)]
    public sealed class NewItemTypesAttribute : Attribute
    {
        public NewItemTypesAttribute(params Type[] types) { Types = types; }
        public Type[] Types { get; }
        public override object TypeId => this;
    }
}
