/*
 * Event data carrying the LMH function view after it changes.
 */
using FAST.UI.LMH.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public class LMHChangedEventArgs : System.EventArgs
    {
        public ILMH LMHFunctionView { get; set; }
    }
}
