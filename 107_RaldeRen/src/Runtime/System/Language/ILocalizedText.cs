/*
 * A text identified by name, group and TextType, exposing its display string and a Changed event
 * that carries LocalizedTextChangedEventArgs.
 */
using System;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.System.Language.Contract;

namespace RaldeRen.Runtime.System.Language
{
  public interface ILocalizedText
  {
    string TextName { get; }
    string TextGroup { get; }
    TextType TextType { get; }
    string DisplayText { get; }

    event EventHandler<LocalizedTextChangedEventArgs> Changed;
  }
}
