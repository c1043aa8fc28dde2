/*
 * Exposes an XML project store as an IDatabaseConnection: XmlDBManager holds the project document
 * and one language document per language key, and the constructor builds the project's systems
 * from it. Editing goes through DataTables. CreateEditorTableFromGlobalComplexType turns a global
 * XSD complex type into columns, GetFilledEditorTableFromXPath fills rows from the nodes an XPath
 * selects and joins in default-language texts, and SetDataTable writes the table's pending
 * deletes, edits and additions back into the documents. BeginTransaction and EndTransaction
 * bracket those writes: they keep a snapshot per XPath in _transactions and put it back when a
 * change fails. The default LCID is read on first use and cached until ResetDefaultLanguage is
 * called.
 */
using System;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MelveLor;
using MelveLor.PDB.Collections;
using MelveLor.Development.Services;

namespace MelveLor.PDB.XML
{
    /// <summary>
    /// This class is the implementation of the <see cref="IDatabaseConnection"/> for the XML-database
    /// </summary>
    /// <remarks>
    /// The class bundles all task that are important for the database access 
    /// </remarks>
    public class DBConnectXML : IDatabaseConnection
    {
        #region CTOR, DTOR, IDisposable 

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="projectInfo">Information about the project (path, name, version and type)</param>
        public DBConnectXML(IProjectInfo projectInfo)
        {
            // The project info is stored first because the manager is built from its path, name
            // and version, and CreateSystems reads its ProjectType. _systems already exists here
            // through its field initializer, so systems can be added before the dictionary events
            // are attached.
            _projectInfo = projectInfo;

            // initialize database manager
            _xmlDBManager = new XmlDBManager(_projectInfo.ProjectPath, _projectInfo.ProjectName, _projectInfo.Version, true, "MelveLor.PDB.XML.PDBSchema.xsd", "MelveLor.PDB.XML.LDBSchema.xsd");

            // Create all systems, discover the stuff and add them to the database connection.
            CreateSystems();

            // Attach to the event of the dictionay
            AttachToSystemDictionaryEvents();
        }

        /// <summary>
        /// Desctructor
        /// </summary>
        ~DBConnectXML()
        {
            // The finalizer only reaches the backup branch of Dispose(bool): the project and
            // language documents are written to ".bak" files, and the systems and event handlers
            // are left alone.
            Dispose(false);
        }

