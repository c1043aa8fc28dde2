/*
 * Holds two string constants under Columns, each with a value equal to its own identifier.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Channel
{
    internal class DriverChannelConsts
    {
        internal class Columns
        {
            internal const string AllowSynchronousCommunication = "AllowSynchronousCommunication";
            internal const string Device = "Device";
        }
    }
}
