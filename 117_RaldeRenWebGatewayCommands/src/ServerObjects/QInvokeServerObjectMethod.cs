/*
 * Request payload that invokes a named method with an ordered list of untyped argument values,
 * matched by RequestID.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class QInvokeServerObjectMethod : IRequestCommand
    {
        public string RequestID { get; set; }
        public string MethodName { get; set; }
        public List<object> ParameterValues { get; set; }
    }
}
