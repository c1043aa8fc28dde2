/*
 * Clear-error record: a version number and the 16-bit id of the error.
 */
using System;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public interface ILEMClearErrorData
    {
        uint Version { get; set; }
        ushort ErrorId { get; set; }
    }
}
