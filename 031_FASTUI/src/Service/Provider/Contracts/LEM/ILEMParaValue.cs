/*
 * Holds one LEM parameter value in several forms: unsigned, signed, float, character array or text
 * list id.
 */
using System;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public interface ILEMParaValue
    {
        UInt32 dwValue { get; set; }
        Int32 dnValue { get; set; }
        float fValue { get; set; }
        char[] stValue { get; set; }
        UInt32 dwTextListID { get; set; }
    }
}
