/*
 * Names the tree-node key and the table column names used for variable groups, split into Nodes
 * and Columns so helper code refers to constants instead of repeating string literals.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.VariableGroup
{
    class VariableGroupConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "Groups";
        }

        internal class Columns
        {
            internal const string Name = "Name";
            internal const string Comment = "Comment";                     //Kommentar

            /// <summary>
            /// The constant's name and its value differ: the column itself is called "ActiveMode",
            /// so any lookup by column text must use that value.
            /// </summary>
            internal const string ActivationMode = "ActiveMode";
            internal const string ActivationName = "ActivationName";
            internal const string AutoActivate = "AutoActivate";
            internal const string Activation = "Activation";               //Freigabevariable

            internal const string Enabled = "Enabled";
            internal const string PercentDeadband = "PercentDeadband";     //Totband OPC-Server (%)
            internal const string CreateDeadband = "CreateDeadband";       //Totband erstellen
            internal const string AsyncRead = "AsyncRead";
            internal const string UpdateRate = "UpdateRate";               //Datenakquisitionszyklus (ms)    
            internal const string TimeBias = "TimeBias";
            internal const string AsyncWrite = "AsyncWrite";
            internal const string ReadMode = "ReadMode";
            internal const string WriteMode = "WriteMode";
        }
    }
}
