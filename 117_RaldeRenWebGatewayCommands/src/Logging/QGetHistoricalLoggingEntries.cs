/*
 * Request holding list filters for categories, client machines, events, file names and users, plus
 * a MinTime to MaxTime range; with no constructor, the lists stay null and both times zero unless
 * sent.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Logging
{
  // ReSharper disable once InconsistentNaming
  internal class QGetHistoricalLoggingEntries : IRequestCommand
  {
    public string RequestID { get; set; }

    public List<string> CategoryNames { get; set; }

    public List<string> ClientMachines { get; set; }

    public List<string> EventNames { get; set; }

    public List<string> FileNames { get; set; }

    public long MinTime { get; set; }

    public long MaxTime { get; set; }

    public List<string> Users { get; set; }
  }
}
