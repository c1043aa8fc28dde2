/*
 * Request with a RequestID and a list of ChangedTextFormats; with no constructor, TextFormats
 * stays null unless the sender provides it.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// TextFormate zu bestehenden Textschluesseln aktualisieren
  /// </summary>
  internal class QChangeTextFormats : IRequestCommand
  {
    public string RequestID { get; set; }
    public List<ChangedTextFormats> TextFormats { get; set; }
  }
}
