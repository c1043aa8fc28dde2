/*
 * Declares no constants of its own, so it offers only the names inherited from ChannelConsts.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Channel
{
    #region RaldeRen32DriverChannelConsts
    internal class RaldeRen32DriverChannelConsts : ChannelConsts
    {
        #region RaldeRen32DriverChannelConsts
        #endregion // RaldeRen32DriverChannelConsts
    }
    #endregion // RaldeRen32DriverChannelConsts
}
