/*
 * Groups string constants in nested classes, one node key name and one column name, visible only
 * within this assembly.
 */
namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Types
{
    internal class AlarmTypeValueConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "ValueAlarms";
        }

        internal class Columns
        {
            internal const string Value = "Value";
        }
    }
}
