/*
 * Reads a Tortabex project file, an XML document whose elements are in the vw namespace, into the
 * shared ProjectFile model. Open has to run first: it loads the document, builds the navigator and
 * namespace manager that the later methods reuse, and reads the version and the
 * StoreLanguagesExplicit flag. GetLanguages fills Languages, and GetGroups walks the TextGroup
 * tree depth-first. GetTexts needs both lists: it takes text definitions from the project file,
 * and it takes translations either from Content/<name>.<lcid>.lng files or from each Language
 * element, depending on the flag.
 */
namespace RaldeRen.TextImExport
{
    using System;
    using System.Collections.Generic;
    using System.Xml.XPath;
    using RaldeRen.Tools;

    /// <summary>
    /// Liest Projektdateien vom Typ <see cref="ProjectFileType.Tortabex" />
    /// </summary>
    /// <seealso cref="RaldeRen.TextImExport.ProjectFileReader" />
    class ProjectFileReaderTortabex : ProjectFileReader
    {
        /// <summary>
        /// These fields are null until Open runs, so Open must be called before the other members.
        /// </summary>
        XPathDocument _xDoc;
        XPathNavigator _xNav;
        System.Xml.XmlNamespaceManager _xNsm;

        public ProjectFileReaderTortabex(ProjectFile projectFile) : base(projectFile) { }

        #region Overrides

        /// <summary>
        /// Initialisiert den Export
        /// </summary>
        public override void Open()
        {
            // XPathDocument loads the whole file into a read-only tree, and this reader never
            // writes back to it.
            _xDoc = new XPathDocument(ProjectFile.FullFileName);
            _xNav = _xDoc.CreateNavigator();
            _xNsm = new System.Xml.XmlNamespaceManager(_xNav.NameTable);
            _xNsm.AddNamespace("vw", "clr-namespace:RaldeRen.ProjectFileModel;assembly=SybeRen.ProjectFileModel");
            _xNsm.AddNamespace("sys", "clr-namespace:System;assembly=mscorlib");

            XPathNavigator xConfig = _xNav.Clone().SelectSingleNode("vw:ProjectFile/vw:ProjectFile.Systems/vw:ProjectSystem/vw:ProjectSystem.GlobalConfig/vw:GlobalConfig", _xNsm);
            // If the GlobalConfig element is missing, xConfig is null and ProductVersion becomes
            // null. bool.TryParse(null) then returns false, so StoreLanguagesExplicit keeps its
            // previous value.
            ProjectFile.ProductVersion = xConfig?.GetAttribute("RaldeRenVersion", "");

            // StoreLanguagesExplicit
            if (bool.TryParse(xConfig?.GetAttribute("StoreLanguagesExplicit", ""), out bool b)) ProjectFile.StoreLanguagesExplicit = b;
        }

        /// <summary>
        /// Liest alle in der Datei hinterlegten Sprachen aus
        /// </summary>
        public override void GetLanguages()
        {
            // The clone keeps _xNav on the document root for later XPath queries.
            XPathNavigator xNav = _xNav.Clone();

            // Sprachen
            foreach (XPathNavigator xLanguage in xNav.Select("vw:ProjectFile/vw:ProjectFile.Systems/vw:LanguageSystem/vw:LanguageSystem.Languages/vw:Language", _xNsm))
            {
                try
                {
                    // A missing Lcid attribute gives an empty string, so int.Parse throws. The
                    // catch logs the message, and only that language is skipped.
                    int lcid = int.Parse(xLanguage.GetAttribute("Lcid", ""));
                    Language language = new Language(lcid);
                    ProjectFile.Languages.Add(language);
                }
                catch (Exception ex)
                {
                    Program.Notification.Journalize(JournalizeType.Error, ex.Message);
                }
            }

            // Entwicklungssprachen auslesen
            try
            {
                // A missing GlobalConfig node makes SelectSingleNode return null, and the call
                // throws. The empty catch then leaves DevelopmentLanguage unchanged, as it also
                // does for an Lcid that cannot be parsed.
                int lcid = int.Parse(xNav.SelectSingleNode("vw:ProjectFile/vw:ProjectFile.Systems/vw:ProjectSystem/vw:ProjectSystem.GlobalConfig/vw:GlobalConfig", _xNsm).GetAttribute("Lcid", ""));
                ProjectFile.DevelopmentLanguage = new Language(lcid);
            }
            catch { }
        }

