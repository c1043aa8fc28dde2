using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// TextFormate zurücksetzen
  /// </summary>
  internal class QResetTextFormats : IRequestCommand
  {
    /// <summary>
    /// TextKeys and Lcids have no initializer and are null unless the client sends them.
    /// </summary>
    public string RequestID { get; set; }

    /// <summary>
    /// Textschlüssel, für die alle Textformate auf Default zurück gesetzt werden sollen
    /// </summary>
    public List<string> TextKeys { get; set; }

    /// <summary>
    /// Lcids für die Spezialfälle, nur die Textformate für den angegebenen Textschlüssel und auch nur für die angegebene Lcids zurückzusetzen
    /// </summary>
    public List<int> Lcids { get; set; }
  }
}
