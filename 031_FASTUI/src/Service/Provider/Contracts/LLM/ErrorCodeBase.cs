/*
 * Holds -5000 as the base value for LLM error codes.
 */
namespace FAST.UI.Service.Provider.Contracts.LLM
{
    public class ErrorCodeBase
    {
        /// <summary>
        /// LLM_ERROR_CODES_BASE
        /// </summary>
        public const int LLM_ERROR_BASE = -5000;
    }
}
