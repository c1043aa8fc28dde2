/*
 * Defines the string keys for alarm class data: one root node name and the column names of an
 * alarm class entry, grouped by purpose. The per-state columns come in five numbered sets that
 * share one numbering.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.AlarmClass
{
    internal class AlarmClassConsts
    {
        /// <summary>
        /// Node names; KeyRoot is the only one.
        /// </summary>
        internal class Nodes
        {
            internal const string KeyRoot = "AlarmClasses";
        }

        internal class Columns
        {
            /// <summary>
            /// Columns that identify and describe an alarm class.
            /// </summary>
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string LanguageText = "LanguageText";
            internal const string ParamNames = "ParamNames";
            internal const string Comment = "Comment";

            /// <summary>
            /// Columns that hold per-class behaviour settings.
            /// </summary>
            internal const string Acknowledge = "Acknowledge";
            internal const string Save = "Save";
            internal const string SingleQuit = "SingleQuit";
            
            /// <summary>
            /// The constant names give the state, while the stored names carry only a number: 1
            /// Active, 2 Inactive, 3 ActiveAcknowledged, 4 AcknowledgedInactive, 5 Cleared. For
            /// example, Cleared maps to Sign5_Text.
            /// </summary>
            internal const string LocalizableTextActive = "Sign1_Text";
            internal const string LocalizableTextInactive = "Sign2_Text";
            internal const string LocalizableTextActiveAcknowledged = "Sign3_Text";
            internal const string LocalizableTextAcknowledgedInactive = "Sign4_Text";
            internal const string LocalizableTextCleared = "Sign5_Text";
            
            /// <summary>
            /// Back colours follow the same numbering, so BackColor3 is ActiveAcknowledged.
            /// </summary>
            internal const string BackColorActive = "BackColor1";
            internal const string BackColorInactive = "BackColor2";
            internal const string BackColorActiveAcknowledged = "BackColor3";
            internal const string BackColorAcknowledgedInactive = "BackColor4";
            internal const string BackColorCleared = "BackColor5";
            
            /// <summary>
            /// Fore colours use the same numbering, so ForeColor5 is Cleared.
            /// </summary>
            internal const string ForeColorActive = "ForeColor1";
            internal const string ForeColorInactive = "ForeColor2";
            internal const string ForeColorActiveAcknowledged = "ForeColor3";
            internal const string ForeColorAcknowledgedInactive = "ForeColor4";
            internal const string ForeColorCleared = "ForeColor5";
            
            /// <summary>
            /// Icons use the same numbering, so Icon1 is Active.
            /// </summary>
            internal const string IconActive = "Icon1";
            internal const string IconInactive = "Icon2";
            internal const string IconActiveAcknowledged = "Icon3";
            internal const string IconAcknowledgedInactive = "Icon4";
            internal const string IconCleared = "Icon5";
        }
    }
}
