/*
 * Response whose constructor sets Authorized to true and creates an empty Values list.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// Return-Datentyp des QGetValues Befehl.
  /// </summary>
  public class RGetValues : ICommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    /// <summary>
    /// The setter is private, so code outside this class fills the existing list and cannot replace
    /// it.
    /// </summary>
    public List<ItemResultValue> Values { get; private set; }

    public RGetValues()
    {
      Authorized = true;
      Values = new List<ItemResultValue>();
    }
  }
}
