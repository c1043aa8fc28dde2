/*
 * Alarm event states, backed by byte values 0 to 2.
 */
namespace FAST.UI.Interfaces
{
    #region enums
    public enum EventStateEnum : byte
    {
        /// <summary>
        /// Zero, so also the default value of this enum.
        /// </summary>
        ResetAlarm = 0,
        ClearAlarm = 1,
        SetAlarm = 2
    } // enum

    #endregion
} // namespace
