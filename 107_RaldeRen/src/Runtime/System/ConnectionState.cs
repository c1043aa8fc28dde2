/*
 * Connection states; None is zero and therefore the default value.
 */
namespace RaldeRen.Runtime.System
{
    public enum ConnectionState
    {
        None = 0,
        Connected = 1,
        Lost = 2,
        Reconnected = 3
    }
}
