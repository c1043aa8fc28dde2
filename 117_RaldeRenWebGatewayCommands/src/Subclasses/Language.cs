/*
 * Describes a language by its culture display name, LCID and text.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class Language
    {
        public string CultureDisplayName { get; set; }
        public int LCID { get; set; }
        public string Text { get; set; }
    }
}
