/*
 * Four connection states: none, connected, lost and reconnected after a loss.
 */
namespace RaldeRen.PDBLink
{
    public enum ConnectionState
    {
        None,

        Connected,

        Lost,

        Reconnected,
    }
}
