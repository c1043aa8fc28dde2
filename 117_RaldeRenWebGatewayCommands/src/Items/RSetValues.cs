/*
 * Response whose constructor sets Authorized to true and creates an empty Results list.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// Return-Datentyp des QSetValues Befehl.
  /// </summary>
  public class RSetValues : ICommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    /// <summary>
    /// The setter is private, so code outside this class fills the existing list and cannot replace
    /// it.
    /// </summary>
    public List<ItemResult> Results { get; private set; }

    public RSetValues()
    {
      Authorized = true;
      Results = new List<ItemResult>();
    }

  }
}
