/*
 * Carries the new LCID to handlers of a deferrable language-changed event.
 */
namespace RaldeRen.Runtime.System.Language
{
    public class LanguageChangedEventArgs : RaldeRen.Async.AsyncDeferrableEventArgs
    {
        public LanguageChangedEventArgs(int newLcid)
        {
            NewLCID = newLcid;
        }

        public int NewLCID { get; }
    }
}
