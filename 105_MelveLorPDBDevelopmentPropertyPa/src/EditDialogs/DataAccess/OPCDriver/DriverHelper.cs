/*
 * Keeps one shared XmlDocument of driver configuration behind a static singleton. It offers
 * path-based helpers that create sections (elements) and parameters (attributes) on demand under a
 * root Configuration element. CreateInstance must be called before Instance is used; it disposes
 * any earlier instance, and Dispose clears the static reference so Instance returns null until the
 * next CreateInstance. Parameters are read with a default that can be written back, so a read can
 * modify the document. Data traces are DataTrace elements with Name, Offset and ByteCount
 * attributes kept under a DataTraces section, and each is found by its Name attribute.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
    class DriverHelper:IDisposable
    {
        const string gcsConfigurationSection = "Configuration";

        /// <summary>
        /// Root of every section path below; the document is edited in place, so all changes land
        /// in the document passed to CreateInstance.
        /// </summary>
        XmlDocument _configurationDocument;
        XmlNode _configurationNode;

        /// <summary>
        /// Handlers attached to SetDefaultValues or DriverChanged stay on the instance they were
        /// attached to and are not carried over when CreateInstance replaces it.
        /// </summary>
        static DriverHelper _instance;

        /// <summary>
        /// Finds the Configuration element at document level; if none exists one is created and
        /// appended to the document, so _configurationNode is set after construction.
        /// </summary>
        private DriverHelper(XmlDocument configurationDocument)
        {
            _configurationDocument = configurationDocument;
            _configurationNode = _configurationDocument.SelectSingleNode(gcsConfigurationSection);
            if (_configurationNode == null)
            {
                _configurationNode = configurationDocument.AppendChild(_configurationDocument.CreateElement(gcsConfigurationSection));
            }
        }

        /// <summary>
        /// Clears the static Instance whether or not this object is the current one, so any later
        /// Instance access returns null until CreateInstance runs again.
        /// </summary>
        public void Dispose()
        {
            _configurationDocument = null;
            DriverHelper._instance = null;
        }

        public static DriverHelper Instance
        {
            get
            {
                return _instance;
            }
        }
        public static void CreateInstance(XmlDocument configurationDocument)
        {
            if (_instance != null)
            {
                _instance.Dispose();
            }
            _instance = new DriverHelper(configurationDocument);
        }

        /// <summary>
        /// Returns a child element of parentSection (the configuration root when null), creating
        /// and appending an element called name when nothing matches. With iRange zero the match is
        /// by name; with a nonzero iRange the name is ignored and the iRange-th child node, counted
        /// from 1 in document order, is taken. Example: with three children, iRange 2 returns the
        /// second child; iRange 5 or a negative value finds nothing, so a new element is appended.
        /// </summary>
        public XmlNode AddSection(XmlNode parentSection, String name, int iRange)
        {
            if (parentSection == null)
            {
                parentSection = _configurationNode;
            }
            XmlNode newSection = parentSection.SelectSingleNode(name);
            if (iRange != 0)
            {
                newSection = null;
                if (parentSection.ChildNodes.Count > 0)
                {
                    int iSectionNumber = 1;
                    foreach (XmlNode tmpSection in parentSection.ChildNodes)
                    {
                        if (iSectionNumber == iRange)
                        {
                            newSection = tmpSection;
                            break;
                        }
                        iSectionNumber++;
                    }
                }
            }
            // Reached both when no name match exists and when iRange is past the end of the
            // children.
            if (newSection == null && parentSection != null)
            {
                newSection = _configurationDocument.CreateNode(XmlNodeType.Element, name, "");
                if (newSection != null)
                {
                    newSection = parentSection.AppendChild(newSection);
                }
            }
            return newSection;
        }

        /// <summary>
        /// Walks a slash-separated path such as "Global/Sub" from the configuration root, reusing
        /// each existing element and creating missing ones, and returns the deepest element. A null
        /// or empty path returns null without touching the document.
        /// </summary>
        public XmlNode AddSection(String section)
        {
            XmlNode newSection = null;
            XmlNode parentSection = _configurationNode;
            if (parentSection != null && section != null && section.Length > 0)
            {
                String[] sectionParts = section.Split("/".ToCharArray());
                foreach (String sectionName in sectionParts)
                {
                    newSection = parentSection.SelectSingleNode(sectionName);
                    if (newSection == null)
                    {
                        newSection = _configurationDocument.CreateNode(XmlNodeType.Element, sectionName, "");
                        parentSection = parentSection.AppendChild(newSection);
                    }
                    else
                    {
                        parentSection = newSection;
                    }
                }
                // After the loop parentSection is the last element of the path, whether it was
                // found or just created.
                newSection = parentSection;
            }
            return newSection;
        }

        /// <summary>
        /// Ensures an attribute called name on section. A missing attribute is created with value;
        /// an existing one is overwritten only when replace is true, otherwise its current value is
        /// kept. The attribute node is returned in both cases.
        /// </summary>
        public XmlNode AddParameter(XmlNode section, String name, String value, bool replace)
        {
            XmlNode parameter = section.Attributes.GetNamedItem(name);

            if (parameter == null)
            {
                parameter = _configurationDocument.CreateNode(XmlNodeType.Attribute, name, "");
                if (parameter != null)
                {
                    parameter = section.Attributes.SetNamedItem(parameter);
                    parameter.Value = value;
                }
            }
            else if (replace)
            {
                parameter.Value = value;
            }
            return parameter;
        }

        /// <summary>
        /// Builds the section path first through AddSection(String), so writing a parameter also
        /// creates any missing sections; returns null when that path is null or empty.
        /// </summary>
        public XmlNode AddParameter(String section, String name, String value, bool replace)
        {
            XmlNode parameter = null;
            XmlNode parentSection = AddSection(section);
            if (parentSection != null)
            {
                parameter = AddParameter(parentSection, name, value, replace);
            }
            return parameter;
        }

        /// <summary>
        /// Returns the attribute value, or defaultvalue when the attribute is absent; with create
        /// true the default is also written, so a later read finds it.
        /// </summary>
        public String ReadParameter(XmlNode section, String name, String defaultvalue, bool create)
        {
            String value = defaultvalue; ;

            XmlNode parameter = section.Attributes.GetNamedItem(name);
            if (parameter != null)
            {
                value = parameter.Value;
            }
            else if (create == true)
            {
                AddParameter(section, name, defaultvalue, false);
            }
            return value;
        }
        /// <summary>
        /// Unlike the writer overloads, the section string is used directly as an XPath relative to
        /// the configuration root; a missing section yields defaultvalue and is created only when
        /// create is true.
        /// </summary>
        public String ReadParameter(String section, String name, String defaultvalue, bool create)
        {
            String value = defaultvalue;

            XmlNode parentSection = _configurationNode;
            if (parentSection != null)
            {
                XmlNode newContainer = parentSection.SelectSingleNode(section);

                if (newContainer != null)
                {
                    value = ReadParameter(newContainer, name, defaultvalue, create);
                }
                else if (create == true)
                {
                    // The new section has no attributes yet, so AddParameter always writes the
                    // default here.
                    newContainer = AddSection(section);
                    AddParameter(newContainer, name, defaultvalue, false);
                }

            }
            return value;
        }

        /// <summary>
        /// Raised only through TryToSetDefaultValues; subscribers reset their own controls, which
        /// may in turn write parameters.
        /// </summary>
        public event EventHandler SetDefaultValues;
        public void TryToSetDefaultValues()
        {
            if (SetDefaultValues != null)
            {
                SetDefaultValues(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Renames the DataTrace whose Name is name to newName. Returns true only when newName is
        /// not used yet and the old entry exists with a Name attribute. If newName is already held
        /// by another entry a message box is shown; when name equals newName nothing changes and
        /// false is returned without a message.
        /// </summary>
        public bool EditDataTraceName(String name, String newName)
        {
            bool bResult = false;
            XmlNode tmpDataTrace = null;
            // versuche neuen Namen zu finden 
            tmpDataTrace = GetDataTraceNode(newName);
            if (tmpDataTrace == null)   // neuen Name nicht gefunden
            {
                // versuche alten Namen zu finden 
                tmpDataTrace = GetDataTraceNode(name);
                if (tmpDataTrace != null)       // Alten Namen gefunden
                {
                    // ändere den Namen
                    XmlNode tmpName = tmpDataTrace.Attributes.GetNamedItem("Name");
                    if (tmpName != null)
                    {
                        tmpName.Value = newName;
                        bResult = true;
                    }
                }
            }
            else // neuen Name wurde gefunden
            {
                if (name != newName)
                    MessageBox.Show("Diese ItemAdresse ist bereits vergeben.");
            }
            return bResult;
        }
        /// <summary>
        /// Only updates an existing ByteCount attribute; returns false if the entry or the
        /// attribute is missing, and never creates either.
        /// </summary>
        public bool EditDataTraceByteCount(String name, String byteCount)
        {
            bool bResult = false;
            XmlNode tmpDataTrace = GetDataTraceNode(name);
            if (tmpDataTrace != null)
            {
                XmlNode tmpByteCount = tmpDataTrace.Attributes.GetNamedItem("ByteCount");
                if (tmpByteCount != null)
                {
                    tmpByteCount.Value = byteCount;
                    bResult = true;
                }
            }
            return bResult;
        }
        /// <summary>
        /// Same rules as EditDataTraceByteCount, applied to the Offset attribute.
        /// </summary>
        public bool EditDataTraceByteOffset(String name, String byteOffset)
        {
            bool bResult = false;
            XmlNode tmpDataTrace = GetDataTraceNode(name);
            if (tmpDataTrace != null)
            {
                XmlNode tmpByteOffset = tmpDataTrace.Attributes.GetNamedItem("Offset");
                if (tmpByteOffset != null)
                {
                    tmpByteOffset.Value = byteOffset;
                    bResult = true;
                }
            }
            return bResult;
        }

        public bool DeleteDataTrace(String name)
        {
            bool bResult = false;

            XmlNode tmpDataTrace = GetDataTraceNode(name);
            if (tmpDataTrace != null)
            {
                tmpDataTrace.ParentNode.RemoveChild(tmpDataTrace);
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Appends a new DataTrace under DataTraces with the first free ItemAddress name and Offset
        /// and ByteCount "0", and returns its description. The DataTraces element must already
        /// exist: DataTraceNodes returns null otherwise, and the name search dereferences it.
        /// </summary>
        public DataTraceInfo AddDataTrace()
        {
            DataTraceInfo newDataTrace = null;
            String sNewName = GetNewDataTraceName();
            if (sNewName != null)
            {
                newDataTrace = new DataTraceInfo(sNewName);
                DataTraceNodes.AppendChild(GetNewDataTraceNode(newDataTrace));
            }
            return newDataTrace;
        }
        /// <summary>
        /// Returns null, not an empty array, when there is no DataTraces element or it has no
        /// children. Every child is read as a DataTrace and needs Name, ByteCount and Offset
        /// attributes, since the GetNamedItem results are dereferenced directly.
        /// </summary>
        public DataTraceInfo[] GetDataTraces()
        {
            DataTraceInfo[] dataTraces = null;
            // DataTrace-Knoten lesen
            if ((DataTraceNodes != null) && (DataTraceNodes.ChildNodes.Count > 0))
            {
                dataTraces = new DataTraceInfo[DataTraceNodes.ChildNodes.Count];
                int iCount = 0;
                foreach (XmlNode tmpNode in DataTraceNodes)
                {
                    DataTraceInfo tmpDataTrace = new DataTraceInfo(tmpNode.Attributes.GetNamedItem("Name").Value);
                    tmpDataTrace.ByteCount = tmpNode.Attributes.GetNamedItem("ByteCount").Value;
                    tmpDataTrace.Offset = tmpNode.Attributes.GetNamedItem("Offset").Value;
                    dataTraces[iCount] = tmpDataTrace;
                    iCount++;
                }
            }
            return dataTraces;
        }

        public event EventHandler DriverChanged;
        public void DriverHasChanged()
        {
            if (DriverChanged != null)
            {
                DriverChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Builds a detached DataTrace element with Name, Offset and ByteCount attributes from
        /// dataTraceInfo; the caller must append it.
        /// </summary>
        private XmlNode GetNewDataTraceNode(DataTraceInfo dataTraceInfo)
        {

            XmlNode newDataTraceNode = _configurationDocument.CreateElement("DataTrace");
            XmlNode newAttribute = null;

            // create Name-Parameter
            newAttribute = _configurationDocument.CreateNode(XmlNodeType.Attribute, "Name", "");
            if (newAttribute != null)
            {
                newAttribute = newDataTraceNode.Attributes.SetNamedItem(newAttribute);
                newAttribute.Value = dataTraceInfo.Name;
            }
            // create Offset-Parameter
            newAttribute = _configurationDocument.CreateNode(XmlNodeType.Attribute, "Offset", "");
            if (newAttribute != null)
            {
                newAttribute = newDataTraceNode.Attributes.SetNamedItem(newAttribute);
                newAttribute.Value = dataTraceInfo.Offset;
            }
            // create ByteCount-Parameter
            newAttribute = _configurationDocument.CreateNode(XmlNodeType.Attribute, "ByteCount", "");
            if (newAttribute != null)
            {
                newAttribute = newDataTraceNode.Attributes.SetNamedItem(newAttribute);
                newAttribute.Value = dataTraceInfo.ByteCount;
            }
            return newDataTraceNode;
        }

        /// <summary>
        /// Linear search of the DataTraces children for the first DataTrace element whose Name
        /// attribute equals Name; a null Name is matched against an empty string.
        /// </summary>
        private XmlNode GetDataTraceNode(String Name)
        {
            String searchName = Name ?? String.Empty;
            foreach (XmlNode tmpNode in DataTraceNodes.ChildNodes)
            {
                if (tmpNode.Name == "DataTrace" && tmpNode.Attributes != null)
                {
                    XmlNode tmpName = tmpNode.Attributes.GetNamedItem("Name");
                    if (tmpName != null && tmpName.Value == searchName)
                    {
                        return tmpNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tries ItemAddress1, ItemAddress2 and so on until no DataTrace has that Name. Example:
        /// with ItemAddress1 and ItemAddress3 present, the second try finds no match, so
        /// ItemAddress2 is returned.
        /// </summary>
        private String GetNewDataTraceName()
        {
            String NewName = null;
            int iAddValue = 0;
            XmlNode tmpDataTrace = null;
            do
            {
                iAddValue++;
                NewName = "ItemAddress" + iAddValue.ToString();
                tmpDataTrace = DataTraceNodes.SelectSingleNode("DataTrace[@Name='" + NewName + "']");
            } while (tmpDataTrace != null);
            return NewName;
        }

        /// <summary>
        /// Queried again on every access rather than cached, so it reflects sections added after
        /// construction.
        /// </summary>
        XmlNode DataTraceNodes
        {
            get
            {
                return _configurationNode.SelectSingleNode("DataTraces");
            }
        }

        /// <summary>
        /// Plain value holder; ByteCount and Offset are kept as strings and default to "0".
        /// </summary>
        public class DataTraceInfo
        {
            public String Name;
            public String ByteCount = "0";
            public String Offset = "0";

            public DataTraceInfo(String name)
            {
                Name = name;
            }
        }



    }
}