        /// <summary>
        /// Liest alle in der Datei hinterlegten Textgruppen ein
        /// </summary>
        public override void GetGroups()
        {
            // Starts the recursion with an empty parent name. If there is no TextGroups element,
            // the helper returns at once and no groups are added.
            GetGroups(_xNav.SelectSingleNode("vw:ProjectFile/vw:ProjectFile.Systems/vw:LanguageSystem/vw:LanguageSystem.TextGroups", _xNsm), "");
        }

        /// <summary>
        /// Liest alle in der Datei hinterlegten Texte ein 
        /// </summary>
        public override void GetTexts()
        {
            // Relies on TextGroups from GetGroups and on Languages from GetLanguages. If either
            // list is empty, that part adds nothing.
            foreach (TextGroup textGroup in ProjectFile.TextGroups)
            {
                // Projekttexte auslesen
                List<LocalizableText> groupTexts = new List<LocalizableText>();
                // A group without a TextGroup.Texts child contributes no definitions here. It can
                // still gain texts later from translations.
                XPathNavigator xTexts = _xNav.SelectSingleNode(textGroup.XPath + "/vw:TextGroup.Texts", _xNsm);
                if (xTexts != null)
                {
                    foreach (XPathNavigator xText in xTexts.Select("vw:TextDefinition", _xNsm))
                    {
                        try
                        {
                            // An exception while building one text is logged, and only that text
                            // is dropped.
                            LocalizableText text = new LocalizableText(xText.GetAttribute("Name", ""), textGroup.FullName);
                            text.Description = xText.GetAttribute("Comment", "");

                            // Example: group FullName "A.B" and text "T" give vw:Node[@Name="A"]/
                            // vw:Node[@Name = "B"]/vw:LocalizedText[@Name="T"]. This matches the
                            // nested Node structure that the private GetTexts walks.
                            text.XPath = string.Format("vw:Node[@Name=\"{0}\"]/vw:LocalizedText[@Name=\"{1}\"]", textGroup.FullName.Replace(".", "\"]/ vw:Node[@Name = \""), text.Name);

                            groupTexts.Add(text);
                        }
                        catch (Exception ex)
                        {
                            Program.Notification.Journalize(JournalizeType.Error, ex.Message);
                        }
                    }

                    // Texte sortieren
                    groupTexts.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));

                    foreach (LocalizableText text in groupTexts)
                    {
                        // On a Key collision the first text added is kept. Definitions therefore
                        // win over texts that appear only in translations.
                        if (!ProjectFile.Texts.Contains(text.Key))
                        {
                            ProjectFile.Texts.Add(text);
                        }
                    }
                }
            }

