/*
 * Describes one event parameter by its size, type code and value.
 */
using System;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public interface ILEMParameterItem
    {
        byte Size { get; set; }
        short Type { get; set; }
        ILEMParaValue Value { get; set; }
    }
}
