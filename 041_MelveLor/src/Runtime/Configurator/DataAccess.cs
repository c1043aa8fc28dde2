/*
 * Reads a project's configuration from a DAO database into a tree of Category and Element objects
 * and writes edits back. GetCategories first opens four recordsets over TpdbDevices and
 * TcfgSystem. It then builds the Configuration category from TcfgSystem sections and adds one
 * top-level category per OPC, driver and OPC UA channel row. The recordsets and the category list
 * are fields shared by the read and write paths. ApplyChanges must follow GetCategories on the
 * same instance: it walks the list built there, updates TcfgSystem rows and rewrites channel rows
 * and their XML DriverConfiguration text.
 */
using DAO;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace MelveLor.Runtime.Configurator
{
    /// <summary>
    /// Implementiert den Datenzugriff für den RaldeRen Projektkonfigurator auf eine Datenbank.
    /// </summary>
    class DataAccess : IDisposable, IData
    {
        #region Members

        /// <summary>
        /// Every recordset below is opened from _database, which stays open for the life of the
        /// instance.
        /// </summary>
        private DBEngine _dbEngine;
        private Database _database;
        /// <summary>
        /// Channel recordsets are TpdbDevices rows split by BlobMode MOD 8. They are opened in
        /// ReadSystemConfiguration() and kept so that ApplyChanges writes through the same
        /// recordsets. Each stays null if its query failed.
        /// </summary>
        private Recordset _rstOPCChannels;
        private Recordset _rstOPCUAChannels;
        private Recordset _rstDRVChannels;
        private Recordset _rstSystem;

        /// <summary>
        /// Top-level categories handed out by GetCategories. ApplyChanges walks this same list, so
        /// edits on the returned objects are the ones that get saved.
        /// </summary>
        private List<Category> _listCategories = new List<Category>();

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Erzeugt eine neue Instanz von DataAccess.
        /// </summary> 
        /// <param name="projectPath">Der Pfad zu einer Projektdatenbank.</param>
        public DataAccess(string projectPath)
        {
            // A missing file gets its own message instead of a DAO error.
            if (!File.Exists(projectPath))
            {
                throw new Exception("Projekt konnte nicht gefunden werden: " + projectPath);
            }
            try
            {
                // Reads and writes later go through recordsets opened from this database.
                _dbEngine = new DBEngine();

                _database = _dbEngine.OpenDatabase(projectPath);
            }
            catch (Exception err)
            {
                throw new Exception("Die Datenbank konnet nicht geöffnet werden.", err.InnerException);
            }
        }

        /// <summary>
        /// Gibt alle Resourcen frei, die von dieser Instanz benutzt werden.
        /// </summary>
        public void Dispose()
        {
            // Only clears the list and drops references. Afterwards the instance cannot be used
            // again, since every field the other methods read is null.
            if (_listCategories != null)
            {
                _listCategories.Clear();
            }
            _listCategories = null;
            _rstSystem = null;
            _rstOPCChannels = null;
            _rstOPCUAChannels = null;
            _rstDRVChannels = null; 
            _dbEngine = null;
            _database = null;
        }
        #endregion

        #region IData Members

        /// <summary>
        /// Ließt die Datenobjekte vom Projekt und gibt sie in Form
        /// von Category-Objekten zurück.
        /// </summary>
        /// <returns>Liste mit Category-Objekten.</returns>
        public List<Category> GetCategories()
        {
            // A fresh list on every call, so categories returned by an earlier call are no longer
            // the ones ApplyChanges saves.
            _listCategories = new List<Category>();
            // Must run first: besides building the Configuration category, it opens _rstSystem and
            // the channel recordsets that the reads below depend on.
            ReadSystemConfiguration();
            //Für SQL_OPC Support
            if (_rstOPCChannels != null && !_rstOPCChannels.EOF)
            {
                // Skipped when the query failed (recordset null) or returned no rows. The list
                // order is Configuration, then OPC channels, then drivers, then OPC UA channels.
                ReadOPCConfigurations(_rstOPCChannels, ChannelTypes.OPC);
            }
            //Für SQL_RT_OPC_Driver_Support
            if (_rstDRVChannels != null && !_rstDRVChannels.EOF)
            {
                ReadDriverConfigurations(_rstDRVChannels); // NETDriver
            }
            //Für SQL_OPCUA Support
            if (_rstOPCUAChannels != null && !_rstOPCUAChannels.EOF)
            {
                ReadOPCConfigurations(_rstOPCUAChannels, ChannelTypes.OPCUA);
            }
            return _listCategories;
        }

        /// <summary>
        /// Die in Category-Objekten vorgenommenen Änderungen werden dauerhaft geschpeichert.
        /// </summary>
        public void ApplyChanges()
        {
            foreach (Category category in _listCategories)
            {
                ApplyChanges(category);
            }
            ApplyChangesXmlConfiguration();
        }
        #endregion

        #region Private methods to read or write the configuration

        /// <summary>
        /// Ließt die Besonderheiten der Konfigurationen im Ordner TcfgSystem
        /// und fügt diese in _listCategories ein. Dabei wird anhand des Section-
        /// Namens jeder Kategorie ein Element zugewiesen.
        /// Z.B.: 
        ///     Entry=Key   SectionName=WorkingSet  Value=activate
        ///     Entry=Limit SectionName=WorkingSet  Value=0
        ///       ---> Category=WorkingSet Element=Key Value=activate
        ///       ---> Category=WorkingSet Element=Limit Value=0
        /// </summary>
        private void ReadSystemConfiguration()
        {
            //Für OPC-Server Unterstützung das Record bvon TpdbDevices einbeziehen - BlobMode kleiner 3 ist OPC
            try
            {
                // BlobMode MOD 8 below 3 (0, 1 or 2) selects OPC server rows; for example,
                // BlobMode 9 gives 1 and counts as OPC.
                string sqlString = "SELECT * FROM TpdbDevices WHERE (BlobMode MOD 8) < 3 ";
                // A failed query is swallowed and leaves the field null, which GetCategories
                // checks before reading.
                _rstOPCChannels = _database.OpenRecordset(sqlString);
            }
            catch
            {
            }
            //Für OPCUA-Client Unterstützung das Record bvon TpdbDevices einbeziehen - BlobMode gleich 5 ist OPCUA
            try
            {
                // OPC UA rows have a remainder of exactly 5, for example 13 MOD 8 = 5.
                string sqlString = "SELECT * FROM TpdbDevices WHERE (BlobMode MOD 8) = 5";
                _rstOPCUAChannels = _database.OpenRecordset(sqlString);
            }
            catch
            {
            }
            //Für NET-Treiber Unterstützung das Record bvon TpdbDevices einbeziehen
            try
            {
                // Driver rows have a remainder of 3 or 4; ReadDriverConfigurations tells them
                // apart by the 4 bit. Remainders 6 and 7 match none of the three queries.
                string sqlString = "SELECT * FROM TpdbDevices WHERE (BlobMode MOD 8) > 2 AND  (BlobMode MOD 8) < 5";
                _rstDRVChannels = _database.OpenRecordset(sqlString);
            }
            catch
            {
            }

            // Unlike the channel queries this one is not guarded, so a failure here propagates out
            // of GetCategories. The recordset is scanned again for every section category, every
            // OPC channel and every saved change.
            _rstSystem = _database.OpenRecordset("SELECT * FROM TcfgSystem");
            //
            // Kategorie: Configuration
            //

            Category rootCategory;
            Category childCategory;

            // Root of the settings tree; its children are the TcfgSystem sections below, each
            // matched by exact section name.
            rootCategory = new Category(null, "Configuration", "Configuration", DataActionTypes.NewCategory);
            rootCategory.AllowedCategories = DataAccessService.GetAllowedConfiguarationCategories("Configuration");
     
            //
            // Kategorie: Global
            //

            childCategory = null;
            // Each section category is filled by a full scan of _rstSystem with exact matching
            // (startsWith false), and its entries are created with DeleteElement allowed.
            childCategory = new Category(childCategory, "Global", "Global", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            // A section with no rows in TcfgSystem is left out of the tree.
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }

            //
            // Kategorie: config
            //

            childCategory = new Category(childCategory, "config", "config", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            // Section names are compared in lower case, so a row with Section "CONFIG" also lands
            // in this category.
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }

            //
            // Kategorie: ClientConfig
            //
            childCategory = new Category(childCategory, "ClientConfig", "ClientConfig", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            //
            // Kategorie: ItemMapping
            //
            childCategory = new Category(childCategory, "ItemMapping", "ItemMapping", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            //
            // Kategorie: ServerComponents
            //
            childCategory = new Category(childCategory, "ServerComponents", "ServerComponents", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            //
            // Kategorie: Alarm_Server
            //
            childCategory = new Category(childCategory, "Alarm_Server", "Alarm_Server", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            //
            // Kategorie: log_Server
            //
            childCategory = new Category(childCategory, "log_Server", "log_Server", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            //
            // Kategorie: recipe_server
            //
            childCategory = new Category(childCategory, "recipe_server", "recipe_server", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            //
            // Kategorie: User_Server
            //
            childCategory = new Category(childCategory, "User_Server", "User_Server", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            //
            // Kategorie: trend_server
            //
            childCategory = new Category(childCategory, "trend_server", "trend_server", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            //
            // Kategorie: Red_Server
            //
            childCategory = new Category(childCategory, "Red_Server", "Red_Server", DataActionTypes.DeleteCatagory | DataActionTypes.NewElement);
            ReadSystemConfiguration(_rstSystem, childCategory, false, DataActionTypes.DeleteElement);
            if (childCategory.Elements != null && childCategory.Elements.Count > 0)
            {
                rootCategory.Categories.Add(childCategory);
            }
            if (rootCategory != null)
            {
                // The Configuration category is always the first entry of _listCategories, ahead
                // of all channel categories.
                _listCategories.Add(rootCategory);
            }
        }

        /// <summary>
        /// Ließt die Besonderheiten der Konfigurationen im Ordner SQL_OPC
        /// und fügt diese in _listCategories ein und legt diese in Category-Objekte base.
        /// </summary>
        /// <param name="rst">Das Recordset mit den Kanälen.</param>
        /// <param name="channelType">Der Kanaltyp.</param>
        private void ReadOPCConfigurations(Recordset rst, ChannelTypes channelType)
        {
            // Builds one top-level category per row and adds it even when Name or ProgID is empty.
            // Such a category holds only the ProgID and Enabled elements and gets no ChannelInfo,
            // so ApplyChanges saves its edits as plain TcfgSystem entries.
            if (rst != null)
            {
                // Rewinds because the recordset may already have been walked. The do-while then
                // reads at least one row, since EOF was tested just before.
                rst.MoveFirst();
                if (!rst.EOF)
                {
                    do
                    {
                        string exeName = null;
                        string progID = null;
                        int id = 0;
                        bool enabled = false;
                        // NULL columns keep the defaults: ID 0, null name and ProgID, and
                        // disabled.
                        if (((_Field)rst.Fields["ID"]).Value != DBNull.Value)
                        {
                            id = (int)((_Field)rst.Fields["ID"]).Value;
                        }
                        if (((_Field)rst.Fields["Name"]).Value != DBNull.Value)
                        {
                            exeName = (string)((_Field)rst.Fields["Name"]).Value;
                        }
                        if (((_Field)rst.Fields["ProgID"]).Value != DBNull.Value)
                        {
                            progID = (string)((_Field)rst.Fields["ProgID"]).Value;
                        }
                        if (((_Field)rst.Fields["Enabled"]).Value != DBNull.Value)
                        {
                            enabled = (bool)((_Field)rst.Fields["Enabled"]).Value;
                        }
                        //Hauptkategorie für OPC-Server vorhanden 
                        Category rootCategory = new Category(null, progID + ".", exeName + ":" + progID, DataActionTypes.None);
                        // The category name is the raw ProgID plus a dot, for example "Srv.Opc"
                        // becomes "Srv.Opc.". That name is the section prefix searched in
                        // TcfgSystem below.
                        AddChannelProgID(rootCategory, progID);
                        AddChannelDefinitionActive(rootCategory, enabled);
                        _listCategories.Add(rootCategory);
                        // Channel details are read only when both Name and ProgID are present.
                        if (!string.IsNullOrEmpty(exeName) && !string.IsNullOrEmpty(progID))
                        {
                            // Drops a leading tag up to the first '>': "<1>Srv.Opc" has the index
                            // 2 and becomes "Srv.Opc". The category name keeps the unstripped
                            // value.
                            int crIndex = progID.IndexOf(">");
                            if (crIndex > -1)
                            {
                                progID = progID.Substring(crIndex + 1, progID.Length - crIndex - 1);
                            }
                            if (channelType == ChannelTypes.OPCUA)
                            {
                                string deviceSection = null;
                                // OPC UA channels get their ChannelInfo before the XML is read,
                                // with a null section, so they carry it even when
                                // DriverConfiguration is NULL.
                                rootCategory.ChannelInfo = new ChannelInfo(ChannelTypes.OPCUA, exeName, deviceSection, progID, id);
                                if (((_Field)rst.Fields["DriverConfiguration"]).Value != DBNull.Value)
                                {
                                    deviceSection = (string)((_Field)rst.Fields["DriverConfiguration"]).Value;
                                    XmlDocument document = new XmlDocument();
                                    // With no resolver, loading the stored XML fetches no external
                                    // DTDs or entities.
                                    document.XmlResolver = null;
                                    try
                                    {
                                        // Parse errors are swallowed. The document then stays
                                        // empty, and SelectSingleNode below finds no Configuration
                                        // node.
                                        document.LoadXml(deviceSection);
                                    }
                                    catch
                                    {
                                    }
                                    // OPC UA settings come from the top-level Configuration
                                    // element of the stored XML rather than from TcfgSystem.
                                    DataXmlService.ReadXmlConfigurations(document.SelectSingleNode("Configuration"), rootCategory, DataActionTypes.None);
                                    if (rootCategory != null && rootCategory.Elements != null)
                                    {
                                        // Keeping the document lets ApplyChangesXmlConfiguration
                                        // serialize it back into the row's DriverConfiguration
                                        // column.
                                        rootCategory.Tag = document;
                                    }
                                }
                            }
                            else
                            {
                                // OPC settings are the TcfgSystem rows whose section starts with
                                // the category name: both "Srv.Opc." and "SRV.OPC.Group1" match
                                // "Srv.Opc.". Their elements allow no actions.
                                ReadSystemConfiguration(_rstSystem, rootCategory, true, DataActionTypes.None);
                                if (rootCategory != null && rootCategory.Elements != null && rootCategory.Elements.Count > 0)
                                {
                                    // The ChannelInfo holds the stripped ProgID plus a dot as its
                                    // section, and the row ID that the write-back searches for.
                                    rootCategory.ChannelInfo = new ChannelInfo(channelType, exeName, progID + ".", progID, id);
                                }
                            }
                        }
                        // Advancing before the EOF test ends the loop right after the last row.
                        rst.MoveNext();

                    } while (!rst.EOF);
                }
            }
        }

        /// <summary>
        /// Ließt die Besonderheiten der Konfigurationen im Ordner SQL_RT_OPC_DRIVERS
        /// und fügt diese in _listCategories ein und legt diese in Category-Objekte base.
        /// </summary>
        /// <param name="rst">Das Recordset mit den Treiberkanälen.</param>
        private void ReadDriverConfigurations(Recordset rst)
        {
            // Follows the same row-by-row pattern as ReadOPCConfigurations. Each row is either a
            // classic driver, configured through TcfgSystem sections Device1 to Device5, or a .NET
            // driver configured by XML.
            if (rst != null)
            {
                rst.MoveFirst();
                if (!rst.EOF)
                {
                    do
                    {
                        string exeName = null;
                        string progID = null;
                        string deviceSection = null;
                        int id = 0;
                        bool enabled = false;

                        // Masks the 4 bit of BlobMode. A remainder of 3 (BlobMode 3) gives 0, a
                        // classic driver; a remainder of 4 (BlobMode 12) gives 4, the XML branch.
                        int drvType = ((int)((_Field)rst.Fields["BlobMode"]).Value & 4);

                        if (((_Field)rst.Fields["ID"]).Value != DBNull.Value)
                        {
                            id = (int)((_Field)rst.Fields["ID"]).Value;
                        }
                        if (((_Field)rst.Fields["Name"]).Value != DBNull.Value)
                        {
                            exeName = (string)((_Field)rst.Fields["Name"]).Value;
                        }
                        if (((_Field)rst.Fields["ProgID"]).Value != DBNull.Value)
                        {
                            progID = (string)((_Field)rst.Fields["ProgID"]).Value;
                        }
                        if (((_Field)rst.Fields["Enabled"]).Value != DBNull.Value)
                        {
                            enabled = (bool)((_Field)rst.Fields["Enabled"]).Value;
                        }
                        // deviceSection is still null here; a classic driver's category is named
                        // after its device section below.
                        Category rootCategory = new Category(null,
                            deviceSection, exeName + ":" + progID, DataActionTypes.NewElement);
                        // The category is created with NewElement allowed, whereas OPC channel
                        // categories get None.
                        AddChannelProgID(rootCategory, progID);
                        AddChannelDefinitionActive(rootCategory, enabled);
                        _listCategories.Add(rootCategory);
                        if (!string.IsNullOrEmpty(exeName) && !string.IsNullOrEmpty(progID))
                        {
                            if (drvType == 0)
                            {

                                // ProgID prefixes <1> to <5> map to sections Device1 to Device5.
                                // Any other ProgID leaves deviceSection null, and the category
                                // name becomes empty.
                                if (progID.StartsWith("<1>"))
                                    deviceSection = "Device1";
                                if (progID.StartsWith("<2>"))
                                    deviceSection = "Device2";
                                if (progID.StartsWith("<3>"))
                                    deviceSection = "Device3";
                                if (progID.StartsWith("<4>"))
                                    deviceSection = "Device4";
                                if (progID.StartsWith("<5>"))
                                    deviceSection = "Device5";

                                // The category takes the section name, so that the TcfgSystem
                                // rows of section DeviceN become its entries.
                                rootCategory.Name = deviceSection ?? string.Empty;

                                int crIndex = progID.IndexOf(">");
                                if (crIndex > -1)
                                {
                                    progID = progID.Substring(crIndex + 1, progID.Length - crIndex - 1);
                                }
                                // Exact matching, so a "Device2" category collects only rows of
                                // section Device2 (in any case), and these entries may be deleted.
                                ReadSystemConfiguration(_rstSystem, rootCategory, false, DataActionTypes.DeleteElement);
                                if (rootCategory != null && rootCategory.Elements != null && rootCategory.Elements.Count > 0)
                                {
                                    // For classic drivers the ChannelInfo section is the DeviceN
                                    // name, which ApplyChanges uses through the category name.
                                    rootCategory.ChannelInfo = new ChannelInfo(ChannelTypes.Driver, exeName, deviceSection, progID, id);
                                }
                            }
                            else
                            {
                                // For .NET drivers, deviceSection is reused to hold the raw XML
                                // text, which ChannelInfo then stores.
                                deviceSection = null;
                                // Without DriverConfiguration neither ChannelInfo nor a document
                                // is attached, so ApplyChangesXmlConfiguration skips this channel.
                                if (((_Field)rst.Fields["DriverConfiguration"]).Value != DBNull.Value)
                                {
                                    deviceSection = (string)((_Field)rst.Fields["DriverConfiguration"]).Value;
                                    XmlDocument document = new XmlDocument();
                                    document.XmlResolver = null;
                                    try
                                    {
                                        document.LoadXml(deviceSection);
                                    }
                                    catch
                                    {
                                    }
                                    // If parsing failed above, the document is empty and no
                                    // Configuration node is found.
                                    DataXmlService.ReadXmlConfigurations(document.SelectSingleNode("Configuration"), rootCategory, DataActionTypes.None);
                                    if (rootCategory != null && rootCategory.Elements != null)
                                    {
                                        // ChannelInfo and the document are set together, so every
                                        // NETDriver category found later on save also carries its
                                        // XML.
                                        rootCategory.ChannelInfo = new ChannelInfo(ChannelTypes.NETDriver, exeName, deviceSection, progID, id);
                                        rootCategory.Tag = document;
                                    }
                                }
                            }
                        }
                        rst.MoveNext();

                    } while (!rst.EOF);
                }
            }
        }

        /// <summary>
        /// Fügt zu einer gegebenenen Kategorie ein Element hinzu, das angibt, ob die Kanaldefinition aktiv ist.
        /// </summary>
        /// <param name="childCategory">Kategorie</param>
        /// <param name="enabled">Aktiv</param>
        private void AddChannelDefinitionActive(Category childCategory, bool enabled)
        {
            // Stores the flag as "1" or "0", with True/False combo entries mapping to those
            // strings. ApplyChangesXmlConfiguration writes this value into the row's column named
            // Enabled.
            Element element = new Element(childCategory, "Enabled", "Definition active", DataEditableTypes.Bool, enabled == true ? "1" : "0");
            element.ComboData.Add("True", "1");
            element.ComboData.Add("False", "0");
            childCategory.Elements.Add(element);
        }

        /// <summary>
        /// Fügt zu einer gegebenenen Kategorie ein Element mit dem entsprechenden ProgID.
        /// </summary>
        /// <param name="childCategory">Kategorie</param>
        /// <param name="progID">ProgID</param>
        private void AddChannelProgID(Category childCategory, string progID)
        {
            // The element name "ProgID" equals the TpdbDevices column that ApplyChannelProperty
            // writes back by name.
            Element element = new Element(childCategory, "ProgID", "ProgID", DataEditableTypes.Text, progID);
            childCategory.Elements.Add(element);
        }

        /// <summary>
        /// Sucht einen Section-Wert im Recordset (TcfgSystem) und vergleicht ihn mit 
        /// dem Category-Objekt in result.Name. Wenn category und section gleich sind fügt er  
        /// mit Entry- und Value-Wert ein neues DataObject in category ein.
        /// </summary>
        /// <param name="rst">Das Recordset, in dem gesucht wird.</param>
        /// <param name="result">Das Category-Objekt, in das eingefügt wird.</param>
        /// <param name="startsWith">Auch Sections zulassen, die mit dem Namen beginnen.</param>
        /// <param name="dataActionType">Die erlaubten Aktionen der neuen Elemente.</param>
        private void ReadSystemConfiguration(Recordset rst, Category result, bool startsWith, DataActionTypes dataActionType)
        {
            // Scans the whole recordset from its first row and skips rows with NULL or empty
            // Section. Matching ignores case and is either exact or, when startsWith is set, by
            // prefix; for example, the name "srv." matches "SRV.Tags".
            if (rst != null)
            {
                rst.MoveFirst();
                if (!rst.EOF)
                {
                    do
                    {
                        string section = null;
                        if (((_Field)rst.Fields["Section"]).Value != DBNull.Value)
                        {
                            section = (string)((_Field)rst.Fields["Section"]).Value;
                        }
                        if (!string.IsNullOrEmpty(section))
                        {
                            if (section.ToLower() == result.Name.ToLower() ||
                                (section.ToLower().StartsWith(result.Name.ToLower()) == true && startsWith != false))
                            {
                                // A NULL Entry or Value becomes an empty string; the entry is both
                                // the element's name and its caption.
                                string entry = "";
                                if (((_Field)rst.Fields["Entry"]).Value != DBNull.Value)
                                {
                                    entry = (string)((_Field)rst.Fields["Entry"]).Value;
                                }
                                string value = "";
                                if (((_Field)rst.Fields["Value"]).Value != DBNull.Value)
                                {
                                    value = (string)((_Field)rst.Fields["Value"]).Value;
                                }
                                // Elements read from TcfgSystem are not editable by type and
                                // receive the caller's dataActionType.
                                Element systemConfigurations = new Element(result, entry, entry, DataEditableTypes.None, value, dataActionType);
                                result.Elements.Add(systemConfigurations);
                            }
                        }
                        rst.MoveNext();

                    } while (!rst.EOF);
                }
            }
        }

        /// <summary>
        /// Rekursiv durch alle Kategorien gehen und Änderungen anwenden.
        /// </summary>
        /// <param name="category">Das Category-Objekt.</param>
        private void ApplyChanges(Category category)
        {
            // Only elements marked EditedValue, Added or Deleted are written. Child categories
            // follow recursively, so a top-level category covers its whole tree.
            foreach (Element element in category.Elements)
            {
                if (element.DataChangeState == DataChangeStates.EditedValue
                    || element.DataChangeState == DataChangeStates.Added
                    || element.DataChangeState == DataChangeStates.Deleted)
                {
                    ApplyChanges(element);
                }
            }
            foreach (Category childCategory in category.Categories)
            {
                ApplyChanges(childCategory);
            }
        }

        /// <summary>
        /// Anwenden der Ändeungen eines Elements.
        /// </summary>
        /// <param name="element">Das Element, welches geändert wird.</param>
        private void ApplyChanges(Element element)
        {
            // Climbs to the top-level category, because only that category carries the ChannelInfo
            // that decides where the change is stored.
            Category rootCategory = element.Parent;
            while (rootCategory.Parent != null)
            {
                rootCategory = rootCategory.Parent;
            }

            if (rootCategory.ChannelInfo != null)
            {
                // OPC settings live in TcfgSystem sections that start with the category name,
                // hence prefix matching.
                if (rootCategory.ChannelInfo.ChannelType == ChannelTypes.OPC)
                {
                    ApplyChangesTcfgSystem(element, true);
                }
                else if (rootCategory.ChannelInfo.ChannelType == ChannelTypes.Driver)
                {
                    // Classic driver sections such as Device3 match exactly.
                    ApplyChangesTcfgSystem(element, false);
                }
                else if (rootCategory.ChannelInfo.ChannelType == ChannelTypes.NETDriver || rootCategory.ChannelInfo.ChannelType == ChannelTypes.OPCUA)
                {
                    // For XML channels the value goes into the XmlAttribute kept in the element's
                    // Tag and reaches the database later through ApplyChangesXmlConfiguration. An
                    // element whose Tag is not an XmlAttribute is not written here.
                    XmlAttribute attribute = element.Tag as XmlAttribute;
                    if (attribute != null)
                    {
                        attribute.Value = element.Value;
                    }
                }
            }
            else
            {
                // Categories without ChannelInfo, such as the Configuration tree, use exact
                // section matching.
                ApplyChangesTcfgSystem(element, false);
            }
        }

        /// <summary>
        /// Anwenden der Änderungen eines Elements in TcfgSystem.
        /// </summary>
        /// <param name="element">Das Element, welches geändert wird.</param>
        private void ApplyChangesTcfgSystem(Element element, bool startsWith)
        {
            // Searches _rstSystem row by row for an Entry equal to the element name and a Section
            // equal to the parent category's name, or starting with it when startsWith is set. All
            // comparisons ignore case.
            bool systemRecordFound = false;
            if (_rstSystem != null)
            {
                _rstSystem.MoveFirst();
                do
                {
                    string sectionName = null;
                    if (((_Field)_rstSystem.Fields["Section"]).Value != DBNull.Value)
                    {
                        sectionName = (string)((_Field)_rstSystem.Fields["Section"]).Value;
                    }
                    string entry = "";
                    if (((_Field)_rstSystem.Fields["Entry"]).Value != DBNull.Value)
                    {
                        entry = (string)((_Field)_rstSystem.Fields["Entry"]).Value;
                    }
                    if (!string.IsNullOrEmpty(sectionName) && entry.ToLower() == element.Name.ToLower())
                    {
                        if (sectionName.ToLower() == element.Parent.Name.ToLower() ||
                            (sectionName.ToLower().StartsWith(element.Parent.Name.ToLower()) == true && startsWith != false))
                        {
                            systemRecordFound = true;
                            // Breaking before MoveNext leaves the recordset on the matching row,
                            // which Delete and Edit below act on.
                            break;
                        }
                    }
                    _rstSystem.MoveNext();
                } while (!_rstSystem.EOF);

                // A new row is added only for an Added element with no matching row. An Added
                // element whose row exists, or an edited or deleted element without a row, changes
                // nothing.
                if (systemRecordFound == false && element.DataChangeState == DataChangeStates.Added)
                {
                    // The new row gets ParentID 0 and the parent category's name as its section.
                    // For example, the element Limit=0 under WorkingSet becomes Section
                    // WorkingSet, Entry Limit, Value 0.
                    _rstSystem.AddNew();
                    ((_Field)_rstSystem.Fields["ParentID"]).Value = 0;
                    ((_Field)_rstSystem.Fields["Section"]).Value = element.Parent.Name;
                    ((_Field)_rstSystem.Fields["Entry"]).Value = element.Name;
                    ((_Field)_rstSystem.Fields["Value"]).Value = element.Value;
                    _rstSystem.Update((int)UpdateTypeEnum.dbUpdateRegular, false);
                }
                else
                {
                    if (systemRecordFound == true)
                    {
                        if (element.DataChangeState == DataChangeStates.EditedValue || element.DataChangeState == DataChangeStates.Deleted)
                        {
                            if (element.DataChangeState == DataChangeStates.Deleted)
                            {
                                // Removes the current row, which is the one found by the loop
                                // above.
                                _rstSystem.Delete();
                            }
                            else
                            {
                                if (element.DataChangeState == DataChangeStates.EditedValue)
                                {
                                    // Only the Value column changes; Section and Entry stay as
                                    // found.
                                    _rstSystem.Edit();
                                    ((_Field)_rstSystem.Fields["Value"]).Value = element.Value;
                                    _rstSystem.Update((int)UpdateTypeEnum.dbUpdateRegular, false);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Anwenden der Änderungen in den XML-Konfigurationen der Channels
        /// </summary>
        private void ApplyChangesXmlConfiguration()
        {
            // Visits only top-level categories that have ChannelInfo. Classic Driver channels
            // match none of the branches, so their edits reach the database only through
            // TcfgSystem.
            foreach (Category category in _listCategories)
            {
                if (category.ChannelInfo != null)
                {
                    // Every element is written, changed or not, into the channel row's column
                    // named after the element. An error for a name that is no column is caught
                    // inside ApplyChannelProperty.
                    foreach (Element element in category.Elements)
                    {
                        if (category.ChannelInfo.ChannelType == ChannelTypes.NETDriver)
                        {
                            ApplyChannelProperty(_rstDRVChannels, category.ChannelInfo.ID, element.Name, element.Value);
                        }
                        if (category.ChannelInfo.ChannelType == ChannelTypes.OPCUA)
                        {
                            ApplyChannelProperty(_rstOPCUAChannels, category.ChannelInfo.ID, element.Name, element.Value);
                        }
                        if (category.ChannelInfo.ChannelType == ChannelTypes.OPC)
                        {
                            ApplyChannelProperty(_rstOPCChannels, category.ChannelInfo.ID, element.Name, element.Value);
                        }
                    }
                    // After the column writes, the whole XML document, with any attribute edits,
                    // is compared with DriverConfiguration and stored if it differs.
                    XmlDocument xmlDocument = category.Tag as XmlDocument;
                    if (xmlDocument != null)
                    {
                        if (category.ChannelInfo.ChannelType == ChannelTypes.NETDriver)
                        {
                            ApplyChangesXmlConfiguration(xmlDocument, _rstDRVChannels, category.ChannelInfo.ID);
                        }
                        else if (category.ChannelInfo.ChannelType == ChannelTypes.OPCUA)
                        {
                            ApplyChangesXmlConfiguration(xmlDocument, _rstOPCUAChannels, category.ChannelInfo.ID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the channel row by its ID with FindFirst. If NoMatch is set, no row has that ID
        /// and nothing is written.
        /// </summary>
        private void ApplyChangesXmlConfiguration(XmlDocument xmlDocument, Recordset rst, int channelID)
        {
            rst.MoveFirst();
            rst.FindFirst("ID=" + channelID.ToString());
            if (rst.NoMatch == false)
            {
                // gefunden...
                if ((string)((_Field)rst.Fields["DriverConfiguration"]).Value != xmlDocument.OuterXml)
                {
                    // The row is rewritten only when the serialized document differs from the
                    // stored text, so unchanged channels cause no update.
                    rst.Edit();
                    ((_Field)rst.Fields["DriverConfiguration"]).Value = xmlDocument.OuterXml;
                    rst.Update((int)UpdateTypeEnum.dbUpdateRegular, false);
                }
            }
        }
        /// <summary>
        /// Sets the column named propertyName on the row with channelID, for example "Enabled" to
        /// "1". Any error, such as an unknown column or a value the column rejects, is swallowed.
        /// </summary>
        private void ApplyChannelProperty(Recordset rst, int channelID, string propertyName, object propertyValue)
        {
            try
            {
                rst.MoveFirst();
                rst.FindFirst("ID=" + channelID.ToString());
                if (rst.NoMatch == false)
                {
                    // gefunden...
                    rst.Edit();
                    ((_Field)rst.Fields[propertyName]).Value = propertyValue;
                    rst.Update((int)UpdateTypeEnum.dbUpdateRegular, false);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
