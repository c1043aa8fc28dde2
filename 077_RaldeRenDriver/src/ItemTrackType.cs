using System;
namespace RaldeRen.Driver
{
    /// <summary>
    /// Flags for tracking
    /// </summary>
    [Flags]
    public enum ItemTrackType
    {
        /// <summary>
        /// Not Tracked
        /// </summary>
        None = 0,

        /// <summary>
        /// Track Read access
        /// </summary>
        Read = 1,

        /// <summary>
        /// Track write access
        /// </summary>
        Write = 2,

        /// <summary>
        /// Track value change
        /// </summary>
        Change = 4
    }
}
