namespace RaldeRen.TextImExport
{
    using System;
    using System.Xml;
    using RaldeRen.Tools;

    /// <summary>
    /// Schreibt in Projektdateien vom Typ <see cref="ProjectFileType.Tortabex" />
    /// </summary>
    /// <seealso cref="RaldeRen.TextImExport.ProjectFileWriter" />
    class ProjectFileWriterTortabex : ProjectFileWriter
    {
        XmlDocument _xDocProject;
        XmlNamespaceManager _xNsm;
        /// <summary>
        /// Points at the node under which the Node and LocalizedText entries are written for the
        /// current target language.
        /// </summary>
        XmlNode _xLanguageNode;
        string _baseProjectFileName;
        /// <summary>
        /// Either a separate .lng document or the project document itself, depending on
        /// StoreLanguagesExplicit.
        /// </summary>
        XmlDocument _xDocLcid;

        const string _nsVW = "clr-namespace:RaldeRen.ProjectFileModel;assembly=SybeRen.ProjectFileModel";

        public ProjectFileWriterTortabex(ProjectFile projectFile) : base(projectFile)
        {
            _xDocProject = new XmlDocument();

            // Language files live in a Content subfolder, which matches the path the Tortabex reader
            // uses.
            _baseProjectFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(projectFile.FullFileName), "Content", System.IO.Path.GetFileNameWithoutExtension(projectFile.FullFileName));
        }

        #region Overrides

        /// <summary>
        /// Öffnet die Projektdatei
        /// </summary>
        public override void Open()
        {
            _xDocProject.Load(ProjectFile.FullFileName);
            _xNsm = new XmlNamespaceManager(_xDocProject.NameTable);
            _xNsm.AddNamespace("vw", _nsVW);
            _xNsm.AddNamespace("sys", "clr-namespace:System;assembly=mscorlib");
        }

        /// <summary>
        /// Setzt die Zielsprache die in die Datei geschrieben werden soll
        /// </summary>
        /// <param name="targetLanguage">Die Zielsprache</param>
        /// <param name="fileInfo">Die Einstellungen für die Textüberführung</param>
        public override void SetTargetLanguage(Language targetLanguage, FileInfo fileInfo)
        {
            base.SetTargetLanguage(targetLanguage, fileInfo);

            // In explicit mode _xNsm is replaced by the language document's manager;
            // UpdateLastModified then uses it on the project document, which works only because
            // the namespace URIs are the same.
            if (ProjectFile.StoreLanguagesExplicit)
            {
                _xDocLcid = new XmlDocument();
                // Throws when the .lng file is missing; the writer never creates it.
                _xDocLcid.Load($"{_baseProjectFileName}.{targetLanguage.Lcid}.lng");
                _xNsm = new XmlNamespaceManager(_xDocLcid.NameTable);
                _xNsm.AddNamespace("vw", _nsVW);
                _xNsm.AddNamespace("sys", "clr-namespace:System;assembly=mscorlib");
                _xLanguageNode = _xDocLcid.SelectSingleNode("vw:LocalizedTextCollection", _xNsm);
            }
            else
            {
                _xDocLcid = _xDocProject;
                _xLanguageNode = _xDocLcid.SelectSingleNode($"vw:ProjectFile/vw:ProjectFile.Systems/vw:LanguageSystem/vw:LanguageSystem.Languages/vw:Language[@Lcid=\"{targetLanguage.Lcid}\"]", _xNsm);
                // Throws a NullReferenceException if the project has no Language element for this
                // lcid.
                XmlNode xLocalizedTexts = _xLanguageNode.SelectSingleNode("vw:Language.LocalizedTexts", _xNsm);
                if (xLocalizedTexts == null)
                {
                    // The element is created in the vw namespace so that the vw: XPath lookups
                    // will find it again.
                    xLocalizedTexts = _xDocLcid.CreateElement("Language.LocalizedTexts", _nsVW);
                    _xLanguageNode.AppendChild(xLocalizedTexts);
                }
                _xLanguageNode = xLocalizedTexts;
            }
        }


