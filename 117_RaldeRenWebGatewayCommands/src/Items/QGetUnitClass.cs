namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// Abfrage der Eigenschaften einer einzelnen Einheitsklasse<br />
  /// Datentyp entspricht einem Struct des Typs 'UNITCLASS'
  /// </summary>
  internal class QGetUnitClass : IRequestCommand
  {
    /// <summary>
    /// One name per request. QGetUnitClasses queries several names in one round trip.
    /// </summary>
    public string RequestID { get; set; }

    /// <summary>
    /// Name der abzufragenden Einheitsklasse.<br />
    /// Liste in der Projektdatenbank-Datei CunitM mit in der RaldeRen-Engine.chm vereinbart.
    /// </summary>
    public string UnitClassName { get; set; }
  }
}
