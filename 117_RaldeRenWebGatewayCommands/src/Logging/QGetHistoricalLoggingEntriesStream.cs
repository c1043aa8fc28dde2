/*
 * Same filter fields as the non-stream request: five string lists and a MinTime to MaxTime range;
 * with no constructor, the lists start null and the times zero.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Logging
{
  public class QGetHistoricalLoggingEntriesStream : IRequestCommand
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
