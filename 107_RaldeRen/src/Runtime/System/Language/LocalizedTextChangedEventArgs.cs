using System;

namespace RaldeRen.Runtime.System.Language
{
  /// <summary>
  /// A class which is used to transfer information about localized text modifications
  /// </summary>
  public class LocalizedTextChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of LocalizedTextChangedEventArgs
    /// </summary>
    /// <param name="localizedText">The localized text</param>
    /// <param name="textType">The text type</param>
    /// <param name="localizableTextGroup">The text group name</param>
    /// <param name="textName">The text name</param>
    /// <param name="changeCause">The change cause</param>
    public LocalizedTextChangedEventArgs(string localizedText, TextType textType, string localizableTextGroup, string textName, TextChangedBy changeCause)
    {
      // All values are set once here; the properties have private setters, so the arguments cannot
      // be changed after the event is raised.
      this.ChangeCause = changeCause;
      this.TextType = textType;
      this.LocalizableTextGroup = localizableTextGroup;
      // The text name parameter is stored in LocalizableText, and the localized text in
      // DisplayText.
      this.LocalizableText = textName;
      this.DisplayText = localizedText;
    }

    /// <summary>
    /// Displayed text
    /// </summary>
    public string DisplayText { get; private set; }

    /// <summary>
    /// Localizable text name
    /// </summary>
    public string LocalizableText { get; private set; }

    /// <summary>
    /// Localizable text group name
    /// </summary>
    public string LocalizableTextGroup { get; private set; }

    /// <summary>
    /// Localizable text type
    /// </summary>
    public TextType TextType { get; private set; }

    /// <summary>
    /// Change cause
    /// </summary>
    public TextChangedBy ChangeCause { get; private set; }
  }
}
