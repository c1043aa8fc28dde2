/*
 * Holds one member's untyped value and variable name, along with an error code string.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class RecipeValue
    {
        public object Value { get; set; }
        public string VariableName { get; set; }

        public string ErrorCode { get; set; }
    }
}
