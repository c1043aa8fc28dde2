using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Collections.ObjectModel;

namespace DrameTro.Manifest
{
  /// <summary>
  /// Supports localized text. One of the culltures may be InvariantCulture, which is understood as DEFAULT culture.
  /// </summary>
  public class LocalizedText
  {

    #region serialization

    protected const string LanguageAttribute = "Lang";

    #endregion

    /// <summary>
    /// Stores localized texts
    /// </summary>
    private readonly Dictionary<CultureInfo, LocalizedString> localizedTexts = new Dictionary<CultureInfo, LocalizedString>();

    #region ctors

    /// <summary>
    /// Initializes a new instance of the LocalizedText class, empty with invariant culture
    /// </summary>
    public LocalizedText()
    {
      this.Text = string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the LocalizedText class from a given instance
    /// </summary>
    /// <param name="localizedText"></param>
    public LocalizedText(LocalizedText localizedText)
    {
      if (localizedText == null)
      {
        throw new ArgumentNullException("localizedText");
      }

      this.Text = localizedText.Text;
      // Only the dictionary is copied; the LocalizedString objects are shared, so changing a text
      // through one instance affects the copy too.
      this.localizedTexts = new Dictionary<CultureInfo, LocalizedString>(localizedText.localizedTexts);
    }

    #endregion

    /// <summary>
    /// Gets or sets the invariant content text.
    /// </summary>
    public string Text { get; set; }


    public IEnumerable<CultureInfo> Cultures
    {
      get { return localizedTexts.Keys; }
    }


    /// <summary>
    /// Sets a localized text.
    /// </summary>
    /// <param name="culture">The culture.</param>
    /// <param name="text">The text.</param>
    public void SetLocalizedText(CultureInfo culture, string text)
    {
      // Replaces any earlier text for the same culture.
      this.localizedTexts[culture] = new LocalizedString(culture, text);
    }


    /// <summary>
    /// Returns true, if the specified culture has a text available
    /// </summary>
    /// <param name="culture"></param>
    /// <returns></returns>
    public bool HasLocalizedText(CultureInfo culture)
    {
      return this.localizedTexts.ContainsKey(culture);
    }

    /// <summary>
    /// Gets the text for the specified culture
    /// </summary>
    /// <param name="culture"></param>
    /// <returns>Null, if no text is defined for the culture</returns>
    public string GetLocalizedText(CultureInfo culture)
    {
      if (this.localizedTexts.ContainsKey(culture))
      {
        return this.localizedTexts[culture].Text;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Gets all localized texts
    /// </summary>
    public ReadOnlyCollection<LocalizedString> LocalizedTexts
    {
      get
      {
        // A snapshot list; later changes are not reflected in the returned collection.
        return new ReadOnlyCollection<LocalizedString>(this.localizedTexts.Values.ToList());
      }
    }


    /// <summary>
    /// Clears the translations. The neutral text ist not changed.
    /// </summary>
    public void ClearLocalizations()
    {
      this.localizedTexts.Clear();
    }


    #region IO

    /// <summary>
    /// Writes the localized text elements to the specified XML document.
    /// Creates an element for each localized text.
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="parent"></param>
    /// <param name="elementName"></param>
    internal void WriteToXml(XmlDocument doc, XmlElement parent, string elementName)
    {
      if (doc == null || parent == null)
      {
        return;
      }

      // An empty neutral text writes no element; reading then gives back an empty string, so the
      // round trip holds.
      if (!string.IsNullOrEmpty(this.Text))
      {
        var defaultTextElement = doc.CreateElement(elementName);
        parent.AppendChild(defaultTextElement);
        defaultTextElement.InnerText = this.Text;
      }

      foreach (LocalizedString locaizedText in this.LocalizedTexts)
      {
        var targetElement = doc.CreateElement(elementName);
        parent.AppendChild(targetElement);

        // Localized elements carry the culture name in the Lang attribute; the neutral element has
        // none.
        targetElement.SetAttribute(LanguageAttribute, locaizedText.Culture.Name);
        targetElement.InnerText = locaizedText.Text;
      }
    }

    /// <summary>
    /// Reads from the specified xml element.
    /// </summary>
    /// <param name="parent">The parent element.</param>
    /// <param name="elementName">Name of the text elements.</param>
    internal void ReadFromXml(XmlElement parent, string elementName)
    {
      // Reading replaces all former content, even when parent is null.
      this.localizedTexts.Clear();
      this.Text = string.Empty;

      if (parent == null)
      {
        return;
      }

      var elements = parent.SelectNodes(elementName);

      if (elements != null && elements.Count > 0)
      {
        foreach (var node in elements)
        {
          var element = node as XmlElement;

          if (element != null)
          {
            try
            {
              var language = element.GetAttribute(LanguageAttribute);
              // Several neutral elements leave the last one. Elements with an unknown culture name
              // make CultureInfo throw and are skipped by the empty catch.
              if (string.IsNullOrEmpty(language))
              {
                //neutral text
                this.Text = element.InnerText;
              }
              else
              {
                SetLocalizedText(new CultureInfo(language), element.InnerText);
              }
            }
            catch
            {
            }
          }
        }
      }
    }

    #endregion

    /// <summary>
    /// Removes the item with the specified culture.
    /// </summary>
    /// <param name="culture">The culture.</param>
    public void RemoveLocalizedText(CultureInfo culture)
    {
      if (this.localizedTexts.ContainsKey(culture))
      {
        this.localizedTexts.Remove(culture);
      }
    }

  }

}
