/*
 * Numeric alarm states with the explicit values 0 to 6 used in interop records.
 */
namespace RaldeRen.Server.Interop
{
    public enum ALARM_MODE
    {
        CLEARED_PLC = 0,
        CLEARED_USER = 1,
        INACTIVE = 2,
        CONFIRMED = 3,
        ACTIVE = 4,
        REACTIVATED = 5,
        USER_CLEARED = 6,
    }
}
