using System.Threading.Tasks;

namespace FAST.UI.LEM;

/// <summary>
/// Clears the reset-request flag, so that a later reset request can be detected again.
/// </summary>
public interface ILEMServiceRequestReset
{
    /// <summary>
    ///     Writes the value false to the S3 variable 'lanrovelLogbookUserActions.bRequestReset'.
    /// </summary>
    /// <returns>Task&lt;bool&gt; true, if successful, otherwise false</returns>
    Task<bool> ResetLEMRequestResetVariableAsync();
}
