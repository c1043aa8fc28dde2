using System;
using System.Xml;
using System.Windows.Forms;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver
{
    /// <summary>
    /// Hilfsklasse die in den Treiberprojekten
    /// existieren muss
    /// </summary>
    internal class DriverHelper : IDisposable
    {
        #region Section and Parameter Identifier
        private const string gcsConfigurationSection = "Configuration";
        #endregion

        #region private member
        private XmlDocument _configurationDocument;
        private XmlNode _configurationNode;
        static private DriverHelper _instance = null;
        #endregion

        #region constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        private DriverHelper(XmlDocument configurationDocument)
        {
            _configurationDocument = configurationDocument;
            //ConfigurationDocument prüfen und ggf. den obersten
            //Knoten erzeugen
            _configurationNode = _configurationDocument.SelectSingleNode(gcsConfigurationSection);
            if (_configurationNode == null)
            {
                // A new, empty document gets "Configuration" as its root, so every later section
                // path is resolved below this node.
                _configurationNode = configurationDocument.AppendChild(_configurationDocument.CreateElement(gcsConfigurationSection));	
            }
        }
        #endregion

        #region Implementation of IDisposable 
        public void Dispose()			  
        {
            _configurationDocument = null;
            // Clearing the static field means Instance returns null until CreateInstance runs
            // again, even if other code still holds this object.
            _instance = null;
        }
        #endregion

        #region public static methods
        /// <summary>
        /// Gibt die Instanz der Referenzklasse zurück
        /// </summary>
        static public DriverHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Erzeugt ein Instanz der Referenzschnittstelle
        /// </summary>
        /// <param name="configurationDocument">ConfigurationDocument der Projektreferenz</param>
        static public void CreateInstance(XmlDocument configurationDocument)
        {
            // Only one helper exists at a time; the previous one is disposed before the new
            // document is wrapped.
            if (_instance != null)
            {
                _instance.Dispose();
            }
            _instance = new DriverHelper(configurationDocument);
        }
        #endregion

        #region Methods for Section and Parameter
        /// <summary>
        /// Erzeugt einen Knoten für einen Section-Bereich
        /// Wurde der Abschnitt schon erzeugt wird dieser 
        /// als Ergebnis zurückgeliefert	  
        /// </summary>
        /// <param name="parentSection">Übergeordneter Abschnitt. Ist dieser null dann wird der Aktuelle Abschnitt verwendet</param>
        /// <param name="name">Name des neuen Abschnitts</param>
        /// <param name="iRange">0 neuer Knoten mit dem Name, 1,2... Wiederholung Abschnitt,gebt es noch nicht wird aber neu erstellt</param>
        /// <returns>Neuer Knoten im DOM oder null wenn etwas fehl schlägt</returns>
        public XmlNode AddSection(XmlNode parentSection, string name, int iRange)
        {
            if (parentSection == null)
            {
                parentSection = _configurationNode;
            }

            // With iRange 0 the first child with this name is reused, so calling again with the
            // same name returns the existing section instead of adding a duplicate.
            XmlNode _aktuellerAbschnitt = parentSection.SelectSingleNode(name);
            // A non-zero iRange picks the child at that 1-based position, whatever its name; for
            // example iRange 2 with children <A/><B/> returns <B/>.
            if (iRange != 0)
            {
                _aktuellerAbschnitt = null;
                if (parentSection.ChildNodes.Count > 0)
                {
                    int iPos = 1;
                    foreach (XmlNode knotea in parentSection.ChildNodes)
                    {
                        if (iPos == iRange)
                        {
                            _aktuellerAbschnitt = knotea;
                            break;
                        }
                        iPos++;
                    }
                }
            }

            // With no match, including an iRange beyond the child count, a new element with the
            // given name is appended at the end, not at the requested position.
            if (_aktuellerAbschnitt == null && parentSection != null)
            {
                _aktuellerAbschnitt = _configurationDocument.CreateNode(XmlNodeType.Element, name, "");
                if (_aktuellerAbschnitt != null)
                {
                    _aktuellerAbschnitt = parentSection.AppendChild(_aktuellerAbschnitt);

                }
            }

            return _aktuellerAbschnitt;
        }

        /// <summary>
        /// Erzeugt einen Knoten für einen Section-Bereich
        /// Wurde der Abschnitt schon erzeugt wird dieser 
        /// als Ergebnis zurückgeliefert	  
        /// </summary>
        /// <param name="section">Unterer Section-knoten im Doc durch '/' getrennt Test1/LEVEL1/TEST2</param>
        /// <returns>Der letzte Knoten im DOM oder null wenn etwas fehl schlägt</returns>
        public XmlNode AddSection(string section)
        {
            XmlNode _aktuellerAbschnitt = null;
            XmlNode _parentSection = _configurationNode;
            // A null or empty path creates nothing and returns null.
            if (_parentSection != null && section != null && section.Length > 0)
            {
                // Each segment is one level; "Test1/LEVEL1/TEST2" yields Test1, then LEVEL1 below
                // it, then TEST2 below that, creating only the levels that are missing.
                string[] Path = section.Split("/".ToCharArray());
                foreach (string Section in Path)
                {
                    _aktuellerAbschnitt = _parentSection.SelectSingleNode(Section);
                    if (_aktuellerAbschnitt == null)
                    {
                        _aktuellerAbschnitt = _configurationDocument.CreateNode(XmlNodeType.Element, Section, "");
                        // AppendChild returns the appended node, so the newly created element
                        // becomes the parent of the next segment.
                        _parentSection = _parentSection.AppendChild(_aktuellerAbschnitt);
                    }
                    else
                    {
                        _parentSection = _aktuellerAbschnitt;
                    }
                }
                _aktuellerAbschnitt = _parentSection;
            }

            return _aktuellerAbschnitt;
        }

        /// <summary>
        /// Fügt einem Knoten einen Parameter mit Namen hinzu
        /// </summary>
        /// <param name="section">Section in dem der Parameter erzeugt werden soll</param>
        /// <param name="name">Name in Format Name[-I]</param>
        /// <param name="replace">Der Wert wird ersetzt wenn Parameter schon vorhanden ist </param>
        /// <returns>Der gefundene Parameter oder Null wenn nicht gefunden</returns>
        public XmlNode AddParameter(XmlNode section, string name, string value, bool replace)
        {
            // Parameters are stored as XML attributes on the section element, so a name must be a
            // valid attribute name.
            XmlNode _parameter = section.Attributes.GetNamedItem(name);
            if (_parameter == null)
            {
                _parameter = _configurationDocument.CreateNode(XmlNodeType.Attribute, name, "");
                if (_parameter != null)
                {
                    // A new attribute always receives the value, whatever replace says; replace
                    // only decides whether an existing value is overwritten.
                    _parameter = section.Attributes.SetNamedItem(_parameter);
                    _parameter.Value = value;
                }
            }
            else if (replace)
            {
                _parameter.Value = value;
            }
            return _parameter;
        }

        /// <summary>
        /// Fügt einem Knoten einen Parameter mit Namen hinzu
        /// </summary>
        /// <param name="section">Section in dem der Parameter erzeugt werden soll im Format Test1/Lev_1/Lev_2</param>
        /// <param name="name">Name in Format Name[-I]</param>
        /// <param name="replace">Der Wert wird ersetzt wenn Parameter schon vorhanden ist </param>
        /// <returns>Der gefundene Parameter oder Null wenn nicht gefunden</returns>
        public XmlNode AddParameter(string section, string name, string value, bool replace)
        {
            XmlNode _parameter = null;
            XmlNode _SectionNode = AddSection(section);
            if (_SectionNode != null)
            {
                _parameter = AddParameter(_SectionNode, name, value, replace);
            }
            return _parameter;
        }

        /// <summary>
        /// Liest einen Knoten mit Parameter aus einem 
        /// Section node aus.
        /// Ist der Parameter nicht vorhanden dann wird der defautwert 
        /// angelegt und zurückgeliefert
        /// </summary>
        /// <param name="defaultvalue">Default wert wenn keiner vorhanden</param>
        /// <param name="create">Auch Parameter anlegen</param>
        public string ReadParameter(XmlNode section, string name, string defaultvalue, bool create)
        {
            string result = defaultvalue;
            // An existing attribute wins even if its value is empty; the default is returned only
            // when the attribute is missing.
            XmlNode _parameter = section.Attributes.GetNamedItem(name);
            if (_parameter != null)
            {
                result = _parameter.Value;
            }
            else if (create == true)
            {
                AddParameter(section, name, defaultvalue, false);
            }
            return result;
        }

        /// <summary>
        /// Liest einen Parameter aus einer Section
        /// </summary>
        /// <param name="defaultvalue">Defaultwert wenn keiner Vorhanden</param>
        /// <param name="create">Auch Parameter anlegen</param>
        public string ReadParameter(string section, string name, string defaultvalue, bool create)
        {
            string result = defaultvalue;
            XmlNode _Parent = _configurationNode;
            if (_Parent != null)
            {
                // The section string is used as an XPath relative to the configuration node, so
                // "A/B" finds a nested section here just as AddSection(string) creates one.
                XmlNode _Section = _Parent.SelectSingleNode(section);
                if (_Section != null)
                {
                    result = ReadParameter(_Section, name, defaultvalue, create);
                }
                else if (create == true)
                {
                    // When the section is missing, the default is written but defaultvalue is
                    // still returned, so the caller sees the same result whether or not create is
                    // set.
                    _Section = AddSection(section);
                    AddParameter(_Section, name, defaultvalue, false);
                }
            }
            return result;
        }

        public event EventHandler SetDefaultValues;

        /// <summary>
        /// Subscribers reset their controls to defaults; with no subscriber this does nothing.
        /// </summary>
        public void TryToSetDefaultValues()
        {
            if (SetDefaultValues != null)
            {
                SetDefaultValues(this, EventArgs.Empty);
            }
        }
        #endregion	   
      
        #region DataTrace Informations

        /// <summary>
        /// Benennt einen Datentraceknoten um
        /// </summary>
        /// <param name="name">Alter Name des Knoten</param>
        /// <param name="newName">Neuer Name des Knoten</param>
        /// <returns>True, wenn das Umbennen erfolgreich war</returns>
        public bool EditDataTraceName(string name, string newName)
        {
            bool _isChanged = false;
			
            XmlNode _dataTraceNode = null;

            // The new name is looked up first, so a rename never produces two DataTrace entries
            // with the same name.
            _dataTraceNode = GetDataTraceNode(newName);
            
            if (_dataTraceNode == null)
            {
                _dataTraceNode = GetDataTraceNode(name);
                if (_dataTraceNode!= null)
                {
                    XmlNode _nameNode = _dataTraceNode.Attributes.GetNamedItem("Name");
                    if (_nameNode != null)
                    {
                        _nameNode.Value = newName;
                        _isChanged = true;
                    }
                }
            }
            else if (name != newName)
            {
                MessageBox.Show("Diese ItemAdresse ist bereits vergeben.");
            }

            return _isChanged;
        }

        /// <summary>
        /// Editiert einen DatatraceKnoten - ByteCount
        /// </summary>
        /// <param name="name">Name zur Identifikation</param>
        /// <param name="byteCount">Neuer ByteCount</param>
        /// <returns>True, wenn die Anzahl erfolgreich geändert wurde</returns>
        public bool EditDataTraceByteCount(string name, string byteCount)
        {
            bool _isChanged = false;

            XmlNode _dataTraceNode = GetDataTraceNode(name);
            if (_dataTraceNode!= null)
            {
                // Only an existing ByteCount attribute is changed; a node without it is left alone
                // and false is returned.
                XmlNode _byteCountNode = _dataTraceNode.Attributes.GetNamedItem("ByteCount");
                if (_byteCountNode != null)
                {
                    _byteCountNode.Value = byteCount;
                    _isChanged = true;
                }
            }

            return _isChanged;
        }

        /// <summary>
        /// Editiert einen DatatraceKnoten - ByteOffset
        /// </summary>
        /// <param name="name">Name zur Identifikation</param>
        /// <param name="byteOffset">Neuer Offset</param>
        /// <returns>True, wenn der Offset erfolgreich geändert wurde</returns>
        public bool EditDataTraceByteOffset(string name, string byteOffset)
        {
            bool _isChanged = false;

            XmlNode _dataTraceNode = GetDataTraceNode(name);
            if (_dataTraceNode!= null)
            {
                // The offset is stored in the "Offset" attribute, the same one GetNewDataTraceNode
                // writes.
                XmlNode _offsetNode = _dataTraceNode.Attributes.GetNamedItem("Offset");
                if (_offsetNode != null)
                {
                    _offsetNode.Value = byteOffset;
                    _isChanged = true;
                }
            }
            return _isChanged;
        }
        public bool DeleteDataTrace(string name)
        {
            bool _isChanged = false;

            XmlNode _dataTraceNode = GetDataTraceNode(name);
            if (_dataTraceNode!= null)
            {                
                // RemoveChild detaches the whole DataTrace element, together with its Name, Offset
                // and ByteCount attributes.
                _dataTraceNode.ParentNode.RemoveChild(_dataTraceNode);
                _isChanged = true;
            }

            return _isChanged;
        }
        public DataTraceInfo AddDataTrace()
        {
            DataTraceInfo _dataTraceInfo = null;

            // GetNewDataTraceName never returns null, so this branch always runs.
            string _dataTraceName = GetNewDataTraceName();
            if (_dataTraceName != null)
            {
                _dataTraceInfo = new DataTraceInfo(_dataTraceName);
                // A new entry starts with ByteCount and Offset "0", the DataTraceInfo defaults.
                DataTraceNodes.AppendChild(GetNewDataTraceNode(_dataTraceInfo));
            }

            return _dataTraceInfo;
        }


        public DataTraceInfo[] GetDataTraces()
        {
            // Returns null rather than an empty array when there are no entries, so callers must
            // check for null.
            DataTraceInfo[] _result = null;

            if (DataTraceNodes != null && DataTraceNodes.ChildNodes.Count != 0)
            {
                // The array size counts every child node, including any that are not DataTrace
                // elements.
                _result = new DataTraceInfo[DataTraceNodes.ChildNodes.Count];

                int i = 0;
                foreach (XmlNode _node in DataTraceNodes)
                {
                    // Every child is expected to carry Name, ByteCount and Offset; a missing
                    // attribute makes GetNamedItem return null and this line throw.
                    DataTraceInfo _dataTrace = new DataTraceInfo(_node.Attributes.GetNamedItem("Name").Value);
                    _dataTrace.ByteCount = _node.Attributes.GetNamedItem("ByteCount").Value;
                    _dataTrace.Offset = _node.Attributes.GetNamedItem("Offset").Value;
                    _result[i] = _dataTrace;
                    i++;
                }
            }

            return _result;
        }

        #endregion

        #region Driver Events
        public event EventHandler DriverChanged;

        public void DriverHasChanged()
        {
            if (DriverChanged != null)
            {
                DriverChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Hilfsmethoden

        private XmlNode GetNewDataTraceNode(DataTraceInfo dataTraceInfo)
        {
            XmlNode _dataTrace = _configurationDocument.CreateElement("DataTrace");
            XmlNode att = null;
			//Name
            att = _configurationDocument.CreateNode(XmlNodeType.Attribute ,"Name", "");
            if (att != null)
            {
                att = _dataTrace.Attributes.SetNamedItem(att);
                att.Value = dataTraceInfo.Name;
            }
			//Byteoffset
            att = _configurationDocument.CreateNode(XmlNodeType.Attribute ,"Offset", "");
            if (att != null)
            {
                att = _dataTrace.Attributes.SetNamedItem(att);
                att.Value = dataTraceInfo.Offset;
            }
			//Bytecount
			att = _configurationDocument.CreateNode(XmlNodeType.Attribute ,"ByteCount", "");
            if (att != null)
            {
                att = _dataTrace.Attributes.SetNamedItem(att);
                att.Value = dataTraceInfo.ByteCount;
            }

            return _dataTrace;
        }
        
		private XmlNode GetDataTraceNode(string Name)
        {
            // Only children named "DataTrace" with a matching Name attribute count; the first
            // match is returned.
            foreach (XmlNode _node in DataTraceNodes.ChildNodes)
            {
                if (_node.Name == "DataTrace" && _node.Attributes != null)
                {
                    XmlNode _nameNode = _node.Attributes.GetNamedItem("Name");
                    if (_nameNode != null && _nameNode.Value == Name)
                    {
                        return _node;
                    }
                }
            }
            return null;
        }

        private string GetNewDataTraceName()
        {
            string newName = null;
            int x = 0;
            XmlNode node = null;

            // Numbering starts at 1 and takes the first free number, so after deleting
            // ItemAddress2 from 1..3 the next new entry is ItemAddress2 again.
            do
            {
                x++;
                newName = "ItemAddress" + x.ToString();
                node = DataTraceNodes.SelectSingleNode("DataTrace[@Name='" + newName + "']");
            } while (node != null);


            return newName;

        }

        #endregion

        #region properties
        private XmlNode DataTraceNodes
        {
            // The "DataTraces" section is looked up on each access and never created here, so it
            // is null until created elsewhere.
            get { return _configurationNode.SelectSingleNode("DataTraces"); }
        }
        #endregion

        #region Sub Classes

        public class DataTraceInfo
        {
            public string Name;

            /// <summary>
            /// Byte counts and offsets are kept as strings, exactly as they are written to the XML
            /// attributes.
            /// </summary>
            public string ByteCount = "0";

            public string Offset = "0";

            public DataTraceInfo(string name)
            {
                Name = name;
            }
        }
        #endregion
    }
}
