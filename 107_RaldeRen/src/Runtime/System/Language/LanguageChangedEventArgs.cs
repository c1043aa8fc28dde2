namespace RaldeRen.Runtime.System.Language
{
    /// <summary>
    /// Carries the newly active language's LCID to language-change handlers.
    /// </summary>
    public class LanguageChangedEventArgs : DeferrableEventArgs
    {
        public LanguageChangedEventArgs(int newLcid)
        {
            NewLCID = newLcid;
        }

        public int NewLCID { get; }
    }
}
