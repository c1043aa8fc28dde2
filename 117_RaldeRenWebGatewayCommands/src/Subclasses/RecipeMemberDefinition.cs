/*
 * Defines one recipe member by its variable full name, untyped default value, sort index,
 * localizable text and comment.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class RecipeMemberDefinition
    {
        public string VariableFullName { get; set; }
        public object DefaultValue { get; set; }
        public int SortIndex { get; set; }
        public string LocalizableText { get; set; }
        public string Comment { get; set; }
    }
}
