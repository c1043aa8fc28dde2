using System;

namespace MelveLor.Development
{
    /// <summary>
    /// Which kinds of definitions the studio's item selection dialog offers.
    /// </summary>
    [Flags]
    public enum ItemDefinitionTypeFilter
    {
        None = 0,
        Variables = 1,
        Dim = 2,
        Constants = 4,
        TagDefinition = 8,
        TagTypeDefinition = 16,
        AlarmDefinition = 32,
        AlarmTypeDefinition = 64,
        BITBLOCK = 128,
        Connected = 256,
        MemoryOnly = 512,
        TagItems = Variables,
        Device = 1024,
        IPC = 2048,
        TagDevice = 4096,
        L1 = 8192,
        L2 = 16384,
        L3 = 32768,
        L4 = 65536,
        L5 = 131072,
        All = Variables | Dim | Constants | TagDefinition | TagTypeDefinition | AlarmDefinition | AlarmTypeDefinition | BITBLOCK | Connected | MemoryOnly | Device | IPC | TagDevice | L1 | L2 | L3 | L4 | L5,
        AllTypes = All,
    }

    /// <summary>
    /// The item selection dialog's settings (RaldeRen.Controls.Design) with the definition kinds
    /// that the property pages narrow it to.
    /// </summary>
    public class ItemSelectionDialogSettings : RaldeRen.Controls.Design.ItemSelectionDialogSettings
    {
        public ItemDefinitionTypeFilter ItemDefinitionTypeFilter { get; set; }

        /// <summary>
        /// The variable the dialog opens on, and the one chosen.
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// The entry the dialog is opened for: project kind, provider, system, node type, multiple
        /// selection and clipboard name.
        /// </summary>
        public ItemSelectionDialogFilter Filter { get; set; }

        /// <summary>
        /// The pages take their settings straight from ItemSelectionDialogFilter.GetFilter(...).
        /// </summary>
        public static implicit operator ItemSelectionDialogSettings(ItemSelectionDialogFilter filter)
        {
            return filter == null ? null : new ItemSelectionDialogSettings { Filter = filter };
        }
    }
}