        /// <summary>
        /// Interface-Implementation of <see cref="IDisposable"/>
        /// </summary>
        /// <returns>not applicable</returns>
        /// <remarks>
        /// Dispose all managed and unmanged, and clears all object-references 
        /// </remarks>
        public void Dispose()
        {
            // Explicit disposal takes the managed branch: dictionary events are detached and the
            // systems and project info are released, but no backup files are written.
            Dispose(true);
            // Suppressing finalization means an object disposed through this method never runs the
            // backup-writing finalizer path afterwards.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose-Implementation of <see cref="IDisposable"/>
        /// </summary>
        /// <param name="disposing">called from dispose (true), called from destructor (false)</param>
        /// <returns>not applicable</returns>
        protected virtual void Dispose(bool disposing)
        {
            // Handlers are detached before the dictionary is cleared, so any event the dictionary
            // raises while clearing no longer reaches this class's SystemRemove subscribers.
            if (disposing)
            {
                // Detach to the event of the dictionay
                DetachFromSystemDictionaryEvents();
                // _systems is set to null just below, so this check keeps a second Dispose call
                // from failing on Clear.
                if (_systems != null)
                    _systems.Clear();
                _systems = null;

                _projectInfo = null;
            }
            else
            {
                // Backups are written only when the manager, its project file name and the loaded
                // project document are all present; otherwise the finalizer does nothing.
                if (_xmlDBManager != null && _xmlDBManager.ProjectFullName != null && _xmlDBManager.ProjectDataBase != null)
                {
                    // The project backup sits next to the project file with ".bak" appended to its
                    // full name.
                    _xmlDBManager.ProjectDataBase.Save(_xmlDBManager.ProjectFullName + ".bak");
                    // Each language document is saved as ProjectPath\ProjectName.<key>.lng.bak, so
                    // a language with key X produces "ProjectName.X.lng.bak" in the project
                    // folder.
                    foreach (string key in _xmlDBManager.LanguageDataBases.Keys)
                        _xmlDBManager.LanguageDataBases[key].Save(_xmlDBManager.ProjectPath + "\\" + _xmlDBManager.ProjectName + "." + key + ".lng.bak");
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The dictionary of all systems of the database connection
        /// </summary>
        public MelveLor.PDB.Collections.SystemDictionary Systems
        {
            // Returns null after Dispose(true), because disposal drops the dictionary.
            get { return _systems; }
        }

        /// <summary>
        /// The <see cref="XmlDBManager"/> of the database connection
        /// </summary>
        internal XmlDBManager XmlDBManger
        {
            get { return _xmlDBManager; }
        }

        /// <summary>
        /// Implementation of <see cref="IDatabaseConnection.DefaultLanguageLCID"/>
        /// </summary>
        public string DefaultLanguageLCID
        {
            get
            {
                // The LCID attribute of the Global configuration node is read only while nothing
                // is cached. If the project document or that node is missing, the property stays
                // null and the lookup is tried again on the next read.
                if (_defaultLanguageLCID == null && _xmlDBManager.ProjectDataBase != null)
                {
                    XmlNode defaultLanguageNode = _xmlDBManager.ProjectDataBase.SelectSingleNode("//MelveLorProjectFile//Configuration//Global");
                    if (defaultLanguageNode != null)
                        _defaultLanguageLCID = defaultLanguageNode.Attributes["LCID"].Value;
                }
                // Once set, the cached value is returned until ResetDefaultLanguage clears it,
                // even if the document changes in between.
                return _defaultLanguageLCID;
            }
        }

        /// <summary>
        /// Implementation of <see cref="IDatabaseConnection.ResetDefaultLanguage"/>
        /// </summary>
        public void ResetDefaultLanguage()
        {
            // Clearing the cache makes the next DefaultLanguageLCID read query the project
            // document again, so a changed Global LCID takes effect there.
            _defaultLanguageLCID = null;
        }


        /// <summary>
        /// Implementation of <see cref="IDatabaseConnection.LCIDs"/>
        /// </summary>
        public string[] LCIDs
        {
            get
            {
                // Unlike DefaultLanguageLCID, this is read from the document on every call and
                // never cached.
                XmlNode languageNode = _xmlDBManager.ProjectDataBase.SelectSingleNode("//MelveLorProjectFile//LanguageSwitching//Configuration//Languages", _xmlDBManager.NamespaceManager);
                // The array has one slot per child node of the Languages element and is filled in
                // document order from each child's LCID attribute.
                string[] lcids = new string[languageNode.ChildNodes.Count];
                int index = 0;
                foreach (XmlElement languageElement in languageNode)
                    lcids[index++] = languageElement.Attributes["LCID"].Value;
                return lcids;
            }
        }

        /// <summary>
        /// Implementation of <see cref="IDatabaseConnection.ProjectDB"/>
        /// </summary>
        public XmlDocument ProjectDB
        {
            get { return _xmlDBManager.ProjectDataBase; }
        }

        public IProjectInfo ProjectInfo
        {
            get { return _projectInfo; }
        }

        /// <summary>
        /// Implementation of <see cref="IDatabaseConnection.NameSpace"/>  
        /// </summary>
        public string NameSpace
        {
            get { return _xmlDBManager.Namespace; }

        }

        /// <summary>
        /// Implementation of <see cref="IDatabaseConnection.NamespaceManager"/>  
        /// </summary>
        public XmlNamespaceManager NamespaceManager
        {
            get { return _xmlDBManager.NamespaceManager; }

        }
        #endregion

        #region public Methods


        /// <summary>
        /// Implementation of <see cref="IDatabaseConnection.Save"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        public void Save()
        {
            // Writing to disk is left to the manager; with no manager the call does nothing.
            if (_xmlDBManager != null)
                _xmlDBManager.Save();
        }
        
        #endregion

        #region Internal methods of the database connection
        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        
        /// <returns>not applicable</returns>
        internal void BeginTransaction(string xpath)
        {
            // A null path is ignored, which lets SetDataTable pass its optional group-text path
            // without checking it first.
            if (xpath == null)
                return;

            // A transaction is a deep copy (XmlNode.Clone copies the whole subtree) of the node at
            // the path as it is now, before any change.
            Transaction newTransaction = new Transaction();
            {
                // The node must exist at the path, since Clone is called on the result of
                // SelectSingleNode with no null check.
                newTransaction.pdbNodeClone = _xmlDBManager.ProjectDataBase.SelectSingleNode(xpath, _xmlDBManager.NamespaceManager).Clone();
                // Paths into the text system are also snapshotted in every language document,
                // keyed by language key, because text edits touch those documents as well.
                if (xpath.Contains("TextSystem"))
                {
                    newTransaction.ldbNodeClones = new Hashtable();
                    foreach (string key in _xmlDBManager.LanguageDataBases.Keys)
                        newTransaction.ldbNodeClones.Add(key, _xmlDBManager.LanguageDataBases[key].SelectSingleNode(xpath, _xmlDBManager.NamespaceManager).Clone());
                }
            }
           // Dictionary.Add throws if a transaction is already open for the same path, so every
           // BeginTransaction must be matched by an EndTransaction before the path is opened
           // again.
           _transactions.Add(xpath, newTransaction);
        }


        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void EndTransaction(string xpath, bool succeeded)
        {
            // A null path is ignored, matching BeginTransaction, so paired calls with an optional
            // path stay symmetric.
            if (xpath == null)
                return;

            // Only a failed transaction changes the documents; on success the edits stay and just
            // the snapshot is dropped below.
            if (succeeded == false)
            {
                // The indexer throws when no transaction was begun for this path, so a failed end
                // requires a matching BeginTransaction.
                Transaction transaction = _transactions[xpath];
                // The current node at the path is swapped for the snapshot clone in its parent,
                // discarding everything changed beneath it.
                XmlNode replaceNode = _xmlDBManager.ProjectDataBase.SelectSingleNode(xpath, _xmlDBManager.NamespaceManager);
                {
                    if (replaceNode != null && replaceNode.ParentNode != null && transaction.pdbNodeClone != null)  
                        replaceNode.ParentNode.ReplaceChild(transaction.pdbNodeClone, replaceNode);
                }
                // For text-system paths each language document is restored from its own clone
                // under the same key.
                if (xpath.Contains("TextSystem"))
                {
                    foreach (string key in _xmlDBManager.LanguageDataBases.Keys)
                    {
                        replaceNode = _xmlDBManager.LanguageDataBases[key].SelectSingleNode(xpath, _xmlDBManager.NamespaceManager);
                        if (replaceNode != null && replaceNode.ParentNode != null)
                        {
                            if (transaction.ldbNodeClones[key] != null)
                                replaceNode.ParentNode.ReplaceChild((XmlNode)transaction.ldbNodeClones[key], replaceNode);
                        }
                    }
                }
                // After the nodes are swapped back, the manager revalidates the restored subtree.
                _xmlDBManager.ValidateSubNode(xpath, null);
            }
            // The entry is removed on both success and failure, which frees the path for the next
            // BeginTransaction.
            if (_transactions.ContainsKey(xpath))
                _transactions.Remove(xpath);
        }
        #endregion

        #region Internal methods for adding and manipulate datasets and nodes
       


        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal string CreateNewGroupName(string basename, string xpathGroupsNode)
        {
            // All group containers matched by the path are searched together, so the new name is
            // unique across every container and not just within one.
            XmlNodeList modeGroups = _xmlDBManager.ProjectDataBase.SelectNodes(xpathGroupsNode, _xmlDBManager.NamespaceManager);
            int 

            groupCounter = 1;
            // Candidates are basename1, basename2 and so on; with basename "Group" and existing
            // Group1 and Group2, the loop tries Group1, then Group2, then returns Group3.
            string newGroupName = null;
            bool bFound;
            do
            {
                // The postfix increment means the first candidate uses 1 and the counter is
                // already advanced for the next try.
                newGroupName = basename + groupCounter++.ToString();
                bFound = false;
                // Every child of every container must carry a Name attribute, because its value is
                // read without a null check.
                foreach (XmlNode modeGroup in modeGroups)
                {
                    // The flag is reset per container and the outer loop breaks as soon as one
                    // container holds the candidate, which sends control back to the do-while for
                    // the next number.
                    bFound = false;
                    foreach (XmlNode subGroup in modeGroup.ChildNodes)
                    {
                        if (subGroup.Attributes["Name"].Value == newGroupName)
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound)
                        break;
                }
            }
            while (bFound);
            // When the path matches no containers, the first candidate is returned unchanged, e.g.
            // "Group1".
            return newGroupName;
        }


        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal string GetFullName(ISystem system, Node node)
        {
            // The system root has no name of its own, so it yields an empty string.
            if (system.SystemRoot == node)
                return "";
            // The node's own part uses the Name value from before an uncommitted rename, while the
            // ancestors added below use their current Name values.
            string fullname = node.DBParameters["Name"].IsChanged ? (string)node.DBParameters["Name"].OriginalValue : (string)node.DBParameters["Name"].Value;
            // The walk climbs through FlatNodes by ParentKey and stops at a node with no parent
            // key or whose parent is MainAlarm, MainLogging, MainRecipe or MainTrend; that
            // stopping node is not added. With MainAlarm > A > B (Name "b") > node (Name "n"), "b"
            // is prepended and the walk stops at A, giving "b.n".
            for (Node actualNode = system.SystemRoot.FlatNodes[node.ParentKey]; actualNode != null && !string.IsNullOrEmpty(actualNode.ParentKey) && actualNode.ParentKey != "MainAlarm" && actualNode.ParentKey != "MainLogging" && actualNode.ParentKey != "MainRecipe" && actualNode.ParentKey != "MainTrend"; actualNode = system.SystemRoot.FlatNodes[actualNode.ParentKey])
                fullname = (string)actualNode.DBParameters["Name"].Value + "." + fullname;
            // Names are joined with dots, outermost ancestor first.
            return fullname;
        }
        /// <summary>
        /// Looks only at direct children, in order, and returns the first one whose Name parameter
        /// equals the given string.
        /// </summary>
        internal Node FindChildNodeByName(Node parentNode, string nameToFind)
        {
            foreach (Node child in parentNode.Children)
            {
                // Children without DBParameters or without a Name entry are skipped; a Name value
                // that is not a string compares as null.
                if (child.DBParameters != null && child.DBParameters.Contains("Name") && child.DBParameters["Name"].Value as string == nameToFind)
                    return child;
            }
            // null tells the caller that no direct child has that name.
            return null;
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal EditorTable CreateEditorTableFromGlobalComplexType(string globalComplexTypeName)
        {
            // A fresh EditorTable is supplied, so the result is a plain table and not a subclass
            // such as AlarmEditorTable.
            return CreateEditorTableFromGlobalComplexType(globalComplexTypeName, new EditorTable());
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal EditorTable CreateEditorTableFromGlobalComplexType(string globalComplexTypeName, EditorTable specialEditorTable)
        {
            // A caller-supplied subclass is kept as the result object, which matters because later
            // code checks for AlarmEditorTable to add and write alarm-text columns.
            EditorTable table = specialEditorTable == null ? new EditorTable() : specialEditorTable;
            XmlSchemaSet schemas = _xmlDBManager.ProjectDataBase.Schemas;
            string ns = _xmlDBManager.Namespace;

            // Create a column that represent the entry in XML-String
            DataColumn column = table.Columns.Add("UniqueDataRow");
            // The auto-increment integer key gives each row its own identity apart from any XML
            // attribute. A supplied table must not already have a UniqueDataRow column, because
            // Columns.Add would then throw.
            column.DataType = typeof(int);
            column.AutoIncrement = true;
            table.PrimaryKey = new DataColumn[] { column };

            // Only schemas in the project's target namespace are searched, each schema's top-level
            // items in order.
            foreach (XmlSchema schema in schemas.Schemas(ns))
            {
                // Check the modeconfig-section
                for (int i = 0; i < schema.Items.Count; i++)
                {
                    XmlSchemaComplexType complexType = schema.Items[i] as XmlSchemaComplexType;
                    // The first global complex type with the given name supplies all the columns,
                    // and the method returns right after it.
                    if (complexType != null && complexType.QualifiedName.Name == globalComplexTypeName)
                    {
                        // AttributeUses is the compiled set of the type's attributes, so each one
                        // becomes a column named after the attribute.
                        foreach (XmlSchemaAttribute attribute in complexType.AttributeUses.Values)
                        {
                            // Columns for byte and sbyte schema types are created as Int32.
                            Type attributeType = attribute.AttributeSchemaType.Datatype.ValueType;
                            if (attributeType == typeof(byte) || attributeType == typeof(sbyte))
                                attributeType = typeof(Int32);
                            column = table.Columns.Add(attribute.Name, attributeType);
                            // Schema defaults are strings in XSD lexical form, so float, double
                            // and decimal are parsed with the invariant culture ("1.5" stays 1.5
                            // whatever the locale); other types get the default string as given.
                            if (attribute.DefaultValue != null)
                            {
                                if (attributeType == typeof(float))
                                    column.DefaultValue = Convert.ToSingle(attribute.DefaultValue, CultureInfo.InvariantCulture);
                                else if (attributeType == typeof(double))
                                    column.DefaultValue = Convert.ToDouble(attribute.DefaultValue, CultureInfo.InvariantCulture);
                                else if (attributeType == typeof(decimal))
                                    column.DefaultValue = Convert.ToDecimal(attribute.DefaultValue, CultureInfo.InvariantCulture);
                                else
                                    column.DefaultValue = attribute.DefaultValue;
                            }
                        }
                        return table;
                    }
                }
            }
            // When no complex type of that name is found, the table holds only the UniqueDataRow
            // column.
            return table;
        }



        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal EditorTable CreateEditorTableFromGlobalComplexType(string globalComplexTypeName, EditorTable specialEditorTable, Hashtable specialColumnTypes)
        {
            // The columns are built from the schema first, and only then are their data types
            // overridden.
            EditorTable table = CreateEditorTableFromGlobalComplexType(globalComplexTypeName, specialEditorTable);

            if (specialColumnTypes != null)
            {
                // Each entry maps a column name to a Type; the named column must exist, since its
                // DataType is set without a null check.
                foreach (DictionaryEntry entry in specialColumnTypes)
                    table.Columns[(String)entry.Key].DataType = (Type)entry.Value;
            }
            return table;
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal EditorTable GetEditorTableFromXPath(string globalComplexTypeName, string xpath)
        {
            // Despite its name, this fills the table with rows exactly as
            // GetFilledEditorTableFromXPath does.
            return GetFilledEditorTableFromXPath(globalComplexTypeName, xpath, null, new EditorTable(), null);
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal EditorTable GetFilledEditorTableFromXPath(string globalComplexTypeName, string xpath)
        {
            // No column overrides, a plain EditorTable and no text join.
            return GetFilledEditorTableFromXPath(globalComplexTypeName, xpath, null, new EditorTable(), null);
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal EditorTable GetFilledEditorTableFromXPath(string globalComplexTypeName, string xpath, Hashtable specialColumnTypes)
        {
            // Column types are overridden, with no text join.
            return GetFilledEditorTableFromXPath(globalComplexTypeName, xpath, specialColumnTypes, new EditorTable(), null);
        }


        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal EditorTable GetFilledEditorTableFromXPath(string globalComplexTypeName, string xpath, Hashtable specialColumnTypes, EditorTable specialEditorTable, string xpathTexts)
        {
            // The result is built from the schema type (with column overrides) before any row is
            // read, so attributes without a column are dropped during the fill.
            EditorTable newEditorTable = CreateEditorTableFromGlobalComplexType(globalComplexTypeName, specialEditorTable, specialColumnTypes);
            // BeginInit and EndInit bracket the bulk fill of the table.
            newEditorTable.BeginInit();


            // Stays null unless a text path is given; it maps each text Name to its Params and its
            // default-language Text.
            Dictionary<string, TextEntry> languageTexts = null;
            // The text join needs DefaultLanguageLCID to name an existing language document,
            // because that document is indexed without a check.
            if (xpathTexts != null)
            {
                // at first gain the name attribute for each text
                XPathNodeIterator iterator = _xmlDBManager.ProjectDataBase.CreateNavigator().Select(xpathTexts, _xmlDBManager.NamespaceManager);
                // Both iterators run the same XPath, one over the project document and one over
                // the default language document.
                XPathNodeIterator iteratorLng = _xmlDBManager.LanguageDataBases[DefaultLanguageLCID].CreateNavigator().Select(xpathTexts, _xmlDBManager.NamespaceManager);
                languageTexts = new Dictionary<string, TextEntry>();
                // Every text found in the project document gets an entry with its Params and an
                // empty Text; a repeated Name makes Dictionary.Add throw.
                while (iterator.MoveNext())
                {
                    string key = iterator.Current.GetAttribute("Name", "");
                    TextEntry newTextEntry = new TextEntry();
                    newTextEntry.ParamNames = iterator.Current.GetAttribute("Params", "");
                    newTextEntry.Text = "";
                    languageTexts.Add(key, newTextEntry);
                }
                // and secound add the text for each text if this is in the language db
                while (iteratorLng.MoveNext())
                {
                    // Only names already found in the project document take a Text from the
                    // language document; entries present only in the language document are
                    // ignored.
                    string key = iteratorLng.Current.GetAttribute("Name", "");
                    if (languageTexts.ContainsKey(key))
                        languageTexts[key].Text = iteratorLng.Current.GetAttribute("Text", "");
                }
            
                // add the column for the texte
                newEditorTable.Columns.Add("Text", typeof(String)).DefaultValue = "";
                // Text and ParamNames are added after the schema columns with empty-string
                // defaults; alarm tables get a second pair for each row's companion "_Txt" text.
                newEditorTable.Columns.Add("ParamNames", typeof(String)).DefaultValue = "";
                if (newEditorTable is AlarmEditorTable)
                {
                    newEditorTable.Columns.Add("Alarm_Text", typeof(String)).DefaultValue = "";
                    newEditorTable.Columns.Add("Alarm_ParamNames", typeof(String)).DefaultValue = "";
                }
            }
            // and now fill the table 
            foreach (XmlNode node in _xmlDBManager.ProjectDataBase.SelectNodes(xpath, _xmlDBManager.NamespaceManager))
            {
                // Each node the data XPath matches becomes one row, and attributes are converted
                // to the column's data type.
                DataRow newRow = newEditorTable.NewRow();
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    // Attributes with no matching column are skipped, and columns with no
                    // attribute keep their default value.
                    if (newEditorTable.Columns.Contains(attribute.Name))
                        newRow[attribute.Name] = XMLHelper.ConvertToDatabasetype(attribute.Value, newEditorTable.Columns[attribute.Name].DataType);
                }
                // The text join reads the row's Name as a string, so with a text path every
                // matched node needs a Name attribute. A row named "Motor1" takes the texts of
                // "Motor1" and, in alarm tables, of "Motor1_Txt".
                if (xpathTexts != null && languageTexts.ContainsKey((string)newRow["Name"]))
                {
                    newRow["Text"] = languageTexts[(string)newRow["Name"]].Text;
                    newRow["ParamNames"] = languageTexts[(string)newRow["Name"]].ParamNames;
                    if (newEditorTable is AlarmEditorTable && languageTexts.ContainsKey((string)newRow["Name"] + "_Txt"))
                    {
                        newRow["Alarm_Text"] = languageTexts[(string)newRow["Name"] + "_Txt"].Text;
                        newRow["Alarm_ParamNames"] = languageTexts[(string)newRow["Name"] + "_Txt"].ParamNames;
                    }
                }
                // Rows are added in the order the XPath returns the nodes.
                newEditorTable.Rows.Add(newRow);
            }
            newEditorTable.EndInit();
            // AcceptChanges marks every filled row Unchanged, so SetDataTable's GetChanges later
            // sees only the user's edits.
            newEditorTable.AcceptChanges();
            return newEditorTable;
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void GgfCreateNode(string xpathParent, string childName)
        {
            // The parent must exist at xpathParent, because it is used without a null check.
            XmlNode parentsNode = _xmlDBManager.ProjectDataBase.SelectSingleNode(xpathParent, _xmlDBManager.NamespaceManager);
            // The child is created only when no child of that name exists yet, which makes
            // repeated calls harmless.
            if (parentsNode.SelectSingleNode("child::" + childName, _xmlDBManager.NamespaceManager) == null)
            {
                // A missing child is inserted before the first existing child whose element comes
                // later in the parent's schema sequence, keeping the schema order. With sequence
                // A, B, C and children A and C present, B goes before C. When there is no such
                // child, ChildNodes yields null and InsertBefore appends.
                int pos = parentsNode.ChildNodes.Count;
                // With no children there is nothing to order against, and pos stays at the child
                // count of zero.
                if (parentsNode.HasChildNodes)
                {
                    // The parent's schema type comes from its post-validation schema info, so this
                    // ordering depends on the project document having been validated.
                    XmlSchemaComplexType schemaComplexType = parentsNode.SchemaInfo.SchemaElement.ElementSchemaType as XmlSchemaComplexType;
                    if (schemaComplexType != null)
                    {
                        XmlSchemaSequence schemaSequence = schemaComplexType.ContentTypeParticle as XmlSchemaSequence;
                        if (schemaSequence != null)
                        {
                            for (int i = 0; i < schemaSequence.Items.Count; i++)
                            {
                                // Finds the new child's index in the parent's sequence; the
                                // position is then taken from the children that follow it in that
                                // sequence.
                                if ((schemaSequence.Items[i] as XmlSchemaElement).Name == childName)
                                {
                                    pos = GetSchemaInsertPosition(parentsNode, schemaSequence, i);
                                    break;
                                }
                            }
                        }
                    }
                }
                parentsNode.InsertBefore(_xmlDBManager.ProjectDataBase.CreateElement(childName, _xmlDBManager.Namespace), parentsNode.ChildNodes[pos]);
            }
            // Text-system parents also get the child in each language document, but there it is
            // simply appended and not placed by schema order.
            if (xpathParent.Contains("TextSystem"))
            {
                foreach (XmlDocument ldbdoc in _xmlDBManager.LanguageDataBases.Values)
                {
                    // The parent must exist in every language document at the same path.
                    parentsNode = ldbdoc.SelectSingleNode(xpathParent, _xmlDBManager.NamespaceManager);
                    if (parentsNode.SelectSingleNode("child::" + childName, _xmlDBManager.NamespaceManager) == null)
                        parentsNode.AppendChild(ldbdoc.CreateElement(childName, _xmlDBManager.Namespace));
                }
            }
        }        

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void GetDefaultText(string xpath, out string text, out string paramNames)
        {
            // Both outputs start empty, so a missing node leaves the matching value as "".
            text = "";
            paramNames = "";
            XmlNode textNode;
            // Text comes from the default language document, and the node found there must have a
            // Text attribute.
            if ((textNode = _xmlDBManager.LanguageDataBases[DefaultLanguageLCID].SelectSingleNode(xpath, _xmlDBManager.NamespaceManager)) != null)
                text = textNode.Attributes["Text"].Value;
            // Parameter names come from the project document at the same XPath, and a node found
            // there must have a Params attribute.
            if ((textNode = ProjectDB.SelectSingleNode(xpath, _xmlDBManager.NamespaceManager)) != null)
                paramNames = textNode.Attributes["Params"].Value;
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void SetDefaultText(string xpathText, string xpathTextGroup, string attrText, string paramNames)
        {
            // The same XPath is looked up in the project document, which holds Name and Params,
            // and in the default language document, which holds Name and Text.
            XPathNavigator projectText = _xmlDBManager.ProjectDataBase.CreateNavigator().SelectSingleNode(xpathText, _xmlDBManager.NamespaceManager);
            // Only the default language document is written here; other languages keep their
            // texts.
            XPathNavigator ldbText = _xmlDBManager.LanguageDataBases[DefaultLanguageLCID].CreateNavigator().SelectSingleNode(xpathText, _xmlDBManager.NamespaceManager);

            // When both nodes exist, Text is set and added where missing, as on a group just
            // created with only its Name; Params is overwritten only where present.
            if (projectText != null && ldbText != null)
            {
                if (ldbText.MoveToAttribute("Text", ""))
                {
                    ldbText.SetValue(attrText);
                    ldbText.MoveToParent();
                }
                else
                    ldbText.CreateAttribute("", "Text", "", attrText);
                if (projectText.MoveToAttribute("Params", ""))
                {
                    projectText.SetValue(paramNames);
                    projectText.MoveToParent();
                }
            }
            else
            {
                // The node does not exist, create it!
                string searchStr = "Name='";
                // The new text's name is taken from the XPath predicate, between the last "Name='"
                // and the last apostrophe: "…/child::Text[@Name='Motor1']" gives "Motor1". This
                // needs the quoted name to be the last quoted part of the path.
                int namePos = xpathText.LastIndexOf(searchStr) + searchStr.Length;
                int nameEndPos = xpathText.LastIndexOf('\'');
                string name = xpathText.Substring(namePos, nameEndPos - namePos);

                // Create the Text groups if needed
                GgfCreateNode(xpathTextGroup, "Texts");

                // Insert the textnode
                XmlElement newTextElement;
                // A missing project entry is created under the group's Texts element with Name and
                // Params.
                if (projectText == null)
                {
                    // Get the group and create the text element
                    XmlNode groupNode = _xmlDBManager.ProjectDataBase.SelectSingleNode(xpathTextGroup + "/child::Texts", _xmlDBManager.NamespaceManager);
                    newTextElement = _xmlDBManager.ProjectDataBase.CreateElement("Text", _xmlDBManager.Namespace);
                    newTextElement.SetAttribute("Name", name);
                    newTextElement.SetAttribute("Params", paramNames);
                    groupNode.AppendChild(newTextElement);
                }
                else
                {
                    // An existing project entry keeps its element and gets Params only if it
                    // already has that attribute.
                    if (projectText.MoveToAttribute("Params", ""))
                    {
                        projectText.SetValue(paramNames);
                        projectText.MoveToParent();
                    }
                }

                // A missing default-language entry is created with Name and Text under the same
                // group path in the language document.
                if (ldbText == null)
                {
                    // Get the group and create the text element
                    XmlNode groupNode = _xmlDBManager.LanguageDataBases[DefaultLanguageLCID].SelectSingleNode(xpathTextGroup + "/child::Texts", _xmlDBManager.NamespaceManager);
                    // The language element is created in the language document itself, so it can
                    // be appended there.
                    newTextElement = _xmlDBManager.LanguageDataBases[DefaultLanguageLCID].CreateElement("Text", _xmlDBManager.Namespace);
                    newTextElement.SetAttribute("Name", name);
                    newTextElement.SetAttribute("Text", attrText);
                    groupNode.AppendChild(newTextElement);
                }
                else
                {
                    if (ldbText.MoveToAttribute("Text", ""))
                    {
                        ldbText.SetValue(attrText);
                        ldbText.MoveToParent();
                    }
                }
            }
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void SetDataTable(EditorTable table, string xpath)
        {
            // These overloads default, in turn, to no text path, no special complex type, the
            // "Name" identifier column and transactions turned on.
            this.SetDataTable(table, xpath, null);
        }
        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void SetDataTable(EditorTable table, string xpath, string xpathText)
        {
            SetDataTable(table, xpath, xpathText, null);
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void SetDataTable(EditorTable table, string xpath, string xpathText, string specialGlobalComplexType)
        {
            SetDataTable(table, xpath, xpathText, specialGlobalComplexType, null);
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void SetDataTable(EditorTable table, string xpath, string xpathText, string specialGlobalComplexType, string specialIdentifierColumnName)
        {
            // Transactions are on unless a caller uses the six-argument form.
            SetDataTable(table, xpath, xpathText, specialGlobalComplexType, specialIdentifierColumnName, true);
        }

        internal void SetDataTable(EditorTable table, string xpath, string xpathText, string specialGlobalComplexType, string specialIdentifierColumnName, bool bUseTransactions)
        {
            // The identifier is the project-document attribute that names each dataset;
            // TranslationService maps it to the table column that holds it.
            string identifierColumnName = "Name";
            if (specialIdentifierColumnName != null)
                identifierColumnName = specialIdentifierColumnName;
            // GetChanges returns null when the table has no added, modified or deleted rows, and
            // then the method does nothing and opens no transaction.
            DataTable insertedRows = table.GetChanges();
            List<DataRowModifiedInfo> modifies = null;
            DataRowModifiedInfo modifyInfo = null;
            if (insertedRows != null)
            {
                // The dataset XPath is split into its container and the container's parent. With
                // "/child::P/child::S/child::Modes/child::Mode", xpathChildren is
                // "/child::P/child::S/child::Modes", parentNodeName is "Modes" and xpathParent is
                // "/child::P/child::S".
                int pos = xpath.LastIndexOf('/');
                string xpathChildren = xpath.Substring(0, pos);
                int colonPos = xpathChildren.LastIndexOf(':');
                string parentNodeName = xpathChildren.Substring(colonPos + 1);
                pos = xpathChildren.LastIndexOf('/');
                string xpathParent = xpathChildren.Substring(0, pos);

                // The snapshot is taken one level above the container, so a container that
                // GgfCreateNode adds while inserting is removed again on rollback.
                if (bUseTransactions)
                    BeginTransaction(xpathParent);

                string xpathDatasetGroupParent = null;

                //detect if a (only one allowed) Group's Text is to be changed, 
                //i.e. xpathText is set to the correct Group's text system XML node 
                //and xpathDatasetGroupParent is set to the dataset's name
                if (xpathText != null)
                {
                    try
                    {
                        // The last "Group" in the text path marks the group step. If a '/' follows
                        // it, everything before that slash is the group node, e.g.
                        // "…/child::Group[@Name='G1']" for
                        // "…/child::Group[@Name='G1']/child::Texts/child::Text".
                        int groupNamePosStart = xpathText.LastIndexOf("Group");
                        int groupNamePosEnd = xpathText.IndexOf('/', groupNamePosStart);

                        // With no slash after "Group", the path must end in the Groups/Group
                        // suffix, and stripping it leaves the node that holds the group texts.
                        if (groupNamePosEnd >= 0)
                            xpathDatasetGroupParent = xpathText.Substring(0, groupNamePosEnd);
                        else
                        {
                            string grouptextPath = "/child::Groups/child::Group";
                            if (xpathText.EndsWith(grouptextPath))
                                xpathDatasetGroupParent = xpathText.Substring(0, xpathText.Length - grouptextPath.Length);
                        }

                        // If neither form matched, xpathDatasetGroupParent stays null and this
                        // BeginTransaction does nothing.
                        if (bUseTransactions)
                            BeginTransaction(xpathDatasetGroupParent);
                    }
                    catch
                    {
                        // A path without "Group" makes IndexOf throw on the -1 start index.
                        // Nothing has been changed yet, so the parent transaction is closed as
                        // succeeded only to free its entry, and the exception is rethrown.
                        if (bUseTransactions)
                            EndTransaction(xpathParent, true);
                        throw;
                    }
                }

                //process dataset groups
                try
                {
                    // Every row is visited, including unchanged ones, and handled by its RowState;
                    // the writes happen in row order.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // Deleted rows have no current version, so the identifier is read from
                            // the Original version of the translated column.
                            string identifierName = TranslationService.TranslateName(table.TranslationBaseName, identifierColumnName, DatabaseTypes.ProjectDataBase, DatabaseTypes.DataTable);
                            // The identifier value is placed in single quotes inside the XPath
                            // predicate.
                            string xpathDelete = xpath + "[@" + identifierColumnName + "='" + row[identifierName, DataRowVersion.Original] + "']";
                            // The dataset element with that identifier must exist; it is removed
                            // from the project document through an editable navigator.
                            _xmlDBManager.ProjectDataBase.CreateNavigator().SelectSingleNode(xpathDelete,_xmlDBManager.NamespaceManager).DeleteSelf();

                            // Text entries with the same name are removed from the project
                            // document and from every language document, wherever they are found.
                            if (xpathText != null)
                            {
                                string xpathTextDelete = xpathText + "[@Name='" + row[identifierName, DataRowVersion.Original] + "']";
                                XPathNavigator navi = _xmlDBManager.ProjectDataBase.CreateNavigator().SelectSingleNode(xpathTextDelete, _xmlDBManager.NamespaceManager);
                                if (navi != null)
                                    navi.DeleteSelf();
                                foreach (KeyValuePair<string, XmlDocument> pair in _xmlDBManager.LanguageDataBases)
                                {
                                    navi = pair.Value.CreateNavigator().SelectSingleNode(xpathTextDelete, _xmlDBManager.NamespaceManager);
                                    if (navi != null)
                                        navi.DeleteSelf();
                                }
                                // Alarm tables also remove the companion text named identifier +
                                // "_Txt".
                                if (table is AlarmEditorTable)
                                {
                                    xpathTextDelete = xpathText + "[@Name='" + row[identifierName, DataRowVersion.Original] + "_Txt']";
                                    navi = _xmlDBManager.ProjectDataBase.CreateNavigator().SelectSingleNode(xpathTextDelete, _xmlDBManager.NamespaceManager);
                                    if (navi != null)
                                        navi.DeleteSelf();
                                    foreach (KeyValuePair<string, XmlDocument> pair in _xmlDBManager.LanguageDataBases)
                                    {
                                        navi = pair.Value.CreateNavigator().SelectSingleNode(xpathTextDelete, _xmlDBManager.NamespaceManager);
                                        if (navi != null)
                                            navi.DeleteSelf();
                                    }
                                }
                            }
                        }
                        else if (row.RowState == DataRowState.Modified)
                        {
                            // The node is found by the original identifier, so an edited row is
                            // still matched when its name column was changed.
                            string identifierName = TranslationService.TranslateName(table.TranslationBaseName, identifierColumnName, DatabaseTypes.ProjectDataBase, DatabaseTypes.DataTable);
                            string xpathModify = xpath + "[@" + identifierColumnName + "='" + row[identifierName, DataRowVersion.Original] + "']";
                            XmlNode modifiedModeGroupNode = _xmlDBManager.ProjectDataBase.SelectSingleNode(xpathModify, _xmlDBManager.NamespaceManager);


                            // so we have to rename all references in tag bit selection, trigger selection, so get rid of old names!
                            if (modifies == null)
                                modifies = new List<DataRowModifiedInfo>();
                            // The node and row are recorded for the rename pass after the loop;
                            // the identifier attribute itself is not touched here.
                            modifyInfo = new DataRowModifiedInfo(modifiedModeGroupNode, row);
                            modifyInfo.MdbIdentifier = identifierName;
                            modifies.Add(modifyInfo);

                            // Every attribute on the node except the identifier is overwritten
                            // from the matching translated column. Attributes with no column are
                            // kept, and columns with no attribute are not added.
                            foreach (XmlAttribute attribute in modifiedModeGroupNode.Attributes)
                            { 
                                if (attribute.Name != identifierColumnName)
                                {
                                    string convertedName = TranslationService.TranslateName(table.TranslationBaseName, attribute.Name, DatabaseTypes.ProjectDataBase, DatabaseTypes.DataTable);
                                    if (row.Table.Columns.Contains(convertedName))
                                        attribute.Value = XMLHelper.ConvertSchemaDatatype(row[convertedName]);
                                }
                            }

                            // Text entries are still addressed by the original name in this pass,
                            // because renaming happens only after the loop.
                            string xpathTextModify = null;
                            if (xpathText != null)
                            {
                                // Get the XML code of the Modify
                                xpathTextModify = xpathText + "[@Name='" + row[identifierName, DataRowVersion.Original] + "']";

                                // Chooses between dataset texts and group texts, using the same
                                // "Group" rule as the transaction setup.
                                int groupNamePosStart = xpathText.LastIndexOf("Group");
                                int groupNamePosEnd = xpathText.IndexOf('/', groupNamePosStart);

                                string fullColumnNameText = TranslationService.TranslateName(table.TranslationBaseName, "Text", DatabaseTypes.ProjectDataBase, DatabaseTypes.DataTable);
                                string fullColumnNameParamNames = "ParamNames";

                                // Dataset texts live under the group node found through the
                                // "Group" segment. Group texts, addressed by the
                                // "/child::Groups/child::Group" suffix, are added as "Group"
                                // entries when missing, otherwise written with an empty group path.
                                if (groupNamePosEnd >= 0)
                                {
                                    // The group node is the text-path prefix up to the slash after
                                    // "Group".
                                    string groupTextNodeForGroupParent = xpathText.Substring(0, groupNamePosEnd);

                                    //dataset's text
                                    string attrTextDataset = (string)row[fullColumnNameText];
                                    string paramNamesDataset = (string)row[fullColumnNameParamNames];
                                    // Writes the default-language Text and the Params for the
                                    // row's text entry, and creates the entry if it is missing.
                                    SetDefaultText(xpathTextModify, groupTextNodeForGroupParent, attrTextDataset, paramNamesDataset);

                                    // alarm text
                                    if (table is AlarmEditorTable)
                                    {
                                        // The alarm companion text is addressed by the original
                                        // name with "_Txt" appended.
                                        string xpathAlarmTextModify = xpathText + "[@Name='" + row[identifierName, DataRowVersion.Original] + "_Txt']";
                                        string attrAlarmTextDataset = (string)row["Alarm_Text"];
                                        string paramNamesAlarmTextDataset = (string)row["Alarm_ParamNames"];
                                        SetDefaultText(xpathAlarmTextModify, groupTextNodeForGroupParent, attrAlarmTextDataset, paramNamesAlarmTextDataset);
                                    }
                                }
                                else
                                {
                                    // Group rows edit texts stored under Groups as Group elements.
                                    string grouptextPath = "/child::Groups/child::Group";
                                    if (xpathText.EndsWith(grouptextPath))
                                    {
                                        //group's text
                                        string attrTextGroup = (string)row[fullColumnNameText];
                                        string paramNamesGroup = (string)row[fullColumnNameParamNames];
                                        // A group text missing from both the project and the
                                        // default language document is created afresh under the
                                        // group-text parent.
                                        if (_xmlDBManager.ProjectDataBase.SelectSingleNode(xpathTextModify, _xmlDBManager.NamespaceManager) == null && _xmlDBManager.LanguageDataBases[DefaultLanguageLCID].SelectSingleNode(xpathTextModify, _xmlDBManager.NamespaceManager) == null)
                                            AddTextSystemNode(xpathDatasetGroupParent, "Groups", "Group", row[identifierName, DataRowVersion.Original].ToString(), attrTextGroup, paramNamesGroup);
                                        else
                                            SetDefaultText(xpathTextModify, "", attrTextGroup, paramNamesGroup);
                                    }
                                }
                            }

                            // Navigators are taken on the text entries, still under their old
                            // names, so the rename pass can rewrite their Name attributes.
                            if (xpathText != null)
                            {
                                xpathTextModify = xpathText + "[@Name='" + row[identifierName, DataRowVersion.Original] + "']";
                                XPathNavigator navi = _xmlDBManager.ProjectDataBase.CreateNavigator().SelectSingleNode(xpathTextModify, _xmlDBManager.NamespaceManager);
                                if (navi != null)
                                    modifyInfo.DefinitionTextNavigator = navi;

                                string xpathAlarmTextModify = null;
                                // The alarm XPath is built only for alarm tables; the language
                                // loop below uses it only under the same check.
                                if (table is AlarmEditorTable)
                                {
                                    xpathAlarmTextModify = xpathText + "[@Name='" + row[identifierName, DataRowVersion.Original] + "_Txt']";
                                    navi = _xmlDBManager.ProjectDataBase.CreateNavigator().SelectSingleNode(xpathAlarmTextModify, _xmlDBManager.NamespaceManager);
                                    if (navi != null)
                                        modifyInfo.DefinitionAlarmTextNavigator = navi;
                                }

                                // A navigator is kept for each language document that has the
                                // entry, so a rename reaches every language.
                                foreach (KeyValuePair<string, XmlDocument> pair in _xmlDBManager.LanguageDataBases)
                                {
                                    navi = pair.Value.CreateNavigator().SelectSingleNode(xpathTextModify, _xmlDBManager.NamespaceManager);
                                    if (navi != null)
                                        modifyInfo.DefinitionLanguageNavigators.Add(navi);

                                    if (table is AlarmEditorTable)
                                    { 
                                        navi = pair.Value.CreateNavigator().SelectSingleNode(xpathAlarmTextModify, _xmlDBManager.NamespaceManager);
                                        if (navi != null)
                                            modifyInfo.DefinitionLanguageAlarmTextNavigators.Add(navi);
                                    }
                                }
                            }
                        }
                        else if (row.RowState == DataRowState.Added)
                        {
                            // An added row is committed in the table before its element is
                            // written; a ConstraintException drops the new row with RejectChanges
                            // and skips it, so nothing is written for it.
                            try
                            {
                                row.AcceptChanges();
                            }
                            catch (ConstraintException)
                            {
                                row.RejectChanges();
                                continue;
                            }

                            // The last step's local name is the element name of the new dataset,
                            // e.g. "Mode" for "…/child::Modes/child::Mode".
                            colonPos = xpath.LastIndexOf(':');
                            string complexTypeName = xpath.Substring(colonPos + 1);
                            // A special complex type, when given, decides which schema attributes
                            // are written, while the element keeps the name from the path.
                            string specialComplexType = specialGlobalComplexType == null ? complexTypeName : specialGlobalComplexType;
                            pos = xpath.LastIndexOf('/');
                            xpathChildren = xpath.Substring(0, pos);
                            colonPos = xpathChildren.LastIndexOf(':');
                            parentNodeName = xpathChildren.Substring(colonPos + 1);
                            pos = xpathChildren.LastIndexOf('/');
                            string xpathAddParent = xpathChildren.Substring(0, pos);
                            // The container is created in schema order if it is not there yet.
                            GgfCreateNode(xpathAddParent, parentNodeName);
                            string xpathParentNode = xpathAddParent + "/child::" + parentNodeName;
                            // The container is looked up again by its own path after GgfCreateNode
                            // has made sure it exists.
                            XmlNode parentNode = _xmlDBManager.ProjectDataBase.SelectSingleNode(xpathParentNode, _xmlDBManager.NamespaceManager);
                            XmlElement newNode = _xmlDBManager.ProjectDataBase.CreateElement(complexTypeName, _xmlDBManager.Namespace);
                            // Attributes are taken from every matching global complex type in the
                            // namespace's schemas.
                            foreach (XmlSchema schema in _xmlDBManager.ProjectDataBase.Schemas.Schemas(_xmlDBManager.Namespace))
                            {
                                // Check the modeGrouption
                                for (int schemaItemIndex = 0; schemaItemIndex < schema.Items.Count; schemaItemIndex++)
                                {
                                    XmlSchemaComplexType complexType = schema.Items[schemaItemIndex] as XmlSchemaComplexType;

                                    if (complexType != null && complexType.QualifiedName.Name == specialComplexType)
                                    {
                                        foreach (XmlSchemaAttribute attribute in complexType.AttributeUses.Values)
                                        {
                                            // Each schema attribute is set from the translated
                                            // column of the same name, so the row needs a column
                                            // for every attribute of the type.
                                            newNode.SetAttribute(attribute.Name, XMLHelper.ConvertSchemaDatatype(row[TranslationService.TranslateName(table.TranslationBaseName, attribute.Name, DatabaseTypes.ProjectDataBase, DatabaseTypes.DataTable)]));
                                        }
                                    }

                                }
                            }
                            // New datasets are appended after the container's existing children.
                            parentNode.AppendChild(newNode);

                            if (xpathText != null)
                            {
                                //detect if a new Group's Text is to be added
                                //i.e. xpathText is set to the correct Group's text system XML node 
                                int groupNamePosStart = xpathText.LastIndexOf("Group");
                                // The same "Group" rule as above decides between a dataset text
                                // and a group text.
                                int groupNamePosEnd = xpathText.IndexOf('/', groupNamePosStart);

                                // Name and Text go through the translation of the table's column
                                // names; the parameter column is always named ParamNames.
                                string fullColumnName = TranslationService.TranslateName(table.TranslationBaseName, "Name", DatabaseTypes.ProjectDataBase, DatabaseTypes.DataTable);
                                string fullColumnNameText = TranslationService.TranslateName(table.TranslationBaseName, "Text", DatabaseTypes.ProjectDataBase, DatabaseTypes.DataTable);
                                string fullColumnNameParamNames = "ParamNames";

                                if (groupNamePosEnd >= 0)
                                {
                                    // A dataset gets a Text entry under its group's Texts, and
                                    // alarm tables also get one named row name + "_Txt".
                                    // "Alarm_text" still reads the Alarm_Text column, because a
                                    // column lookup by name falls back to a case-insensitive
                                    // match.
                                    string groupTextNodeForGroupParent = xpathText.Substring(0, groupNamePosEnd);

                                    //dataset's text
                                    AddTextSystemNode(groupTextNodeForGroupParent, "Texts", "Text", (string)row[fullColumnName], (string)row[fullColumnNameText], (string)row[fullColumnNameParamNames]);

                                    // alarm's text
                                    if (table is AlarmEditorTable)
                                        AddTextSystemNode(groupTextNodeForGroupParent, "Texts", "Text", (string)row[fullColumnName] + "_Txt", (string)row["Alarm_text"], (string)row["Alarm_ParamNames"]);
                                }
                                else
                                {
                                    //mode group's text
                                    string grouptextPath = "/child::Groups/child::Group";
                                    // New group rows add a Group entry under Groups of the node
                                    // above the Groups/Group suffix.
                                    if (xpathText.EndsWith(grouptextPath))
                                    {
                                        string groupTextNodeForGroupParent = xpathText.Substring(0, xpathText.Length - grouptextPath.Length);     
                                        AddTextSystemNode(groupTextNodeForGroupParent, "Groups", "Group", (string)row[fullColumnName], (string)row[fullColumnNameText], (string)row[fullColumnNameParamNames]);
                                    }
                                }
                            }
                        }
                    }

                    //update dataset in language database if it has been renamed
                    if (modifies != null && modifies.Count > 0)
                    {
                        // Rename pass: a dataset whose node identifier differs from the row's
                        // current value is renamed in the project node and in every text entry
                        // found earlier.
                        foreach (DataRowModifiedInfo info in modifies)
                        {
                            // The node still holds the old identifier here, because the attribute
                            // loop skipped it; a row named "Pump" and changed to "Pump2" differs
                            // and is renamed.
                            if (info.DefinitioNode.Attributes[identifierColumnName].Value != info.DefinitionRow[info.MdbIdentifier].ToString())
                            {
                                // The dataset node gets the new name first; its texts follow, so
                                // "Pump2" is written to the text entries and "Pump2_Txt" to the
                                // alarm text entries.
                                info.DefinitioNode.Attributes[identifierColumnName].Value = info.DefinitionRow[info.MdbIdentifier].ToString();
                                // Language entries are renamed inside this block, so they change
                                // only when the project document has the text entry too.
                                if (info.DefinitionTextNavigator != null)
                                {
                                    if (info.DefinitionTextNavigator.MoveToAttribute("Name", ""))
                                    {
                                        info.DefinitionTextNavigator.SetValue(info.DefinitionRow[info.MdbIdentifier].ToString());
                                        info.DefinitionTextNavigator.MoveToParent();
                                    } 
                                    foreach (XPathNavigator navi in info.DefinitionLanguageNavigators)
                                    {
                                        if (navi.MoveToAttribute("Name", ""))
                                        {
                                            navi.SetValue(info.DefinitionRow[info.MdbIdentifier].ToString());
                                            navi.MoveToParent();
                                        } 
                                    }
                                }

                                // Alarm companion texts are renamed to the new identifier plus
                                // "_Txt" in the project and language documents.
                                if (table is AlarmEditorTable && info.DefinitionAlarmTextNavigator != null)
                                {
                                    if (info.DefinitionAlarmTextNavigator.MoveToAttribute("Name", ""))
                                    {
                                        info.DefinitionAlarmTextNavigator.SetValue(info.DefinitionRow[info.MdbIdentifier].ToString() + "_Txt");
                                        info.DefinitionAlarmTextNavigator.MoveToParent();
                                    } 
                                    foreach (XPathNavigator navi in info.DefinitionLanguageAlarmTextNavigators)
                                    {
                                        if (navi.MoveToAttribute("Name", ""))
                                        {
                                            navi.SetValue(info.DefinitionRow[info.MdbIdentifier].ToString() + "_Txt");
                                            navi.MoveToParent();
                                        } 
                                    }
                                }
                            }
                        }
                    }
                    // Validation of the changed subtree runs only when transactions are used.
                    if (bUseTransactions)
                        _xmlDBManager.ValidateSubNode(xpathParent, xpathDatasetGroupParent);
                }
                catch (Exception e)
                {
                    // Any failure is logged and not rethrown, so callers learn of it only through
                    // the reverted table.
                    ErrLog.Log(System.Reflection.MethodBase.GetCurrentMethod(), "", e, ErrorType.Development);
                    if (bUseTransactions)
                    {
                        // Both snapshots are restored; EndTransaction ignores the group path when
                        // it is null.
                        EndTransaction(xpathParent, false);
                        EndTransaction(xpathDatasetGroupParent, false);
                    }
                    // RejectChanges reverts the table's pending edits so it matches the restored
                    // documents. Without transactions, XML changes made before the failure stay in
                    // the documents.
                    table.RejectChanges();
                    return;
                }




                // On success both snapshots are dropped, which keeps the edits.
                if (bUseTransactions)
                { 
                    EndTransaction(xpathParent, true);
                    EndTransaction(xpathDatasetGroupParent, true);
                }

                // AcceptChanges makes every row Unchanged, so the next call writes only newer
                // edits.
                table.AcceptChanges();


                return;
            }
        }
     


        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void AddTextSystemNode(string xpath, string groupName, string elementName, string attrName, string defaultLanguageText)
        {
            // A null parameter list means no Params attribute is written on the project element.
            AddTextSystemNode(xpath, groupName, elementName, attrName, defaultLanguageText, null);
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        internal void AddTextSystemNode(string xpath, string groupName, string elementName, string attrName, string defaultLanguageText, string paramNames)
        {
            // create the Text section if it does not exist
            GgfCreateNode(xpath, groupName);

            // create the element for the projekt database
            XmlNode parentNode = _xmlDBManager.ProjectDataBase.SelectSingleNode(xpath + "/child::" + groupName, _xmlDBManager.NamespaceManager);
            // An element with the given name is appended; there is no check for an existing entry
            // with the same Name.
            XmlElement newElement = _xmlDBManager.ProjectDataBase.CreateElement(null, elementName, _xmlDBManager.Namespace);
            newElement.SetAttribute("Name", attrName);
            if (paramNames != null)
                newElement.SetAttribute("Params", paramNames);
            // The new project element goes last in its group container.
            parentNode.AppendChild(newElement);

            // Every language document gets an element with the same Name, so texts exist in all
            // languages; its group container must already exist there.
            foreach (XmlDocument ldbdoc in _xmlDBManager.LanguageDataBases.Values)
            {
                parentNode = ldbdoc.SelectSingleNode(xpath + "/child::" + groupName, _xmlDBManager.NamespaceManager);
                newElement = ldbdoc.CreateElement(null, elementName, _xmlDBManager.Namespace);
                newElement.SetAttribute("Name", attrName);
                // The documents are compared by reference, and only the default language document
                // gets the Text; the others carry just the Name.
                if (_xmlDBManager.LanguageDataBases[DefaultLanguageLCID] == ldbdoc)
                    newElement.SetAttribute("Text", defaultLanguageText);
                parentNode.AppendChild(newElement);
            }
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Index of the first child whose element comes after the given schema index, or the child count.
        /// </summary>
        private static int GetSchemaInsertPosition(XmlNode parentsNode, XmlSchemaSequence schemaSequence, int schemaIndex)
        {
            // Children are scanned in document order and the index of the first child named like
            // any sequence element after schemaIndex is returned. With sequence A, B, C, inserting
            // A into children [B, C] returns 0.
            for (int c = 0; c < parentsNode.ChildNodes.Count; c++)
            {
                for (int j = schemaIndex + 1; j < schemaSequence.Items.Count; j++)
                {
                    XmlSchemaElement element = schemaSequence.Items[j] as XmlSchemaElement;
                    // Text and comment nodes count toward the index but never match, since their
                    // LocalName is not an element name.
                    if (element != null && element.Name == parentsNode.ChildNodes[c].LocalName)
                        return c;
                }
            }
            // If no later sequence element is present, the child count is returned, which makes
            // the caller append.
            return parentsNode.ChildNodes.Count;
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        private void CreateSystems()
        {
            // Create the project system and call its init method at first!
            ProjectSystem projectSystem = new ProjectSystem(this);
            // The project system is added and its groups are initialized before any other system
            // is created; the page lookups below depend on it.
            _systems.Add(SystemTypes.Project, projectSystem);
            projectSystem.InitializeGroups();

            // Create all systems here
            // Language and project system is for this application mabatory!
            _systems.Add(SystemTypes.Language, new LanguageSystem(this));

            _systems.Add(SystemTypes.LanguageTextSelection, new LanguageTextSelectionSystem(this));

            _systems.Add(SystemTypes.FontClassSelection, new FontClassesSelectionSystem(this));

            _systems.Add(SystemTypes.DateTimeSelection, new DateTimeSelectionSystem(this));

            _systems.Add(SystemTypes.Design, new DesignSystem(this));

            // Add all data-access systems
            _systems.Add(SystemTypes.DataAccess, new DataAccessSystem(this));
            _systems.Add(SystemTypes.DataAccessSelection, new DataAccessSelectionSystem(this));


            // Mobile projects keep only the base systems; other projects add further systems from
            // the server-component flags.
            if (_projectInfo.ProjectType != ProjectTypes.Mobile)
            {
                // Create the needed systems that are needed 
                SystemDataPage serverComponentParameterPage = projectSystem.GetDataPage("ServerComponentsConfiguration", EditorTableTypes.Parameter);
                SystemDataPage globaEditorTableParameterPage = projectSystem.GetDataPage("GlobalConfiguration", EditorTableTypes.Parameter);
                // Both configuration tables must hold at least one row, and only the first row is
                // read.
                DataRow serverComponentsDataRow = serverComponentParameterPage.Parameter.Rows[0];
                DataRow systemGlobalDataRow = globaEditorTableParameterPage.Parameter.Rows[0];



                // Each flag must hold a bool, since it is cast directly; a set flag adds the
                // systems for that feature.
                if ((bool)serverComponentsDataRow["Alarm"])
                {
                    _systems.Add(SystemTypes.Alarm, new AlarmSystem(this));
                    _systems.Add(SystemTypes.AlarmClassSelection, new AlarmClassesSelectionSystem(this));
                    _systems.Add(SystemTypes.AlarmGroupSelection, new AlarmGroupsSelectionSystem(this));
                }
                if ((bool)serverComponentsDataRow["Logbook"])
                    _systems.Add(SystemTypes.Logging, new LoggingSystem(this));

                if ((bool)serverComponentsDataRow["Recipe"])
                {
                    _systems.Add(SystemTypes.Recipe, new RecipeSystem(this));
                    _systems.Add(SystemTypes.RecipeSelection, new RecipeSelectionSystem(this));
                }

                if ((bool)serverComponentsDataRow["Trend"])
                {
                    _systems.Add(SystemTypes.Trend, new TrendSystem(this));
                    _systems.Add(SystemTypes.TrendSelection, new TrendSelectionSystem(this));
                }

                if ((bool)serverComponentsDataRow["UserManager"])
                {
                    _systems.Add(SystemTypes.Security, new SecuritySystem(this));
                    _systems.Add(SystemTypes.RightSelection, new RightSelectionSystem(this));
                }
            }
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        private void AttachToSystemDictionaryEvents()
        {
            // This is attached after CreateSystems, so systems added in the constructor raise no
            // SystemAdded event through this class.
            if (_systems != null)
            {
                _systems.SystemAdded += new DictionaryChangedHandler(_systems_SystemAdded);
                _systems.SystemRemove += new DictionaryChangedHandler(_systems_SystemRemove);
                _systems.ClearAllSystems += new EventHandler(_systems_ClearAllSystems);
            }
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        private void DetachFromSystemDictionaryEvents()
        {
            if (_systems != null)
            {
                // Removing newly built delegates works because delegates are equal when they have
                // the same target and method.
                _systems.SystemAdded -= new DictionaryChangedHandler(_systems_SystemAdded);
                _systems.SystemRemove -= new DictionaryChangedHandler(_systems_SystemRemove);
                _systems.ClearAllSystems -= new EventHandler(_systems_ClearAllSystems);
            }
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        private void _systems_SystemAdded(object sender, object key)
        {
            // The dictionary key is forwarded as a SystemTypes value to this class's own
            // subscribers.
            if (SystemAdded != null)
                SystemAdded(this, new SystemChangedEventArgs((SystemTypes)key));
        }

        /// <summary>
        /// Internel method of <see cref="DBConnectXML"/>
        /// </summary> 
        /// <returns>not applicable</returns>
        private void _systems_SystemRemove(object sender, object key)
        {
            if (SystemRemove != null)
                SystemRemove(this, new SystemChangedEventArgs((SystemTypes)key));
        }

        /// <summary>
        /// One SystemRemove event is raised for each key present in the dictionary when this
        /// handler runs.
        /// </summary>
        private void _systems_ClearAllSystems(object sender, EventArgs e)
        {
            foreach (SystemTypes key in _systems.Keys)
            {
                if (SystemRemove != null)
                    SystemRemove(this, new SystemChangedEventArgs(key));
            }
        }
        #endregion

        #region PUBLIC EVENTS 
        public event SystemChangedEventHandler SystemAdded;
        public event SystemChangedEventHandler SystemRemove;
        #endregion

        #region PRIVATE AND INTERNAL MEMBER 

        /// <summary>
        /// Snapshot held between BeginTransaction and EndTransaction for one XPath.
        /// </summary>
        private class Transaction
        {
            /// <summary>
            /// Deep copy of the project-document node at the transaction's path.
            /// </summary>
            public XmlNode pdbNodeClone;
            /// <summary>
            /// Deep copies of the same node in each language document, keyed by language key; set
            /// only for text-system paths.
            /// </summary>
            public Hashtable ldbNodeClones;
        }

        /// <summary>
        /// Working entry used while filling a table: Params from the project document, Text from
        /// the default language document.
        /// </summary>
        private class TextEntry
        {
            public string Text;
            public string ParamNames;
        }

        /// <summary>
        /// Information about a modified data row and its nodes in the databases
        /// </summary> 
        private class DataRowModifiedInfo
        {
            /// <summary>
            /// Row whose current values are written back in the rename pass.
            /// </summary>
            public DataRow DefinitionRow;
            /// <summary>
            /// Dataset node found by the row's original identifier.
            /// </summary>
            public XmlNode DefinitioNode;
            public XPathNavigator DefinitionTextNavigator;
            public XPathNavigator DefinitionAlarmTextNavigator;
            /// <summary>
            /// Table column that holds the dataset identifier, after translation.
            /// </summary>
            public string MdbIdentifier;
            /// <summary>
            /// Navigators on the text entries in each language document that had one, renamed along
            /// with the dataset.
            /// </summary>
            public List<XPathNavigator> DefinitionLanguageNavigators = new List<XPathNavigator>();
            public List<XPathNavigator> DefinitionLanguageAlarmTextNavigators = new List<XPathNavigator>();
            public DataRowModifiedInfo(XmlNode definitionNode, DataRow definitionRow)
            {
                DefinitioNode = definitionNode;
                DefinitionRow = definitionRow;
            }
        }

        /// <summary>
        /// <see cref="XmlDBManager"/>
        /// </summary>
        private XmlDBManager _xmlDBManager;
        /// <summary>
        /// The system dictionary
        /// </summary>
        private SystemDictionary _systems = new SystemDictionary();
        /// <summary>
        /// <see cref="MelveLor.IProjectInfo"/>
        /// </summary>
        private IProjectInfo _projectInfo;

        /// <summary>
        /// Default LCID cache; null means it has not been read yet or was reset.
        /// </summary>
        private string _defaultLanguageLCID;

        /// <summary>
        /// Open transactions keyed by XPath, with at most one per path at a time.
        /// </summary>
        private Dictionary<string, Transaction> _transactions = new Dictionary<string, Transaction>();

        #endregion
    }
}
