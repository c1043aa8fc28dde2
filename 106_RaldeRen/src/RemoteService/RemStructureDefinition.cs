using Order = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Data contract for a structure definition. Members entries can carry level prefixes, so a name
  /// must be parsed before it is compared.
  /// </summary>
  public class RemStructureDefinition
  {
    /// <summary>
    /// member names of structure (string-array widened with level indicators (#L1#_name)
    /// </summary>
    [Order(421)]
    public string[] Members { get; set; }

    /// <summary>
    /// structure name
    /// </summary>
    [Order(424)]
    public string Name { get; set; }

    /// <summary>
    /// Comment like in database
    /// </summary>
    [Order(427)]
    public string Comment { get; set; }

    /// <summary>
    /// This flag is passed through as is. Nothing in this type sorts Members by it.
    /// </summary>
    [Order(430)]
    public bool OrderByOffset { get; set; }
  }
}
