/*
 * Lists five change causes, with implicit values 0 through 4.
 */
namespace RaldeRen.WebHosting
{
    public enum WebHostChangedChangeCause
    {
        Added,
        Changed,
        Removed,
        Hosted,
        Deleted
    }
}
