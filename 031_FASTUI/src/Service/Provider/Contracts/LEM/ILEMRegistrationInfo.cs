/*
 * LEM registration record: a version, the component name as a native pointer, the layer, a text
 * reference id and extra component info.
 */
using System;

using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public interface ILEMRegistrationInfo
    {
        uint Version { get; set; }
        IntPtr ComponentName { get; set; }
        LEM_LAYER Layer { get; set; }
        ushort TextRefId { get; set; }
        uint AdditionalCmpInfos { get; set; }
    }
}
