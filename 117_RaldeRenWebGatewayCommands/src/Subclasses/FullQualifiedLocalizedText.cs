/*
 * Holds a localized text's identifier, its fully qualified and display forms, and its group, name
 * and type strings.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class FullQualifiedLocalizedText
    {
        public string TextID { get; set; }
        public string FullQualifiedText { get; set; }
        public string DisplayText { get; set; }
        public string TextGroup { get; set; }
        public string TextName { get; set; }
        public string TextType { get; set; }
    }
}
