/*
 * Three alarm event states stored in a byte, numbered zero to two.
 */
namespace FAST.UI.LMH.Enums
{
    public enum EventStateEnum : byte
    { 
        ClearAlarm = 0,
        ResetAlarm = 1,
        SetAlarm = 2
    }
}
