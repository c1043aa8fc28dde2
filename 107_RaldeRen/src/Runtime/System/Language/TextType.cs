/*
 * Text categories; Application is an alias with the same value as ClientApplication.
 */
namespace RaldeRen.Runtime.System.Language
{
  public enum TextType
  {
    ClientApplication,
    ClientSystem,
    ServerApplication,
    ServerSystem,
    Application = ClientApplication,
  }
}
