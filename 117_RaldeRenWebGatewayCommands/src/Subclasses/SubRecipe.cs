/*
 * Describes a sub-recipe by its name, the name of its file-name variable, its sort index and a
 * comment.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class SubRecipe
    {
        public string Name { get; set; }
        public string FileNameVariableName { get; set; }
        public int SortIndex { get; set; }
        public string Comment { get; set; }
    }
}
