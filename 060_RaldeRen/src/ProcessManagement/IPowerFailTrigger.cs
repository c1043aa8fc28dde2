using System.Threading.Tasks;

namespace RaldeRen.ProcessManagement;

/// <summary>
///     Provides methods for the power fail management.
/// </summary>
public interface IPowerFailTrigger
{
    /// <summary>
    /// Called through the power-fail sequence shown in PowerFailStatus, from quick power down to
    /// power up.
    /// </summary>
    Task QuickPowerDownAsync();
    Task PowerDownAsync();
    Task PowerCriticalAsync();
    Task PowerUpAsync();
}
