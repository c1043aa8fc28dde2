namespace FAST.UI.LLM.Contracts
{
    /// <summary>
    /// Marks the LLM runtime module (FAST.UI.Runtime.LLMService) that the runtime creates by type name.
    /// </summary>
    public interface ILLMServiceModule
    {
    }
}
