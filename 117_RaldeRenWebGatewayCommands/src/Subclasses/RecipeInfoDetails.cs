/*
 * Gives a recipe's directory, name and description, along with a long time stamp and the user and
 * machine names.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class RecipeInfoDetails
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public long Timestamp { get; set; }
        public string User { get; set; }
        public string Machine { get; set; }
    }
}
