/*
 * Holds the string keys used for alarm class data: one root node name and the column name of each
 * alarm class field.
 */
namespace MelveLor.PDB.Access.Systems.Alarm.Helper.AlarmClass
{
    internal class AlarmClassConsts
    {
        internal class Nodes
        {
            /// <summary>
            /// The root key sits in its own nested class, apart from the column names below.
            /// </summary>
            internal const string KeyRoot = "AlarmClasses";
        }

        internal class Columns
        {
            /// <summary>
            /// These strings are the stored column names, so each value must match the source
            /// exactly, while the C# constant names can be renamed freely.
            /// </summary>
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string Comment = "Comment";
            internal const string Acknowledge = "Acknowledge";
            internal const string Save = "Save";
            internal const string SingleQuit = "SingleQuit";
            internal const string Print = "Print";
            internal const string Event = "Event";
            internal const string Handling = "Handling";
            /// <summary>
            /// Colour columns use numbered stored names, where 1 to 4 stand for active, inactive,
            /// active acknowledged and acknowledged inactive.
            /// </summary>
            internal const string BackColorActive = "BackColor1";
            internal const string BackColorInactive = "BackColor2";
            internal const string BackColorActiveAcknowledged = "BackColor3";
            internal const string BackColorAcknowledgedInactive = "BackColor4";
            internal const string ForeColorActive = "ForeColor1";
            internal const string ForeColorInactive = "ForeColor2";
            internal const string ForeColorActiveAcknowledged = "ForeColor3";
            internal const string ForeColorAcknowledgedInactive = "ForeColor4";
            /// <summary>
            /// Icon columns follow the same 1 to 4 state numbering as the colour columns above.
            /// </summary>
            internal const string IconActive = "Icon1";
            internal const string IconInactive = "Icon2";
            internal const string IconActiveAcknowledged = "Icon3";
            internal const string IconAcknowledgedInactive = "Icon4";
        }
    }
}
