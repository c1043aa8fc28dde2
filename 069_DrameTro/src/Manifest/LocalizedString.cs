using System.Globalization;

namespace DrameTro.Manifest
{
  /// <summary>
  /// Represents a localized string
  /// </summary>
  public class LocalizedString
  {
    /// <summary>
    /// Initializes a new instance of the LocalizedString class.
    /// </summary>
    public LocalizedString(CultureInfo culture, string text)
    {
      Culture = culture;
      Text = text;
    }

    /// <summary>
    /// Gets the culture, the LocalizedText is localized for
    /// </summary>
    public CultureInfo Culture { get; private set; }

    /// <summary>
    /// Gets or sets the text, localized for this culture
    /// </summary>
    public string Text { get; set; }
  }
}
