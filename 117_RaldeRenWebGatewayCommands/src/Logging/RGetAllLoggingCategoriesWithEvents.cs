/*
 * Response with RequestID, Authorized and a LoggingCategory list; with no constructor, Authorized
 * starts false and Categories null.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Logging
{
  public class RGetAllLoggingCategoriesWithEvents : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public List<LoggingCategory> Categories { get; set; }
  }
}
