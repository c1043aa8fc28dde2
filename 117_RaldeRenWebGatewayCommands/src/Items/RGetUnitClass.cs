using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  /// <inheritdoc cref="QGetUnitClass" />
  /// <summary>
  /// Return-Datentyp des QGetUnitClass Befehl.
  /// </summary>
  public class RGetUnitClass : IResponseCommand
  {
    /// <summary>
    /// Echoes UnitClassName, so a reply can be matched to its name as well as to RequestID.
    /// </summary>
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    /// <summary>
    /// Zurückgelieferte Struktur
    /// </summary>
    public UnitClass UnitClass { get; set; }

    ///<inheritdoc cref="QGetUnitClass.UnitClassName"/>
    public string UnitClassName { get; set; }
  }
}
