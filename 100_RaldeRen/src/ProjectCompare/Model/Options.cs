namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// The compare options the options dialog shows and AskCopyBlockerDialog is handed. No caller
    /// reads or sets one of them yet.
    /// </summary>
    public class Options
    {
    }
}
