using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// ChangeUnit an Client melden
  /// </summary>
  internal class ChangeUnit : ICommand
  {
    /// <summary>
    /// UnitClassType names the type of the UnitClass as a plain string.
    /// </summary>
    public UnitClass UnitClass { get; set; }

    public string UnitClassType { get; set; }
  }
}
