/*
 * Describes one right by its name, comment and localizable text, and whether it is active.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class Right
    {
        public string Name { get; set; }
        public string Comment { get; set; }
        public string LocalizableText { get; set; }
        public bool Active { get; set; }
    }
}
