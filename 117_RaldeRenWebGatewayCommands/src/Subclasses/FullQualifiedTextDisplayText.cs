/*
 * Pairs a fully qualified text with its display text; the only constructor takes both, and there
 * is no parameterless one.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class FullQualifiedTextDisplayText
    {
        public string FullQualifiedText { get; set; }
        public string DisplayText { get; set; }

        public FullQualifiedTextDisplayText(string fullQualifiedText, string displayText)
        {
            FullQualifiedText = fullQualifiedText;
            DisplayText = displayText;
        }
    }
}
