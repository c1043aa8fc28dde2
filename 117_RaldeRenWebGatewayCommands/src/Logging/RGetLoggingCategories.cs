/*
 * Response with RequestID, Authorized and a list of category name strings, null until assigned.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class RGetLoggingCategories : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public List<string> Categories { get; set; }
  }
}
