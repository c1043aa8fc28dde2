/*
 * Event data carrying the license manager view after an LLM change.
 */
using FAST.UI.LLM.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public class LLMChangedEventArgs : System.EventArgs
    {
        public ILLM LLMLicenseManager { get; set; }
    }
}
