/*
 * Names the columns of variable group data as string constants in one nested Columns class; Name
 * here is the bare "Name", unlike the prefixed name in VariableConsts, while Enabled and Comment
 * match that class's values.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Variable
{
    internal class VariableGroupConsts
    {
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string ActiveMode = "ActiveMode";
            internal const string Activation = "Activation";
            internal const string AsyncRead = "AsyncRead";
            internal const string AsyncWrite = "AsyncWrite";
            internal const string PercentDeadband = "PercentDeadband";
            internal const string TimeBias = "TimeBias";
            internal const string UpdateRate = "UpdateRate";
            internal const string Enabled = "Enabled";
            internal const string Comment = "Comment";
            internal const string ReadMode = "ReadMode";
            internal const string WriteMode = "WriteMode";            
        }
    }
}
