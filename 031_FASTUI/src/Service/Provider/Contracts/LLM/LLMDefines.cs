namespace FAST.UI.Service.Provider.Contracts.LLM
{
    /// <summary>
    /// Holds LLM-side constants; it has only one so far.
    /// </summary>
    public class LLMDefines
    {
        public const byte PRAGMA = 0;
    }
}
