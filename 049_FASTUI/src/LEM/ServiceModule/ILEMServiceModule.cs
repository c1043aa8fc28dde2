namespace FAST.UI.LEM.ServiceModule.Contracts
{
    /// <summary>
    /// Marks the LEM runtime module (FAST.UI.Runtime.LEMService) that the runtime creates by type name.
    /// </summary>
    public interface ILEMServiceModule
    {
    }
}
