/*
 * Passes one method parameter as an untyped value along with its full type name.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class ServerObjectMethodParameter
    {
        public string FullTypeName { get; set; }
        public object Value { get; set; }
    }
}
