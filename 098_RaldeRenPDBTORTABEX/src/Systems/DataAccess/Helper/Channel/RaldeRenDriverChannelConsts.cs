/*
 * Adds to ChannelConsts the setting names for driver channels: device, driver name, synchronous
 * start-value reading and communication, and handling of bad-quality values.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Channel
{
    #region RaldeRenDriverChannelConsts
    internal class RaldeRenDriverChannelConsts : ChannelConsts
    {
        #region RaldeRenDriverChannelConsts
        internal const string Device = "Device";
        internal const string DriverName = "DriverName";
        /// <summary>
        /// These strings match those in OPCBaseChannelConsts but are declared again, because this
        /// class derives directly from ChannelConsts.
        /// </summary>
        internal const string DontReadStartValuesSynchronous = "DontReadStartValuesSynchronous";
        internal const string AllowSynchronousCommunication = "AllowSynchronousCommunication";
        internal const string IgnoreBadQualityValues = "IgnoreBadQualityValues";
        #endregion // RaldeRenDriverChannelConsts
    }
    #endregion // RaldeRenDriverChannelConsts
}
