using System.Collections.Generic;
using LXD;

namespace FAST.UI.Interfaces
{
    //Class representing load specification file application global, and error list located inside *.LXD file
    public interface ILXDApplication
    {
        /// <summary>
        /// CodeList and Menu are typed as object, so their shape must be checked where they are
        /// used.
        /// </summary>
        LXD.LXDApplicationApplicationIdentity ApplicationIdentity { get; set; }
        object CodeList { get; set; }
        List<LXDApplicationError> ErrorList { get; set; }
        object Menu { get; set; }
        LXD.LXDApplicationObjectList ObjectList { get; set; }
    }
}
