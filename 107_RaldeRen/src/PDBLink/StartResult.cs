/*
 * Start outcomes: zero means success, and each failure is a negative code.
 */
namespace RaldeRen.PDBLink
{
    public enum StartResult
    {
        Succeeded = 0,
        InvalidClientSettings = -1,
        ExceptionStartingServer = -100,
        NoServerConfiguration = -112
    }
}
