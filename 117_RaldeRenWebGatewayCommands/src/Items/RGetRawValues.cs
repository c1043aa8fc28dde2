namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// Return-Datentyp des QGetRawValues Befehl.
  /// </summary>
  public class RGetRawValues : RGetValues, ICommand
  {
  }
}
