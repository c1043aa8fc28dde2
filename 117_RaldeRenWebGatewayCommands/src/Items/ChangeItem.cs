/*
 * Properties is get-only and created once per instance, so callers add entries to it instead of
 * replacing it; Quality and ChangeSource are plain settable values.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// ChangeEvent an Client melden
  /// </summary>
  public class ChangeItem: ICommand
  {
    public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();

    public Quality Quality { get; set; }

    public string ChangeSource { get; set; }
  }
}
