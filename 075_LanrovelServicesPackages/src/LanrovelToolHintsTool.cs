namespace Lanrovel.Services.Packages
{
  /// <summary>
  /// A tool entry of the LanrovelToolHints.xml file on the download server.
  /// </summary>
  [System.Xml.Serialization.XmlType(AnonymousType = true)]
  public class LanrovelToolHintsTool
  {
  }
}