        /// <summary>
        /// Schreibt die Daten des <see cref="ProjectText" />-Objekts in die Objekte des <see cref="RaldeRen.FileTypes.IFileDb" />
        /// </summary>
        /// <param name="projectText">Das Objekt welches die Daten enthält.</param>
        /// <param name="textGroup">Die Textgruppe zu welcher der Text gehört.</param>
        /// <param name="targetText">Der Zieltext</param>
        public override void Write(LocalizableText projectText, TextGroup textGroup, string targetText)
        {
            XmlNode xGroup = GetGroupNode(textGroup);
            if (xGroup != null)
            {
                // Existing entries are updated in place; missing entries are appended with a Name
                // attribute.
                XmlNode xText = xGroup.SelectSingleNode("vw:LocalizedText[@Name=\"" + projectText.Name + "\"]", _xNsm);
                if (xText == null)
                {
                    xText = _xDocLcid.CreateElement("LocalizedText", _nsVW);
                    xGroup.AppendChild(xText);
                    XmlAttribute xAttrName = _xDocLcid.CreateAttribute("Name");
                    xText.Attributes.Append(xAttrName);
                    xAttrName.Value = projectText.Name;
                }
                XmlAttribute xAttrText = xText.Attributes["Text"];
                if (xAttrText == null)
                {
                    xAttrText = _xDocLcid.CreateAttribute("Text");
                    xText.Attributes.Append(xAttrText);
                }
                xAttrText.Value = targetText;
                FileInfo.TextCounts[TargetLanguage]++;
            }
            else throw new Exception("Gruppenhierarchie fehlt (Datei falsch erzeugt)");
        }

        /// <summary>
        /// Speichert die Daten der aktuellen Zielsprache
        /// </summary>
        public override void SaveTargetLanguage()
        {
            // In embedded mode nothing is saved here; the project document is written out in
            // Dispose.
            if (ProjectFile.StoreLanguagesExplicit)
                _xDocLcid.Save($"{_baseProjectFileName}.{TargetLanguage.Lcid}.lng");
        }

        /// <summary>
        /// Raumdzeit wird die Zeit des letzten Schreibvorgangs in der Datei gesetzt.
        /// </summary>
        public override void UpdateLastModified()
        {
            XmlNode xLastModified = _xDocProject.SelectSingleNode("vw:ProjectFile/vw:ProjectFile.Systems/vw:ProjectSystem/vw:ProjectSystem.GlobalConfig/vw:GlobalConfig", _xNsm);
            // Throws when GlobalConfig or its DateLastModified attribute is missing.
            xLastModified.Attributes["DateLastModified"].Value = RaldeRen.Tools.DateTimeExtensions.ToInvariantString(DateTime.Now);
        }

        /// <summary>
        /// Gibt Ressourcen frei
        /// </summary>
        public override void Dispose()
        {
            // All changes to the project are saved only here, so a writer that is not disposed
            // loses them.
            _xDocProject.Save(ProjectFile.FullFileName);
        }

        #endregion 




        #region Helper div.

        /// <summary>
        /// Liest einen Knoten der die vom Textobjekt referenzierte Originalgruppe enthält oder erstellt die fehlende Gruppenstruktur.
        /// </summary>
        /// <param name="textGroup">Text-Objekt, dessen Textnamen passend zur Gruppe gesucht wird.</param>
        /// <returns></returns>
        XmlNode GetGroupNode(TextGroup textGroup)
        {
            XmlNode xGroup = _xLanguageNode;
            // Creates each missing Node level along the dotted path. For example, "A.B" gives Node
            // A, then Node B inside it.
            foreach (string groupName in textGroup.FullName.Split('.'))
            {
                XmlNode xSubGroup = xGroup.SelectSingleNode("vw:Node[@Name=\"" + groupName + "\"]", _xNsm);
                if (xSubGroup == null)
                {
                    xSubGroup = _xDocLcid.CreateElement("Node", _nsVW);
                    xGroup.AppendChild(xSubGroup);
                    XmlAttribute xAttrName = _xDocLcid.CreateAttribute("Name");
                    xSubGroup.Attributes.Append(xAttrName);
                    xAttrName.Value = groupName;
                }
                xGroup = xSubGroup;
            }
            return xGroup;
        }
        #endregion
    }
}
