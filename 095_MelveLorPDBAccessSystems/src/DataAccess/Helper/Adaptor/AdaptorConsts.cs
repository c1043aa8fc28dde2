/*
 * Holds column name constants for adaptor data, grouped into Columns and DataColumns so callers
 * index rows by these names, not by repeated string literals.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Adaptor
{
    internal class AdaptorConsts
    {
        /// <summary>
        /// Each constant's value equals its identifier, so the C# name and the column string always
        /// match.
        /// </summary>
        internal class Columns
        { 
            internal const string ID                   =   "ID";
            internal const string Name                 =   "Name";
            internal const string Enabled              =   "Enabled";
            internal const string Comment              =   "Comment";
            internal const string DeactivatedChannels  =   "DeactivatedChannels";
            internal const string VirtualAdaptor       =   "VirtualAdaptor";
        }

        internal class DataColumns
        {
            internal const string Channels = "Channels";
            internal const string States = "States";
        }
    }
}
