
/*
 * Request payload that sets a named property to an untyped value, matched by RequestID.
 */
namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class QSetServerObjectPropertyValue : IRequestCommand
    {
        public string RequestID { get; set; }
        public string PropertyName { get; set; }
        public object PropertyValue { get; set; }
    }
}
