namespace FAST.UI.LMH.Contracts
{
    /// <summary>
    /// Marks the LMH runtime module (FAST.UI.Runtime.LMHService) that the runtime creates by type name.
    /// </summary>
    public interface ILMHServiceModule
    {
    }
}
