namespace RaldeRen.TextImExport
{
    using System;
    using System.Xml;
    using RaldeRen.Tools;

    /// <summary>
    /// Schreibt in Projektdateien vom Typ <see cref="ProjectFileType.Xml" />
    /// </summary>
    /// <seealso cref="RaldeRen.TextImExport.ProjectFileWriter" />
    class ProjectFileWriterXml : ProjectFileWriter
    {
        XmlDocument _xDocProject;
        string _baseProjectFileName;
        XmlDocument _xDocLcid;

        public ProjectFileWriterXml(ProjectFile projectFile) : base(projectFile)
        {
            _xDocProject = new XmlDocument();

            _baseProjectFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(projectFile.FullFileName), System.IO.Path.GetFileNameWithoutExtension(projectFile.FullFileName));
        }

        #region Overrides

        /// <summary>
        /// Öffnet die Projektdatei
        /// </summary>
        public override void Open()
        {
            _xDocProject.Load(ProjectFile.FullFileName);
        }

        /// <summary>
        /// Setzt die Zielsprache die in die Datei geschrieben werden soll
        /// </summary>
        /// <param name="targetLanguage">Die Zielsprache</param>
        /// <param name="fileInfo">Die Einstellungen für die Textüberführung</param>
        public override void SetTargetLanguage(Language targetLanguage, FileInfo fileInfo)
        {
            base.SetTargetLanguage(targetLanguage, fileInfo);

            _xDocLcid = new XmlDocument();
            // Throws when the .lng file is missing; it has to exist already.
            _xDocLcid.Load($"{_baseProjectFileName}.{targetLanguage.Lcid}.lng");
        }

        /// <summary>
        /// Schreibt die Daten des <see cref="ProjectText" />-Objekts in die Objekte des <see cref="RaldeRen.FileTypes.IFileDb" />
        /// </summary>
        /// <param name="projectText">Das Objekt welches die Daten enthält.</param>
        /// <param name="textGroup">Die Textgruppe zu welcher der Text gehört.</param>
        /// <param name="targetText">Der Zieltext</param>
        public override void Write(LocalizableText projectText, TextGroup textGroup, string targetText)
        {
            // Uses the XPath the reader stored with the text, so the language file must follow the
            // project's group structure.
            XmlNode xTargetText = _xDocLcid.SelectSingleNode(projectText.XPath);
            if (xTargetText == null)
            {
                XmlNode xGroup = _xDocLcid.SelectSingleNode(textGroup.XPath);
                if (xGroup != null)
                {
                    // The indexer looks for the first child element named Texts, which is created
                    // when it is missing.
                    XmlNode xTexts = xGroup["Texts"];
                    if (xTexts == null)
                    {
                        xTexts = _xDocLcid.CreateElement("Texts");
                        xGroup.AppendChild(xTexts);
                    }
                    xTargetText = _xDocLcid.CreateElement("Text");
                    xTexts.AppendChild(xTargetText);
                    XmlAttribute xAttrName = _xDocLcid.CreateAttribute("Name");
                    xAttrName.Value = projectText.Name;
                    xTargetText.Attributes.Append(xAttrName);
                }
                else throw new Exception("Gruppenhierarchie fehlt (Datei falsch erzeugt)");
            }
            XmlAttribute xAttrText = xTargetText.Attributes["Text"];
            if (xAttrText == null)
            {
                xAttrText = _xDocLcid.CreateAttribute("Text");
                xTargetText.Attributes.Append(xAttrText);
            }
            xAttrText.Value = targetText;
            FileInfo.TextCounts[TargetLanguage]++;
        }

        /// <summary>
        /// Speichert die Daten der aktuellen Zielsprache
        /// </summary>
        public override void SaveTargetLanguage()
        {
            _xDocLcid.Save($"{_baseProjectFileName}.{TargetLanguage.Lcid}.lng");
        }

        /// <summary>
        /// Raumdzeit wird die Zeit des letzten Schreibvorgangs in der Datei gesetzt.
        /// </summary>
        public override void UpdateLastModified()
        {
            // Uses the first Configuration/Global element found anywhere in the document; if the
            // element or its DateLastModified attribute is missing, this throws.
            XmlNode xLastModified = _xDocProject.SelectSingleNode("//Configuration/Global");
            xLastModified.Attributes["DateLastModified"].Value = DateTime.Now.ToInvariantString();
        }

        /// <summary>
        /// Gibt Ressourcen frei
        /// </summary>
        public override void Dispose()
        {
            // The project file is written only on Dispose; each language file is saved separately
            // in SaveTargetLanguage.
            _xDocProject.Save(ProjectFile.FullFileName);
        }

        #endregion
    }
}
