
/*
 * Request payload asking for one property's value by name, keyed by RequestID.
 */
namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class QGetServerObjectPropertyValue : IRequestCommand
    {
        public string RequestID { get; set; }
        public string PropertyName { get; set; }
    }
}
