using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// Abfrage der Eigenschaften mehrerer Einheitsklassen<br />
  /// Datentyp entspricht einer STL-List des Typs 'UNITCLASS'.<br />
  /// Required GetType of VARIANT is VT_ARRAY | VT_VARIANT because one can not concatenate several elements used in the dictionary
  /// </summary>
  public class QGetUnitClasses : IRequestCommand
  {
    /// <summary>
    /// UnitClassNames has no initializer and stays null unless the client sends it, so handlers
    /// must expect a null list.
    /// </summary>
    public string RequestID { get; set; }

    /// <summary>
    /// Namen der abzufragenden Einheitsklasse.<br />
    /// Liste in der Projektdatenbank-Datei CunitM mit in der RaldeRen-Engine.chm vereinbart.
    /// </summary>
    public List<string> UnitClassNames { get; set; }
  }
}
