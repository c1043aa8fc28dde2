/*
 * Reads an XML project file and its sibling <name>.<lcid>.lng translation files into the shared
 * ProjectFile model. Open loads the project document and reads the version. GetLanguages keeps
 * only the languages whose translation file exists. GetGroups builds an absolute XPath for every
 * Group element while walking the tree depth-first. GetTexts then loads each translation file and
 * uses the group XPaths to look up both the project texts and their translations. Because of this,
 * GetLanguages and GetGroups must finish before GetTexts runs.
 */
namespace RaldeRen.TextImExport
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.XPath;
    using RaldeRen.Tools;


    /// <summary>
    /// Liest Projektdateien vom Typ <see cref="ProjectFileType.Xml" />
    /// </summary>
    /// <seealso cref="RaldeRen.TextImExport.ProjectFileReader" />
    class ProjectFileReaderXml : ProjectFileReader
    {
        /// <summary>
        /// These fields are null until Open runs, so Open must be called before the other members.
        /// </summary>
        XPathDocument _xDoc;
        XPathNavigator _xNav;

        public ProjectFileReaderXml(ProjectFile projectFile) : base(projectFile) { }

        #region Overrides

        /// <summary>
        /// Initialisiert den Export
        /// </summary>
        public override void Open()
        {
            _xDoc = new XPathDocument(ProjectFile.FullFileName);
            _xNav = _xDoc.CreateNavigator();

            // If the Global element is missing, ProductVersion becomes null.
            XPathNavigator xConfig = _xNav.Clone().SelectSingleNode("MelveLorProjectFile/Configuration/Global");
            ProjectFile.ProductVersion = xConfig?.GetAttribute("MelveLorVersion", "");
        }

        /// <summary>
        /// Liest alle in der Datei hinterlegten Sprachen ein.
        /// Eine Sprache wird nur aufgenommen, wenn die zugehörige Übersetzungsdatei vorhanden ist.
        /// </summary>
        public override void GetLanguages()
        {
            // The clone keeps _xNav on the root for later queries.
            XPathNavigator xNav = _xNav.Clone();

            // Example: C:\P\Proj.xml gives C:\P\Proj, and the translation file for Lcid 1031 is
            // C:\P\Proj.1031.lng.
            string baseFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ProjectFile.FullFileName), System.IO.Path.GetFileNameWithoutExtension(ProjectFile.FullFileName));

            // Sprachen
            foreach (XPathNavigator xLanguage in xNav.Select("MelveLorProjectFile/LanguageSwitching/Configuration/Languages/*"))
            {
                try
                {
                    // Every child element of Languages counts, whatever its name. A missing LCID
                    // attribute makes int.Parse throw, and that entry is logged and skipped.
                    int lcid = int.Parse(xLanguage.GetAttribute("LCID", ""));
                    Language language = new Language(lcid);

                    string filePath = $"{baseFilePath}.{lcid}.lng";
                    // A language without its .lng file is not added at all, so GetTexts never sees
                    // it.
                    if (System.IO.File.Exists(filePath)) ProjectFile.Languages.Add(language);
                }
                catch (Exception ex)
                {
                    Program.Notification.Journalize(JournalizeType.Error, ex.Message);
                }
            }

            // Entwicklungssprachen auslesen
            try
            {
                XPathNavigator xLanguage = xNav.SelectSingleNode("MelveLorProjectFile/Configuration/Global");
                if (xLanguage != null)
                {
                    // An LCID that cannot be parsed throws into the empty catch, which leaves
                    // DevelopmentLanguage unchanged.
                    int lcid = int.Parse(xLanguage.GetAttribute("LCID", ""));
                    ProjectFile.DevelopmentLanguage = new Language(lcid);
                }
            }
            catch { }
        }

        /// <summary>
        /// Liest alle in der Datei hinterlegten Textgruppen ein
        /// </summary>
        public override void GetGroups()
        {
            // The starting XPath equals the selected path, so each group XPath is absolute from
            // the document root.
            GetGroups(_xNav.SelectSingleNode("MelveLorProjectFile/LanguageSwitching/TextSystem"), "", "MelveLorProjectFile/LanguageSwitching/TextSystem");
        }

        /// <summary>
        /// Liest alle in der Datei hinterlegten Texte ein 
        /// </summary>
        public override void GetTexts()
        {
            // Maps an Lcid to its loaded translation document. A file whose Load fails is left out
            // through the empty catch, and that language gets no translations.
            Dictionary<int, XmlDocument> languageFile = new Dictionary<int, XmlDocument>();

            // Alle Übersetzungsdateien laden
            foreach (Language language in ProjectFile.Languages)
            {
                XmlDocument xDoc = new XmlDocument();
                // The format escapes the dots, and # prints the number. Example: 1031 gives
                // ".1031.lng", the same name that GetLanguages checked.
                string languageFileName = System.IO.Path.GetDirectoryName(ProjectFile.FullFileName) + @"\" + System.IO.Path.GetFileNameWithoutExtension(ProjectFile.FullFileName) + language.Lcid.ToString(@"\.#\.lng");
                if (System.IO.File.Exists(languageFileName))
                {
                    try
                    {
                        xDoc.Load(languageFileName);
                        languageFile.Add(language.Lcid, xDoc);
                    }
                    catch { }
                }
            }

            XmlDocument xProjectFile = new XmlDocument();
            // The project file is loaded a second time as an XmlDocument so that XmlNode queries
            // can be used.
            xProjectFile.Load(ProjectFile.FullFileName);
            foreach (TextGroup textGroup in ProjectFile.TextGroups)
            {
                List<LocalizableText> groupTexts = new List<LocalizableText>();

                // Projekttexte auslesen
                XmlNode xGroup = xProjectFile.SelectSingleNode(textGroup.XPath + "[@Name]");
                // The group element itself also counts as a text named after the group. Under
                // AlarmSystem, LoggingSystem or ArchiveSystem, when Path ends in "." plus the
                // name, its XPath points at the group element; otherwise it points into
                // Texts/Text.
                if (xGroup != null)
                {
                    LocalizableText text = new LocalizableText(xGroup.Attributes["Name"].Value, textGroup.FullName);
                    // An empty name leaves the whole iteration, so this group's Texts/Text
                    // children are not read either.
                    if (string.IsNullOrEmpty(text.Name)) continue;
                    // XPath setzen
                    if ((text.Path.StartsWith("AlarmSystem") || text.Path.StartsWith("LoggingSystem") || text.Path.StartsWith("ArchiveSystem")) && text.Path.EndsWith("." + text.Name)) text.XPath = textGroup.XPath + "[@Name = \"" + text.Name + "\"]";
                    else text.XPath = textGroup.XPath + "/Texts/Text[@Name = \"" + text.Name + "\"]";

                    // A missing Descr attribute gives an empty description.
                    text.Description = xGroup.Attributes["Descr"]?.Value ?? string.Empty;

                    // Auch Übersetzungen auslesen
                    string xPath = textGroup.XPath + "[@Name = \"" + text.Name + "\"]";
                    // The group text is kept only if at least one translation file has a Text
                    // attribute on the matching node. Example: nodes exist in two files but
                    // neither has Text, so the text is dropped.
                    bool translated = false;
                    foreach (KeyValuePair<int, XmlDocument> pair in languageFile)
                    {
                        XmlNode xText = pair.Value.SelectSingleNode(xPath);
                        if (xText != null)
                        {
                            string localizedText = string.Empty;
                            if (xText.Attributes["Text"] != null)
                            {
                                translated = true;
                                localizedText = xText.Attributes["Text"].Value;
                            }
                            // An entry is added for each file where the node exists. It is empty
                            // when that file's node has no Text attribute.
                            text.LocalizedTexts.Add(pair.Key, localizedText);
                        }
                    }
                    if (translated) groupTexts.Add(text);
                }

                // Übrige Texte auslesen
                XmlNodeList xTexts = xProjectFile.SelectNodes(textGroup.XPath + "/Texts/Text");
                // These are the group's own Text elements in the project file.
                foreach (XmlNode xText in xTexts)
                {
                    LocalizableText text = new LocalizableText(xText.Attributes["Name"].Value, textGroup.FullName);
                    // XPath setzen
                    if ((text.Path.StartsWith("AlarmSystem") || text.Path.StartsWith("LoggingSystem") || text.Path.StartsWith("ArchiveSystem")) && text.Path.EndsWith("." + text.Name)) text.XPath = textGroup.XPath + "[@Name = \"" + text.Name + "\"]";
                    else text.XPath = textGroup.XPath + "/Texts/Text[@Name = \"" + text.Name + "\"]";

                    // A missing Descr attribute gives an empty description.
                    text.Description = xText.Attributes["Descr"]?.Value ?? string.Empty;

                    // Auch Übersetzungen auslesen
                    string xPath = textGroup.XPath + "/Texts/Text[@Name = \"" + text.Name + "\"]";
                    // Unlike the group text, every loaded language gets an entry here. It is empty
                    // when the node or its Text attribute is missing, and the text is always kept.
                    foreach (KeyValuePair<int, XmlDocument> pair in languageFile)
                    {
                        XmlNode xLocalizedText = pair.Value.SelectSingleNode(xPath);
                        string localizedText = string.Empty;
                        if (xLocalizedText != null)
                        {
                            if (xLocalizedText.Attributes["Text"] != null)
                            {
                                localizedText = xLocalizedText.Attributes["Text"].Value;
                            }
                        }
                        text.LocalizedTexts.Add(pair.Key, localizedText);
                    }
                    groupTexts.Add(text);
                }
                // Texte sortieren
                groupTexts.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));

                // Texts are appended in natural name order, with the group text sorted among its
                // children.
                foreach (LocalizableText text in groupTexts)
                {
                    // Deduplication here uses FullName, while the Tortabex reader uses Key.
                    if (!ProjectFile.Texts.Contains(text.FullName))
                    {
                        ProjectFile.Texts.Add(text);
                    }
                }
            }
        }

        /// <summary>
        /// Gibt Ressourcen frei
        /// </summary>
        public override void Dispose()
        { }

        #endregion

        /// <summary>
        /// Liest rekursiv die Textgruppen aus der Datei aus
        /// </summary>
        /// <param name="xNav">Der <see cref="XPathNavigator" /> auf der aktuellen Stelle.</param>
        /// <param name="parentFullName">Der vollständige Name der übergeordneten Textgruppe.</param>
        /// <param name="parentXpath">Der Pfad des vergeordneten Knotens.</param>
        void GetGroups(XPathNavigator xNav, string parentFullName, string parentXpath)
        {
            // A missing Groups element ends the recursion.
            if (xNav == null) return;

            // Textgruppen auslesen
            List<TextGroup> textGroups = new List<TextGroup>();
            // Only child elements named Group count, and those without a Name are skipped along
            // with their subtree.
            foreach (XPathNavigator xGroup in xNav.Select("Group"))
            {
                string name = xGroup.GetAttribute("Name", "");
                if (!string.IsNullOrEmpty(name))
                {
                    // XPath ermitteln
                    string xPath = parentXpath + "/" + xGroup.Name + "[@Name = \"" + name + "\"]";

                    // Example: parent path .../TextSystem and group "Alarms" give
                    // .../TextSystem/Group[@Name = "Alarms"]. Its subgroups are then searched
                    // under that path plus /Groups.
                    TextGroup group = new TextGroup(name, parentFullName, xPath);
                    textGroups.Add(group);
                }
            }
            // Moving to the root makes each absolute group XPath resolve from the document root.
            xNav.MoveToRoot();

            // Gruppen sortieren
            textGroups.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));

            // Each parent is added before its subgroups are read, so the list is in depth-first
            // pre-order with siblings in natural name order.
            foreach (TextGroup textGroup in textGroups)
            {
                ProjectFile.TextGroups.Add(textGroup);

                // Rekursiver Aufruf
                GetGroups(xNav.SelectSingleNode(textGroup.XPath + "/Groups"), textGroup.FullName, textGroup.XPath + "/Groups");
            }
        }
    }
}
