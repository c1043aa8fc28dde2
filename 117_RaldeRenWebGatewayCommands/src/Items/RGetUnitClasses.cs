using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// Return-Datentyp des QGetUnitClasses Befehl.
  /// </summary>
  public class RGetUnitClasses : IResponseCommand
  {
    /// <summary>
    /// Each entry pairs the requested name with its result, so results stay matched to names. The
    /// list starts empty, not null.
    /// </summary>
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    /// <summary>
    /// UnitClass-Liste
    /// </summary>
    public List<UnitClassWithName> UnitClassesWithNames { get; set; } = new List<UnitClassWithName>();
  }

  /// <summary>
  /// Format der zurückgelieferten Klasse zu einer namensbasierten Abfrage
  /// </summary>
  public class UnitClassWithName
  {
    /// <summary>
    /// Zu der Abfrage verwendeter Name
    /// </summary>
    public string UnitClassName { get; set; }

    /// <summary>
    /// Zurückgelieferte Struktur
    /// </summary>
    public UnitClass UnitClass { get; set; }
  }
}
