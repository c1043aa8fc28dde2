/*
 * Describes one logging event; LoggingCategory.Events lists it as CategoryFullName, then a dot,
 * then Name.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class LoggingEvent
    {
        public string Name { get; set; }
        public string LocalizedName { get; set; }
        public bool Enabled { get; set; }
        public string CategoryFullName { get; set; }
        public string LocalizableText { get; set; }
    }
}
