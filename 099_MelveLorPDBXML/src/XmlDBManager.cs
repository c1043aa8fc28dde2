/*
 * Manages the project file (.vw7) and one language file (.lng) per language code as XmlDocuments.
 * The constructor loads the project file synchronously, with optional schema validation and a
 * repair attempt. It then starts loading the language files through a delegate's BeginInvoke, and
 * the ProjectDataBase and LanguageDataBases getters block until that load finishes. Edits are
 * tracked by node events: the first change adds a document to _changedDocuments and detaches its
 * handlers. Save strips schema-default attributes and empty optional elements, stamps
 * DateLastModified, validates, writes the changed documents and observes them again. Loading,
 * saving and validation are serialized with lock(this).
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Threading;
using System.Collections.Generic;
using RaldeRen.Global.Helper;
using MelveLor.Development.Services;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.XML
{
	/// <summary>
	/// Zuständig für alle Zugriff auf die Projektdatenbank und Sprachdatenbanken.
	/// </summary>
	internal class XmlDBManager
	{
		#region Private Felder
		private string _sProjectName;
		private string _sProjectPath;
		private string _sProjectVersion;
		/// <summary>
		/// Full path of the project file, for example C:\P\Demo.vw7 for path C:\P and name Demo on
		/// Windows.
		/// </summary>
		private string _sProjectFullName;
		private string _sNamespace = "";
		private string _sResPDBSchemaName;
		private string _sResLDBSchemaName;
		private bool _bUseSchema;
        /// <summary>
        /// Completes when the background language load ends. Exceptions there are caught, so it
        /// also completes after a failure.
        /// </summary>
        private IAsyncResult _arLanguageDatabasesOpened;
		private XmlDocument _xmlProjectDB = null;
		private  Dictionary<string, XmlDocument> _dictLanguageDBs = new Dictionary<string, XmlDocument>();
        /// <summary>
        /// Documents edited since their last successful write. Because the handlers are detached on
        /// the first change, each document is listed at most once until Save writes it and observes
        /// it again.
        /// </summary>
        private List<XmlDocument> _changedDocuments = new List<XmlDocument>();
        private XmlNamespaceManager _namespaceManager;
        private XmlReaderSettings _ldbSettings;
		private XmlReaderSettings _pdbSettings;
		/// <summary>
		/// A single stored delegate, so every reader setting and Validate call reports to the same
		/// logging method.
		/// </summary>
		private ValidationEventHandler _validationEventHandler;
		#endregion

		#region Konstruktoren
		public XmlDBManager(string strProjectPath, string strProjectName, string strProjectVersion) : this(strProjectPath, strProjectName, strProjectVersion, false, null, null){}

		public XmlDBManager(string strProjectPath, string strProjectName, string strProjectVersion, bool bUseSchema, string strResPDBSchemaName, string strResLDBSchemaName)
		{
			_sProjectPath			= strProjectPath;
			_sProjectName			= strProjectName;
			_sProjectVersion		= strProjectVersion;
			_bUseSchema				= bUseSchema;
			_sResPDBSchemaName		= strResPDBSchemaName;
			_sResLDBSchemaName		= strResLDBSchemaName;
			_sProjectFullName		= _sProjectPath + Path.DirectorySeparatorChar + _sProjectName + ".vw7";

            // Without a handler, a validating reader throws XmlSchemaValidationException on the
            // first error; with one, errors are only logged. PDB settings start without the
            // handler so that OpenProcessDatabase can catch the exception and repair the file.
            _validationEventHandler = new ValidationEventHandler(ValidationEventHandler);

            if (_bUseSchema)
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(_sResPDBSchemaName))
                using (XmlReader xsd = XmlReader.Create(stream))
                {
                    _pdbSettings = new XmlReaderSettings();
                    _pdbSettings.Schemas.Add(_sNamespace, xsd);
                    _pdbSettings.ValidationType = ValidationType.Schema;
                }

                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(_sResLDBSchemaName))
                using (XmlReader xsd = XmlReader.Create(stream))
                {
                    _ldbSettings = new XmlReaderSettings();
                    // Language files get the handler from the start, so a language file with
                    // schema errors still loads and the errors are logged.
                    _ldbSettings.ValidationEventHandler += _validationEventHandler;
                    _ldbSettings.Schemas.Add(_sNamespace, xsd);
                    _ldbSettings.ValidationType = ValidationType.Schema;
                }
            }

            // The project document must be loaded and observed before the background load starts,
            // because OpenLanguageDatabases and CreateNewDefaultLDB read it.
            OpenProcessDatabase();
            ObserveXmlDocument(_xmlProjectDB);

            ThreadStart loadLanguageDatabases = new ThreadStart(OpenLanguageDatabases);
            _arLanguageDatabasesOpened = loadLanguageDatabases.BeginInvoke(null, null);
		}
        #endregion

        #region Hilfsmethoden
        private bool IsInitialized
        {
            get { return _arLanguageDatabasesOpened.IsCompleted; }
        }

        /// <summary>
        /// Blocks the caller until OpenLanguageDatabases returns, which keeps the getters below
        /// from handing out a half-filled dictionary.
        /// </summary>
        private void WaitForInitialize()
        {
            if (!_arLanguageDatabasesOpened.IsCompleted)
                _arLanguageDatabasesOpened.AsyncWaitHandle.WaitOne();
        }

        private void ObserveXmlDocument(XmlDocument observedDocument)
        {
            observedDocument.NodeChanged += new XmlNodeChangedEventHandler(observedDocument_NodeChanged);
            observedDocument.NodeInserted += new XmlNodeChangedEventHandler(observedDocument_NodeChanged);
            observedDocument.NodeRemoved += new XmlNodeChangedEventHandler(observedDocument_NodeChanged);
        }
        private void DontObserveXmlDocument(XmlDocument observedDocument)
        {
            // Removal works with a new delegate instance because delegates with the same target
            // and method compare equal.
            observedDocument.NodeChanged -= new XmlNodeChangedEventHandler(observedDocument_NodeChanged);
            observedDocument.NodeInserted -= new XmlNodeChangedEventHandler(observedDocument_NodeChanged);
            observedDocument.NodeRemoved -= new XmlNodeChangedEventHandler(observedDocument_NodeChanged);

        }

        /// <summary>
        /// XmlDocument passes itself as sender for node events, so the cast yields the document
        /// that owns the edited node.
        /// </summary>
        private void observedDocument_NodeChanged(object sender, XmlNodeChangedEventArgs e)
        {
            XmlDocument doc = sender as XmlDocument;
            if (doc != null)
            {
                _changedDocuments.Add(doc);
                DontObserveXmlDocument(doc);
            }
        }
        #endregion

        #region öffentliche Properties
        public string ProjectName { get { return _sProjectName; } }
		public string ProjectPath { get { return _sProjectPath; } }
		public string ProjectVersion { get { return _sProjectVersion; } }
		public string ProjectFullName { get { return _sProjectFullName; } }
        public string Namespace { get { return _sNamespace; } }
        public XmlNamespaceManager NamespaceManager { get { return _namespaceManager; } }
		public XmlDocument ProjectDataBase 
            { 
                get { 
                    if (!IsInitialized)
                        WaitForInitialize();
                    return _xmlProjectDB; } }
		public Dictionary<string, XmlDocument> LanguageDataBases 
            { 
                get { 
                    if (!IsInitialized)
                        WaitForInitialize();
                    return _dictLanguageDBs; } }
		#endregion


		#region Lade-Methoden
		/// <summary>
		/// Öffnet die Verarbeitungsprojektdatenbank (*.vw7) und setzt diese in die Membervariable _xmlProjectDB.
		/// </summary>		
		private void OpenProcessDatabase()
		{
			try
			{
				try
				{
                    // When _bUseSchema is false, _pdbSettings is null and the file is read without
                    // validation.
                    _xmlProjectDB = OpenXmlDocument(_sProjectFullName, _pdbSettings);
                }
                catch (XmlSchemaValidationException e)
                {
                    ErrLog.Log(MethodBase.GetCurrentMethod(), "Die Projektdatenbank entspricht nicht dem erwarteten Schema!", e, ErrorType.Error);

                    if (!ProjectFileHelper.IsProjectFileReadOnly(_sProjectFullName))
                        RepairProcessDatabase();

                    // The handler is attached after the first failure, so the reopen logs any
                    // remaining schema errors instead of throwing again. Read-only files are
                    // reopened without repair.
                    _pdbSettings.ValidationEventHandler += _validationEventHandler;
                    _xmlProjectDB = OpenXmlDocument(_sProjectFullName, _pdbSettings);
                }
			}
			catch (Exception e)
			{
				// Any other failure, including one from the reopen, is logged and rethrown, so
				// construction fails.
				ErrLog.Log(MethodBase.GetCurrentMethod(), "Fehler beim Öffnen der Projektdatenbank", e, ErrorType.Error);
				throw;
			}

            string projectVersion = _xmlProjectDB.SelectSingleNode("/child::MelveLorProjectFile/child::Configuration/child::Global").Attributes["MelveLorVersion"].Value;
			// The MelveLorVersion attribute under Configuration/Global must equal the version
			// passed to the constructor; otherwise WrongVersionException carries both values.
			if (_sProjectVersion != projectVersion)
			{
				throw new WrongVersionException(_sProjectVersion, projectVersion);
			}

		}


        /// <summary>
        /// Loads the project file without validation, rewrites known issues, and saves only if the
        /// document text changed. For example, a Font Size of "12,5 " becomes "12.5".
        /// </summary>
        private void RepairProcessDatabase()
        {
            ErrLog.Log(MethodBase.GetCurrentMethod(), "Bekannte Konvertierungsfehler werden repariert", ErrorType.Info);
            XmlDocument projDoc = new XmlDocument();
            projDoc.Load(_sProjectFullName);

            int hashBefore = projDoc.InnerXml.GetHashCode();

            //**************************************************

            XmlNodeList nodelist = projDoc.SelectNodes("MelveLorProjectFile/LanguageSwitching/FontSystem/Fonts/Font");

            if (nodelist != null)
            {
                foreach (XmlNode node in nodelist)
                {
                    if (node.Attributes["Size"] != null)
                    {
                        string fontSize = node.Attributes["Size"].Value;
                        fontSize = fontSize.Replace(',','.').Trim();
                        node.Attributes["Size"].Value = fontSize;
                    }
                }
            }
            //**************************************************
            // Entfernen des EditorGUIDs-Elements
            XPathNavigator editorGuidsNode = projDoc.CreateNavigator().SelectSingleNode("MelveLorProjectFile/Configuration/EditorGUIDs");

            if (editorGuidsNode != null)
                editorGuidsNode.DeleteSelf();
                    
            //**************************************************
            // Anlegen der Diversen ValueAlarm und BitBlockAlarm Nodes im Alamsystem.Types bzw. Textsystem
            if (projDoc.SelectSingleNode("MelveLorProjectFile//AlarmSystem") != null)
            {
                // The ValueAlarms and BitBlockAlarms paths are passed to
                // XMLHelper.SelectSingleNodeCreate only when an AlarmSystem element exists.
                XMLHelper.SelectSingleNodeCreate(projDoc, "MelveLorProjectFile//AlarmSystem//Types//ValueAlarms");
                XMLHelper.SelectSingleNodeCreate(projDoc, "MelveLorProjectFile//AlarmSystem//Types//BitBlockAlarms");

                XMLHelper.SelectSingleNodeCreate(projDoc, "MelveLorProjectFile//LanguageSwitching//TextSystem//Group[@Name='AlarmSystem']//Groups//Group[@Name='Types']//Groups//Group[@Name='ValueAlarms']");
                XMLHelper.SelectSingleNodeCreate(projDoc, "MelveLorProjectFile//LanguageSwitching//TextSystem//Group[@Name='AlarmSystem']//Groups//Group[@Name='Types']//Groups//Group[@Name='BitBlockAlarms']");
            }

            try
            {
                // Compares hashes of the document text before and after the edits, so an unchanged
                // file is not rewritten.
                if (hashBefore != projDoc.InnerXml.GetHashCode())
                    projDoc.Save(_sProjectFullName);
            }
            catch (Exception e)
            {
                // A failed save is only logged; the caller then reopens the file as it is on disk.
                ErrLog.Log(MethodBase.GetCurrentMethod(), string.Format("Beim speichern des Dokuments '{0}' sind Fehler aufgetreten.", _sProjectFullName), e, ErrorType.Error);
            }
        }
		/// <summary>
		/// Öffnet alle Sprachdatenbanken (*.lng) und setzt diese ein ein Dictionary in der Membervariable _dictLanguageDBs.
		/// Der key ist das Sprachkürzel welches aus der jeweiligen dateiendung der *.lng-datei entnommen wird.
		/// </summary>
		private void OpenLanguageDatabases()
        {
            // Runs on the BeginInvoke thread. The lock makes Save, validation and public
            // OpenLanguageDatabase calls wait for this load; Monitor locks are reentrant, so the
            // nested locks in OpenLanguageDatabase do not deadlock.
            lock (this)
            {
                try
                {
                    string lcidDefault = null;
                    if (_xmlProjectDB != null)
                    {
                        XmlNode nodeProgramLanguage = _xmlProjectDB.SelectSingleNode("//MelveLorProjectFile//Configuration//Global");

                        if (nodeProgramLanguage != null)
                            lcidDefault = nodeProgramLanguage.Attributes["LCID"].Value;
                    }

                    // The language in Global/@LCID is opened first, and the loop below skips any
                    // code already in the dictionary, so it is not opened twice.
                    this.OpenLanguageDatabase(lcidDefault);

                    //Alle sprachdateien öffnen

                    XmlNode languages = _xmlProjectDB.SelectSingleNode("//MelveLorProjectFile//LanguageSwitching//Configuration//Languages", _namespaceManager);

                    foreach (XmlElement language in languages)
                    {
                        string lcid = language.Attributes["LCID"].Value;

                        if (!_dictLanguageDBs.ContainsKey(lcid))
                            this.OpenLanguageDatabase(lcid);

                        // CPU-Zeit an andere threads abgeben
                        Thread.Sleep(10);
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and not rethrown, so the async result still completes and
                    // the waiting getters return whatever was loaded.
                    ErrLog.Log(MethodBase.GetCurrentMethod(), "Beim Laden der Sprachdatenbanken ist ein Fehler aufgetreten", e, ErrorType.Error);
                }

            }
        }

        public void OpenLanguageDatabase(string lcid)
        {
            lock (this)
            {
                try
                {
                    // Example: project path C:\P, name Demo and lcid 1031 give C:\P\Demo.1031.lng.
                    string ldb =  _sProjectPath + Path.DirectorySeparatorChar + _sProjectName + "." + lcid + ".lng";

                    XmlDocument langDBs = null;
                    if (File.Exists(ldb))
                    {
                        langDBs = OpenXmlDocument(ldb, _ldbSettings);

                        // A file whose groups do not match the project is rebuilt in memory only;
                        // it is not on the changed list, so it is written only after a later edit.
                        if (!CheckTextSystemStructure(langDBs))
                            langDBs = RepairTextSystemStructure(langDBs);

                    }
                    else
                    {
                        // A missing language file is created from the project's text system with
                        // empty texts and saved immediately.
                        langDBs = CreateNewDefaultLDB();
                        langDBs.Save(ldb);

                    }

                    // Add throws on a duplicate code; the exception is caught below and logged,
                    // and the dictionary keeps the first document.
                    _dictLanguageDBs.Add(lcid, langDBs);
                    // The document is observed only after it is loaded, repaired or created, so
                    // none of these steps mark it as changed.
                    ObserveXmlDocument(langDBs);
                }
                catch (Exception e)
                {
                    string logMess = string.Format("Beim Laden der Sprachdatenbanken ist ein Fehler aufgetreten{0}LCID = {1}", Environment.NewLine, lcid);
                    ErrLog.Log(MethodBase.GetCurrentMethod(), logMess, e, ErrorType.Error);
                }
            }

        }
        #endregion

        #region Speichermethoden
        public void Save()
        {
            lock (this)
            {
                // Nothing is written unless a document changed.
                if (_changedDocuments.Count > 0)
                {
                    try
                    {
                        //Entfernen von Knoten und Attributen die in diese Form, also die Default-Form bereits im Schema angegeben sind.
                        foreach (XmlNode node in _xmlProjectDB.SelectNodes("descendant::*", _namespaceManager))
                        {
                            // Attributes are removed from the end so the remaining indexes stay
                            // valid. SchemaInfo is filled only for documents validated by a reader
                            // or by Validate; without it nothing is removed.
                            for (int i = node.Attributes.Count - 1; i >= 0; i--)
                            {
                                if (node.Attributes[i].SchemaInfo.SchemaAttribute != null && node.Attributes[i].Value == node.Attributes[i].SchemaInfo.SchemaAttribute.DefaultValue)
                                    node.Attributes.RemoveAt(i);
                            }

                            if (!node.HasChildNodes && node.Attributes.Count == 0 && node.SchemaInfo.SchemaElement != null && node.SchemaInfo.SchemaElement.MinOccurs == 0)
                            {
                                node.ParentNode.RemoveChild(node);
                            }
                        }

                        // This cleanup also runs on documents that were not changed. If it removes
                        // anything, the removal event adds that document to the changed list.
                        foreach (XmlDocument ldb in _dictLanguageDBs.Values)
                        {
                            foreach (XmlNode node in ldb.SelectNodes("descendant::*", _namespaceManager))
                            {
                                for (int i = node.Attributes.Count - 1; i >= 0; i--)
                                {
                                    if (node.Attributes[i].SchemaInfo.SchemaAttribute != null && node.Attributes[i].Value == node.Attributes[i].SchemaInfo.SchemaAttribute.DefaultValue)
                                        node.Attributes.RemoveAt(i);
                                }

                                if (!node.HasChildNodes && node.Attributes.Count == 0 && node.SchemaInfo.SchemaElement != null && node.SchemaInfo.SchemaElement.MinOccurs == 0)
                                {
                                    node.ParentNode.RemoveChild(node);
                                }
                            }

                            // Text elements without a Text attribute are removed first, so the
                            // following query also finds Texts containers that this step emptied.
                            foreach (XmlNode textNode in ldb.SelectNodes("descendant::Text[not(@Text)]", _namespaceManager))
                            {
                                textNode.CreateNavigator().DeleteSelf();
                            }

                            foreach (XmlNode textsNode in ldb.SelectNodes("descendant::Texts[count(child::Text)=0]", _namespaceManager))
                            {
                                textsNode.CreateNavigator().DeleteSelf();
                            }
                        }
                    }
                    catch (Exception) { }

                    XPathNavigator nav = _xmlProjectDB.CreateNavigator().SelectSingleNode("/child::MelveLorProjectFile/child::Configuration/child::Global");
                    if (nav != null && nav.MoveToAttribute("DateLastModified", ""))
                    {
                        // The edit goes through the DOM, so it also adds the project document to
                        // the changed list if it is still observed.
                        nav.SetValue(DateTime.Now.ToRaldeRenInvariantString());
                        nav.MoveToParent();
                    }

                    // Validation refreshes the schema information that the cleanup relies on at
                    // the next save; errors are only logged.
                    this.ValidateAll();
                    // Language documents are written only if the project file was written or did not
                    // change; each is skipped unless it is on the changed list.
                    if (this.Save(_xmlProjectDB, _sProjectFullName) || !_changedDocuments.Contains(_xmlProjectDB))
                    {
                        foreach (string language in _dictLanguageDBs.Keys)
                        {
                            Save(_dictLanguageDBs[language], _sProjectPath + Path.DirectorySeparatorChar + _sProjectName + "." + language + ".lng");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the document was listed as changed and was written.
        /// </summary>
        private bool Save(XmlDocument document, string sFileName)
        {
            bool saved = false;
            try
            {
                // Taken off the list after writing; if writing fails, the document stays
                // on the list and is written by the next save.
                if (_changedDocuments.Contains(document))
                {
                    document.Save(sFileName);
                    _changedDocuments.Remove(document);
                    // Observing again makes the next edit put the document back on the list.
                    ObserveXmlDocument(document);
                    saved = true;
                }
            }
            catch (Exception e)
            {
                ErrLog.Log(MethodBase.GetCurrentMethod(), string.Format("Beim speichern des Dokuments '{0}' sind Fehler aufgetreten.", sFileName), e, ErrorType.Error);
            }

            return saved;
        }
        #endregion

        #region Validierunsmethoden

        private void ValidateAll()
        {
            lock (this)
            {
                // Documents without schemas, for example when _bUseSchema is false, are skipped.
                if (_xmlProjectDB.Schemas.Count > 0)
                    _xmlProjectDB.Validate(_validationEventHandler);

                foreach (XmlDocument lang in _dictLanguageDBs.Values)
                {
                    if (lang.Schemas.Count > 0)
                        lang.Validate(_validationEventHandler);
                }
            }
        }

        /// <summary>
        /// Validiert einen neu angelegten PDB-Knoten gegen das Schema.
        /// </summary>
        /// <param name="newElement">neuer Knoten welcher validiert werden soll.</param>
        public void ValidateNewPDBElement(XmlElement newElement)
        {
            // Validates only the subtree of newElement. This method does not take the lock.
            _xmlProjectDB.Validate(_validationEventHandler, newElement);
        }

        /// <summary>
        /// Validiert die über die XPath-Ausdrücke referenzierten Elemente in der ProjectDB sowie in den LDB's gegen das Schema.
        /// </summary>
        /// <param name="elementXPath">XPath des Elements in der ProjectDB</param>
        /// <param name="textGroupXPath">XPath der Textgruppe</param>
        public void ValidateSubNode(string elementXPath, string textGroupXPath)
        {
            lock (this)
            {
                // elementXPath is required; textGroupXPath is optional and is looked up in the
                // project document and in every language document. Paths that match nothing are
                // skipped.
                if (elementXPath == null)
                    throw new ArgumentNullException("elementXPath");

                XmlNode element = _xmlProjectDB.SelectSingleNode(elementXPath, _namespaceManager);
                if (element != null)
                    _xmlProjectDB.Validate(_validationEventHandler, element);

                if (textGroupXPath != null)
                {
                    element = _xmlProjectDB.SelectSingleNode(textGroupXPath, _namespaceManager);
                    if (element != null)
                        _xmlProjectDB.Validate(_validationEventHandler, element);

                    foreach (XmlDocument ldb in _dictLanguageDBs.Values)
                    {
                        XmlNode ldbElement = ldb.SelectSingleNode(textGroupXPath, _namespaceManager);
                        if (ldbElement != null)
                            ldb.Validate(_validationEventHandler, ldbElement);

                    }
                }
            }
        }

        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            switch (e.Severity)
            {
                case XmlSeverityType.Error:
                    XmlSchemaValidationException vEe = e.Exception as XmlSchemaValidationException;
                    if (vEe != null)
                    {
                        int linenumber = vEe.LineNumber;
                        int lineposition = vEe.LinePosition;
                        string source = vEe.SourceUri;
                        // SourceObject is a node when a DOM is validated through Validate, so the
                        // node's XML is added to the log; reader validation gives only the
                        // position and URI.
                        XmlNode xmlnode = vEe.SourceObject as XmlNode;
                        if (xmlnode != null)
                        {
                            string logMess = string.Format("{0}LineNumber: {1}{0}LinePosition: {2}{0}SourceUri: {3}{0}Xml: {4}", Environment.NewLine, linenumber, lineposition, source, xmlnode.OuterXml);
                            ErrLog.Log(MethodBase.GetCurrentMethod(), logMess, e.Exception, ErrorType.Error);
                        }
                        else
                        {
                            string logMess = string.Format("{0}LineNumber: {1}{0}LinePosition: {2}{0}SourceUri: {3}", Environment.NewLine, linenumber, lineposition, source);
                            ErrLog.Log(MethodBase.GetCurrentMethod(), logMess, e.Exception, ErrorType.Error);
                        }
                    }
                    else
                    {
                        ErrLog.Log(MethodBase.GetCurrentMethod(), e.Message, e.Exception, ErrorType.Error);
                    }
                    break;
                case XmlSeverityType.Warning:
                    ErrLog.Log(MethodBase.GetCurrentMethod(), e.Message, e.Exception, ErrorType.Warning);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Hilfsfunktionen

        /// <summary>
        /// Builds a language document from the project's TextSystem. Every named element below
        /// TextSystem keeps only its Name and gets an empty Text attribute; for example, a Group
        /// with Name A and Params x becomes a Group with Name A and an empty Text. Unnamed
        /// containers such as Groups and Texts keep their attributes.
        /// </summary>
        private XmlDocument CreateNewDefaultLDB()
        {
            // The clone is edited, so the project document and its change tracking are untouched.
            XmlDocument groupsDoc = (XmlDocument) _xmlProjectDB.Clone();
            XmlNode textsystem = groupsDoc.SelectSingleNode("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", _namespaceManager);
            
            foreach (XmlNode node in textsystem.SelectNodes("descendant::*[@Name]", _namespaceManager))
			{
                for (int i = node.Attributes.Count - 1; i >= 0; i--)
                {
                    if(node.Attributes[i].Name != "Name")
                        node.Attributes.RemoveAt(i);
                }

                node.Attributes.Append(groupsDoc.CreateAttribute("Text"));
            }

            //Neues Teilschema laden.
            XmlDocument langDBs = new XmlDocument();
            XmlReader xsd = XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("MelveLor.PDB.XML.LDBSchema.xsd"));
            // The schema is attached to the new document, so ValidateAll validates it and Save can
            // use its defaults.
            langDBs.Schemas.Add(_sNamespace, xsd);

            langDBs.LoadXml("<MelveLorProjectFile><LanguageSwitching></LanguageSwitching></MelveLorProjectFile>");
            XmlNode langDBTextSystem = langDBs.SelectSingleNode("/child::MelveLorProjectFile/child::LanguageSwitching", _namespaceManager);
            // ImportNode copies the TextSystem subtree from the clone into the new document,
            // because nodes cannot move between documents.
            XmlNode import = langDBs.ImportNode(textsystem, true);
            langDBTextSystem.AppendChild(import);

            return langDBs;
        }

        /// <summary>
        /// Rebuilds a language document in the project's current shape. Each named element keeps
        /// the Text of the element at the same path in the old file; elements not found there keep
        /// an empty Text, and old elements with no counterpart are dropped.
        /// </summary>
        private XmlDocument RepairTextSystemStructure(XmlDocument docToRepair)
        {
            XmlDocument repaired = CreateNewDefaultLDB();

            XPathNodeIterator iter = repaired.CreateNavigator().Select("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/descendant::*[@Name]", _namespaceManager);

            while(iter.MoveNext())
            {
                string sXPath = CreateXPathFromIterPosition(iter);
                XmlNode node = docToRepair.SelectSingleNode(sXPath, _namespaceManager);

                if (node != null)
                {
                    if(node.Attributes["Text"] != null)
                        if (iter.Current.MoveToAttribute("Text", ""))
                        {
                            iter.Current.SetValue(node.Attributes["Text"].Value);
                            // MoveToAttribute moves the iterator's current navigator, so it must
                            // return to the element before MoveNext.
                            iter.Current.MoveToParent();
                        }
                }

            }

            return repaired;
        }

        /// <summary>
        /// Returns true only when both documents have the same number of named Group elements under
        /// TextSystem and every project group's path exists in the language document. For example,
        /// 5 project groups against 4 language groups returns false at once. Text elements are not
        /// compared.
        /// </summary>
        private bool CheckTextSystemStructure(XmlDocument langdb)
        {
           XPathNodeIterator pdbGroupNodes = _xmlProjectDB.CreateNavigator().
                                Select("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/descendant::Group[@Name]", _namespaceManager);

            XmlNodeList ldbGroupNodes = langdb.SelectNodes
                            ("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/descendant::Group[@Name]", _namespaceManager);

           if (pdbGroupNodes.Count == ldbGroupNodes.Count)
               while (pdbGroupNodes.MoveNext())
               {
                   string pdbTextGroupXPath = CreateXPathFromIterPosition(pdbGroupNodes);
                   if (langdb.CreateNavigator().SelectSingleNode(pdbTextGroupXPath, _namespaceManager)== null)
                       return false;
               }
           else
               return false;

           return true;
        }

        private string CreateXPathFromIterPosition(XPathNodeIterator pdbIter)
        {
            string pdbTextGroupXPath = "/child::" + pdbIter.Current.Name + "[@Name='" + pdbIter.Current.GetAttribute("Name", "") + "']";

            // The clone moves upward without changing the caller's iterator position.
            XPathNodeIterator parents = pdbIter.Clone();
            while (parents.Current.MoveToParent() && parents.Current.Name != "TextSystem")
            {
                string parent = "/child::" + parents.Current.Name;
                if (parents.Current.GetAttribute("Name", "") != "")
                    parent += "[@Name='" + parents.Current.GetAttribute("Name", "") + "']";

                pdbTextGroupXPath = parent + pdbTextGroupXPath;
            }

            return "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem" + pdbTextGroupXPath;
        }
        #endregion


        /// <summary>
        /// If the file is not well-formed XML, it retries with character checking turned off. The
        /// passed settings object itself is changed, so later loads with it skip that check too.
        /// XmlSchemaValidationException does not derive from XmlException, so schema errors reach
        /// the caller.
        /// </summary>
        private XmlDocument OpenXmlDocument(string fileName, XmlReaderSettings xmlReaderSettings)
        {
            XmlDocument doc = new XmlDocument();

            try
            {
                using (XmlReader reader = XmlReader.Create(fileName, xmlReaderSettings))
                {
                    doc.Load(reader);
                }
            }
            catch (XmlException ex)
            {
                ErrLog.Log(MethodBase.GetCurrentMethod(), string.Format("Filename'{0}'", fileName), ex, ErrorType.Warning);
                if (xmlReaderSettings == null)
                    xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.CheckCharacters = false;
                using (XmlReader reader = XmlReader.Create(fileName, xmlReaderSettings))
                {
                    doc.Load(reader);
                }
            }

            return doc;
        }
    }
}
