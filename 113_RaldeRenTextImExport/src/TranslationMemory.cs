/*
 * Reads and writes a translation memory made of languages, a tree of text groups and localizable
 * texts with one translation per language. Load parses an XML document with a
 * TranslationManagerFile root, while Save writes a different tm/header/body layout of tu, tuv and
 * seg elements. Loading must run GetLanguages, then GetGroups, then GetTexts: text lookup uses the
 * XPath stored on each group and walks the loaded Languages. Create builds an instance from a
 * project file instead, leaving TextGroups empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{

  internal class TranslationMemory
  {

    /// <summary>
    /// Private so that instances come only from Load or Create.
    /// </summary>
    private TranslationMemory() { }

    /// <summary>
    /// Gets the full name of the file.
    /// </summary>
    /// <value>The full name of the file.</value>
    public string FullFileName { get; private set; }

    /// <summary>
    /// Gets the languages.
    /// </summary>
    /// <value>The languages.</value>
    public LanguageCollection Languages { get; private set; } = new LanguageCollection();

    /// <summary>
    /// Gets the groups of localizable texts.
    /// </summary>
    /// <value>The groups.</value>
    public TextGroupCollection TextGroups { get; private set; } = new TextGroupCollection();

    /// <summary>
    /// Gets the localizable text table.
    /// </summary>
    /// <value>The localizable texts.</value>
    public LocalizableTextCollection LocalizableTexts { get; private set; } = new LocalizableTextCollection();

    /// <summary>
    /// Gets or sets the language of the development.
    /// </summary>
    /// <value>The language of the development.</value>
    public Language DevelopmentLanguage { get; set; }

    /// <summary>
    /// Loads a translation memory from a file.
    /// </summary>
    /// <param name="fullFileName">The full name of the translation memory file.</param>
    /// <returns>The translation memory.</returns>
    public static TranslationMemory Load(string fullFileName)
    {
      // The file name is stored before the existence check, but the instance is discarded if the
      // check throws.
      TranslationMemory tm = new TranslationMemory();
      tm.FullFileName = fullFileName;
      if (!File.Exists(fullFileName))
        throw new FileNotFoundException(TextRes.GetText("exFileNotFound", fullFileName));

      XPathDocument xDoc;
      // DTDs are ignored and no resolver is set, so external entities and DTDs are not fetched
      // while parsing.
      XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
      using (XmlReader reader = XmlReader.Create(fullFileName, readerSettings))
        xDoc = new XPathDocument(reader);
      XPathNavigator xNav = xDoc.CreateNavigator();
      // Order matters: groups must be known before texts are read, and languages before
      // translations are matched.
      tm.GetLanguages(xNav);
      tm.GetGroups(xNav);
      tm.GetTexts(xNav);
      return tm;
    }

    /// <summary>
    /// Creates a translation memory defined by the settings of a VisualWin project.
    /// </summary>
    /// <param name="projectFile">The VisualWin project file.</param>
    /// <returns>A translation memory.</returns>
    public static TranslationMemory Create(ProjectFile projectFile)
    {
      // The .tm file sits next to the project file with the same base name, e.g. "C:\p\App.proj"
      // gives "C:\p\App.tm".
      return new TranslationMemory()
      {
        FullFileName = Path.Combine(
          Path.GetDirectoryName(projectFile.FullFileName),
          Path.GetFileNameWithoutExtension(projectFile.FullFileName)) + ".tm",
        DevelopmentLanguage = projectFile.DevelopmentLanguage,
        Languages = new LanguageCollection(projectFile.Languages),
        LocalizableTexts = new LocalizableTextCollection(projectFile.Texts)
      };
    }

    /// <summary>
    /// Saves the instance to a-file.
    /// </summary>
    public void Save()
    {
      var settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.IndentChars = "\t";
      settings.NewLineOnAttributes = true;

      using (XmlWriter xOut = XmlWriter.Create(FullFileName, settings))
      {
        xOut.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
        xOut.WriteStartElement("tm");
        xOut.WriteAttributeString("version", "1.0");

        xOut.WriteStartElement("header");
        // DevelopmentLanguage must be set here, otherwise reading its Name fails.
        xOut.WriteAttributeString("devlang", DevelopmentLanguage.Name);
        foreach (Language lang in Languages)
        {
          xOut.WriteStartElement("prop");
          xOut.WriteAttributeString("type", "targetlang");
          xOut.WriteString(lang.Name);
          xOut.WriteEndElement();
        }
        xOut.WriteEndElement();

        xOut.WriteStartElement("body");
        foreach (LocalizableText text in LocalizableTexts)
        {
          xOut.WriteStartElement("tu");
          // Each text becomes one tu element whose tuid is the text name and whose group prop
          // holds the text's Path.
          xOut.WriteAttributeString("tuid", text.Name);

          xOut.WriteStartElement("prop");
          xOut.WriteAttributeString("type", "group");
          xOut.WriteString(text.Path);
          xOut.WriteEndElement();

          foreach (KeyValuePair<int, string> pair in text.LocalizedTexts)
          {
            xOut.WriteStartElement("tuv");
            // The dictionary key is an LCID, so it is turned back into a language name for
            // xml:lang through GetLanguage.
            xOut.WriteAttributeString("xml", "lang", null, GetLanguage(pair.Key).Name);
            xOut.WriteStartElement("seg");
            xOut.WriteString(pair.Value);
            xOut.WriteEndElement();
            xOut.WriteEndElement();
          }
          xOut.WriteEndElement();
        }
        xOut.WriteEndElement();
        xOut.WriteEndElement();
        xOut.Flush();
      }
    }

    private void GetLanguages(XPathNavigator _xNav)
    {
      // Works on a clone so the caller's navigator position is left unchanged.
      XPathNavigator xNav = _xNav.Clone();

      foreach (XPathNavigator xn in xNav.Select("TranslationManagerFile/Languages/Language"))
      {
        try
        {
          // A missing or non-numeric lcid makes int.Parse throw; that language is logged and
          // skipped while the rest still load.
          int lcid = int.Parse(xn.GetAttribute("lcid", ""));
          string name = xn.GetAttribute("name", "");
          Language lang = new Language(name, lcid, null, null);
          Languages.Add(lang);
        }
        catch (Exception ex)
        {
          Program.Notification.Journalize(JournalizeType.Error, ex.Message);
        }
      }

      try
      {
        XPathNavigator xLangs = xNav.SelectSingleNode("TranslationManagerFile/Languages");
        if (xLangs != null)
        {
          string lname = xLangs.GetAttribute("SourceLanguage", "");
          // The development language is looked up by the SourceLanguage name among the languages
          // just read; any failure is swallowed and leaves DevelopmentLanguage unchanged.
          DevelopmentLanguage = Languages[lname];
        }
      }
      catch { }
    }

    private Language GetLanguage(int lcid)
    {
      // The development language is checked first because it need not be in Languages; if neither
      // matches, null is returned.
      if (DevelopmentLanguage.Lcid == lcid)
        return DevelopmentLanguage;
      return Languages.FirstOrDefault((language) => { return language.Lcid == lcid; });
    }

    private void GetGroups(XPathNavigator _xNav)
    {
      XPathNavigator xNav = _xNav.Clone();
      // Recursion starts at the Texts node with an empty parent name and that node's absolute
      // path.
      GetGroups(xNav.SelectSingleNode("TranslationManagerFile/Texts"), "", "TranslationManagerFile/Texts");
    }

    private void GetTexts(XPathNavigator _xNav)
    {
      foreach (TextGroup grp in TextGroups)
      {
        List<LocalizableText> texts = new List<LocalizableText>();
        // The group's stored XPath is absolute from the document root, so it is selected from the
        // root navigator passed in by Load.
        XPathNavigator xGrp = _xNav.SelectSingleNode(grp.XPath);
        if (xGrp != null)
        {
          foreach (XPathNavigator xt in xGrp.Select("T"))
          {
            try
            {
              LocalizableText text = new LocalizableText(xt.GetAttribute("n", ""), grp.FullName);
              text.Description = xt.GetAttribute("c", "");
              // The text is added before its translations are read, so a failure while reading
              // them still keeps the text with the translations gathered so far.
              texts.Add(text);
              foreach (Language lang in Languages)
              {
                // Matches an L child whose n attribute equals the language name, e.g.
                // L[@n="de-DE"].
                XPathNavigator xl = xt.SelectSingleNode(string.Format("L[@n=\"{0}\"]", lang.Name));
                if (xl != null)
                {
                  string stext = xl.Value;
                  text.LocalizedTexts.Add(lang.Lcid, stext);
                }
              }
            }
            catch (Exception ex)
            {
              Program.Notification.Journalize(JournalizeType.Error, ex.Message);
            }
          }

          // Texts are ordered naturally by name within each group, so "T2" comes before "T10".
          texts.Sort((t1, t2) => { return TextHelper.NaturalStringCompare(t1.Name, t2.Name); });
          foreach (LocalizableText text in texts)
          {
            // A text whose FullName is already present is skipped, so the first occurrence wins.
            if (!LocalizableTexts.Contains(text.FullName))
              LocalizableTexts.Add(text);
          }
        }
      }
    }

    private void GetGroups(XPathNavigator xNav, string parentFullName, string parentXpath)
    {
      if (xNav == null)
        return;
      List<TextGroup> groups = new List<TextGroup>();
      foreach (XPathNavigator xg in xNav.Select("G"))
      {
        string gname = xg.GetAttribute("n", "");
        // A group without a name is skipped together with its whole subtree.
        if (!string.IsNullOrEmpty(gname))
        {
          // The path grows one level per group, e.g. TranslationManagerFile/Texts/G[@n =
          // "Forms"]/G[@n = "Main"].
          string xpath = string.Format("{0}/G[@n = \"{1}\"]", parentXpath, gname);
          groups.Add(new TextGroup(gname, parentFullName, xpath));
        }
      }
      // The navigator is moved to the root because the child XPaths are absolute paths and are
      // selected from it below.
      xNav.MoveToRoot();

      groups.Sort((t1, t2) => { return TextHelper.NaturalStringCompare(t1.Name, t2.Name); });
      foreach (TextGroup group in groups)
      {
        // Each group is added before its children are read, giving a depth-first list in which
        // every parent precedes its subgroups, sorted by name within each level.
        TextGroups.Add(group);
        GetGroups(xNav.SelectSingleNode(group.XPath), group.FullName, group.XPath);
      }
    }
  }
}
