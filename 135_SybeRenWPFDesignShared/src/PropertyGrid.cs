using System;
using RaldeRen.Controls.Design;

namespace RaldeRen.WpfPropertyGrid
{
    /// <summary>Base of the property grid's editors that open a dialog to pick a value.</summary>
    public class DialogPropertyEditor
    {
    }

    /// <summary>
    /// Marks a control type whose copies ask for a new variable: when the designer duplicates the
    /// control, it opens the variable selection for the named property, narrowed by the settings
    /// (null: no restriction).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DuplicateWithVariableSelectionAttribute : Attribute
    {
        public DuplicateWithVariableSelectionAttribute(string propertyName, ItemSelectionDialogSettings itemSelectionDialogSettings)
        {
            PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            ItemSelectionDialogSettings = itemSelectionDialogSettings;
        }

        public string PropertyName { get; }
        public ItemSelectionDialogSettings ItemSelectionDialogSettings { get; }
        public override object TypeId => this;
    }
}