            // Übersetzungen auslesen
            string basePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ProjectFile.FullFileName), "Content", System.IO.Path.GetFileNameWithoutExtension(ProjectFile.FullFileName));

            foreach (Language language in ProjectFile.Languages)
            {
                // Example: for project C:\P\Proj.xyz and Lcid 1031 the file is
                // C:\P\Content\Proj.1031.lng. A missing file silently gives no translations for
                // that language.
                if (ProjectFile.StoreLanguagesExplicit)
                {
                    string filePath = $"{basePath}.{language.Lcid}.lng";
                    if (System.IO.File.Exists(filePath))
                    {
                        XPathDocument xDoc = new XPathDocument(filePath);
                        XPathNavigator xNav = xDoc.CreateNavigator();
                        System.Xml.XmlNamespaceManager xNsm = new System.Xml.XmlNamespaceManager(xNav.NameTable);
                        xNsm.AddNamespace("vw", "clr-namespace:RaldeRen.ProjectFileModel;assembly=SybeRen.ProjectFileModel");
                        xNsm.AddNamespace("sys", "clr-namespace:System;assembly=mscorlib");

                        // The language file's LocalizedTextCollection root holds the same Node
                        // tree as the Language.LocalizedTexts branch used in the else case.
                        GetTexts(xNav.SelectSingleNode("vw:LocalizedTextCollection", xNsm), "", language.Lcid);
                    }
                }
                else GetTexts(_xNav.SelectSingleNode($"vw:ProjectFile/vw:ProjectFile.Systems/vw:LanguageSystem/vw:LanguageSystem.Languages/vw:Language[@Lcid=\"{language.Lcid}\"]/vw:Language.LocalizedTexts", _xNsm), "", language.Lcid);
            }
        }

        /// <summary>
        /// Gibt Ressourcen frei
        /// </summary>
        public override void Dispose()
        { }

        #endregion

        /// <summary>
        /// Liest rekursiv die Textgruppen aus der Datei aus.
        /// </summary>
        /// <param name="xNav">Der <see cref="XPathNavigator" /> auf der aktuellen Stelle.</param>
        /// <param name="parentFullName">Der vollständige Name der übergeordneten Textgruppe.</param>
        void GetGroups(XPathNavigator xNav, string parentFullName)
        {
            // A missing TextGroups element ends the recursion, both at the top level and for a
            // group with no subgroups.
            if (xNav == null) return;

            // Textgruppen auslesen
            List<TextGroup> textGroups = new List<TextGroup>();
            foreach (XPathNavigator xGroup in xNav.Select("vw:TextGroup", _xNsm))
            {
                string name = xGroup.GetAttribute("Name", "");
                // Groups with an empty Name are skipped together with their entire subtree.
                if (!string.IsNullOrEmpty(name))
                {
                    TextGroup group = new TextGroup(name, parentFullName);
                    textGroups.Add(group);
                }
            }
            // Moving to the root makes each group's XPath resolve from the document root rather
            // than from this level.
            xNav.MoveToRoot();

            // Gruppen sortieren
            textGroups.Sort((t1, t2) => TextHelper.NaturalStringCompare(t1.Name, t2.Name));

            // Each parent is added before its children are read, so the list is in depth-first
            // pre-order. Example: siblings B, A10 and A2 come out as A2, A10, B, each followed by
            // its own subgroups.
            foreach (TextGroup textGroup in textGroups)
            {
                ProjectFile.TextGroups.Add(textGroup);

                // Rekursiver Aufruf
                GetGroups(xNav.SelectSingleNode(textGroup.XPath + "/vw:TextGroup.TextGroups", _xNsm), textGroup.FullName);
            }
        }

        // Liest rekursiv die Texte aus der Datei aus.
        void GetTexts(XPathNavigator xNav, string parentFullName, int lcid)
        {
            // A null navigator returns at once, which covers a missing language file root or
            // branch.
            if (xNav == null) return;

            // Each named Node becomes a group under parentFullName, and its child Nodes are
            // handled by the recursive call at the end of the loop.
            foreach (XPathNavigator xGroup in xNav.Select("vw:Node", _xNsm))
            {
                string groupName = xGroup.GetAttribute("Name", "");
                if (!string.IsNullOrEmpty(groupName))
                {
                    TextGroup textGroup = new TextGroup(groupName, parentFullName);
                    // Groups and texts that appear only in translations are created on demand.
                    // Existing ones are reused, so every language adds to the same objects.
                    if (!ProjectFile.TextGroups.Contains(textGroup.Key)) ProjectFile.TextGroups.Add(textGroup);
                    else textGroup = ProjectFile.TextGroups[textGroup.Key];

                    foreach (XPathNavigator xText in xGroup.Select("vw:LocalizedText", _xNsm))
                    {
                        LocalizableText text = new LocalizableText(xText.GetAttribute("Name", ""), textGroup.FullName);
                        if (!ProjectFile.Texts.Contains(text.Key)) ProjectFile.Texts.Add(text);
                        else text = ProjectFile.Texts[text.Key];

                        // The indexer assignment overwrites the value. If two LocalizedText nodes
                        // share a name, the last one wins for this lcid.
                        text.LocalizedTexts[lcid] = xText.GetAttribute("Text", "");
                    }

                    // Rekursiver Aufruf
                    GetTexts(xGroup, textGroup.FullName, lcid);
                }
            }
        }
    }
}
