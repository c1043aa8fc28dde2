using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	/// <summary>
	/// Klasse speziell für den OPC UA Channel Treiber.
	/// Die Klasse verfügt ein wenig über einige Generische Funktionen. (z.B
	/// für das Anlegen von Configurationszeilen)
	/// </summary>
	internal class DriverHelper : IDisposable
	{
		#region Fields
		/// <summary>
		/// Configuration ist der Parameter Bereich
		/// von Konvertierungs-Treiben
		/// Unter diesem Teilbereich finden sich alle treiberspezieiischen Einstellungen
		/// </summary>
		const string gcsConfigurationSection = "Configuration";
		public const string CheckBoxActiv = "-1";
		public const string CheckBoxInActiv = "0";
	    
        XmlDocument   _configurationDocument;
	    XmlNode       _configurationNode;

		#endregion

		#region Construction
        // Singleton-Logik: allow only one object of those class
		static DriverHelper _instance;
		DriverHelper(XmlDocument configurationDocument)
		{
            _configurationDocument = configurationDocument;
            // The section is looked up as the root element or as a child of it; when missing it is
            // created under the root element, or as the root element of an empty document.
            _configurationNode     = _configurationDocument.SelectSingleNode(gcsConfigurationSection);
            if (_configurationNode == null && _configurationDocument.DocumentElement != null)
                _configurationNode = _configurationDocument.DocumentElement.SelectSingleNode(gcsConfigurationSection);
            if (_configurationNode == null)
            {
                // After this every accessor can rely on _configurationNode being non-null.
                XmlNode parent = _configurationDocument.DocumentElement != null ? (XmlNode)_configurationDocument.DocumentElement : _configurationDocument;
                _configurationNode = parent.AppendChild(_configurationDocument.CreateElement(gcsConfigurationSection));
            }
		}
		public void Dispose()
		{
            _configurationDocument = null;
			// Clears the shared instance too, so Instance returns null after any Dispose,
			// including the one done by CreateInstance.
			_instance = null;
		}

        /// <summary>
        /// Liefert immer die Instance des DriverHelpers zurück
        /// </summary>
		public static DriverHelper Instance
		{
			get { return _instance; }
		}

        /// <summary>
        /// Erstellt eine Instance des DriverHelpers
        /// </summary>
        /// <param name="configurationDocument"></param>
		public static void CreateInstance(XmlDocument configurationDocument)
		{
			// Only one helper exists at a time; a new document replaces the previous helper rather
			// than adding a second one.
			if (_instance != null)
				_instance.Dispose();
			_instance = new DriverHelper(configurationDocument);
		}
		#endregion




		#region Configuration Allgemein
        /// <summary>
        /// Stellt eine Xml Unterstruktur unter eines xml Node zur verfügung
        /// vergleichbar XPath
        /// parentSection       = Startknoten
        /// name                = Knotenname
        /// iRange als Wert != 0 = übergebener name ist keine eindeutige Knotenbezeichnung
        /// es handelt sich aber um eine Bezeichnung die auch bereits vergibt wurde!
        ///      - verwendet werden kann diese Logik bsp:
        ///         name="NodeEvents"/>
        ///         <NodeEvents name="BackReading_B"/>
        ///         <NodeEvents name="BackReading_B"/>
        ///        wird angelegt mit
        ///        AddSection(node,"NodeEvents",1);
        ///        AddSection(node,"NodeEvents",2);
        /// </summary>
        /// <param name="parentSection">Node von dem der Aufruf gestartet wird
        /// </param>
        /// <param name="name">
        /// Knotenbezeichnung</param>
        /// <param name="iRange">
        /// 0 = die Bezeichnung ist eindeutig,
        /// n = auch mehrfach existierende Werte</param>
        /// <returns></returns>
        public XmlNode AddSection(XmlNode parentSection, string name, int iRange)
        {
            // Default korigieren
            if (parentSection == null) parentSection = _configurationNode;
            // With iRange 0 the first child of that name is reused, so repeated calls never create
            // duplicates.
            XmlNode node = parentSection.SelectSingleNode(name);
            // A nonzero iRange is a 1-based position over all children, whatever their names; e.g.
            // iRange 2 with children A, B, C picks B. If fewer children exist, a new element is
            // appended instead.
            if (iRange != 0)
            {
                node = null;
                if (parentSection.ChildNodes.Count > 0)
                {
                    int iCount =1;
                    // Suche den n-ten Kindknoten
                    foreach (XmlNode childnode in parentSection.ChildNodes)
                    {
                        if (iCount == iRange)
                        {
                            node = childnode;
                            break;
                        }
                        iCount++;
                    }
                }
            }
            // A missing node is always created, so callers get a node back unless creation itself
            // fails.
            if (node == null && parentSection != null)
            {
                node = _configurationDocument.CreateNode(XmlNodeType.Element, name, "");
                if (node != null)
                {
                    node = parentSection.AppendChild(node);
                }
            }
            return node;
        }


        /// <summary>
        /// Stellt eine Xml Unterstruktur unter eines xml Node zur verfügung
        /// vergleichbar XPath
        /// /cport/Domains/Ebene2
        /// der Pfad trennung liegt in '/'
        /// </summary>
        /// <param name="section">
        /// Pfad der Knotenbezeichnungen</param>
        /// <returns></returns>
        public XmlNode AddSection(string section)
        {
            XmlNode targetnode = null;
            XmlNode parentnode = _configurationNode;
            // A null or empty path returns null and creates nothing.
            if (parentnode != null && section != null && section.Length > 0)
            {
                // Each segment is resolved under the previous one and missing levels are created;
                // e.g. "a/b" with only "a" present appends "b" under the existing "a".
                foreach(string s in section.Split("/".ToCharArray()))
                {
                    targetnode = parentnode.SelectSingleNode(s);
                    if (targetnode == null)
                    {
                        targetnode = _configurationDocument.CreateNode(XmlNodeType.Element, s, "");
                        parentnode = parentnode.AppendChild(targetnode);
                    }
                    else
                    {
                        parentnode = targetnode;
                    }
                }
                // The result is the deepest node of the path, whether found or created.
                targetnode = parentnode;
            }
            return targetnode;
        }

        /// <summary>
        /// Tragt einen Wert in einen Knoten ein
        /// </summary>
        /// <param name="section">
        /// Knoten an dem der unterknoten hängen soll</param>
        /// <param name="name">
        /// Attributname gemäss xml Norm</param>
        /// <param name="value">
        /// Wert</param>
        /// <returns></returns>
        public XmlNode AddParameter(XmlNode section, string name, string value, bool replace)
        {
            XmlNode node;
            // Schon vorhanden ?
            node = section.Attributes.GetNamedItem(name);
            // Neu Anlegen
            if (node == null)
            {
                node = _configurationDocument.CreateNode(XmlNodeType.Attribute, name, "");
                if (node != null)
                {
                    // The value is set on the node returned by SetNamedItem, which is the one
                    // actually attached to section.
                    node = section.Attributes.SetNamedItem(node);
                    node.Value = value;
                }
            }
            else if (replace)
                node.Value = value;
            // With replace false an existing value is left untouched and the existing attribute is
            // returned.
            return node;
        }

        /// <summary>
        /// Tragt einen Wert in einen Knoten ein
        /// </summary>
        /// <param name="section">
        /// Knoten an dem der unterknoten hängen soll</param>
        /// <param name="name">
        /// Attributname gemäss xml Norm</param>
        /// <param name="value">
        /// Wert</param>
        /// <returns></returns>
        public XmlNode AddParameter(string section, string name, string value, bool replace)
        {
            XmlNode node = null;
            XmlNode sectionnode = AddSection(section);
            if (sectionnode != null)
            {
                node = AddParameter(sectionnode, name, value, replace);
            }
            return node;
        }

        /// <summary>
        /// Holt einen Wert aus einer bestehenden Struktur 
        /// </summary>
        /// <param name="section">
        /// Knoten an dem der unterknoten hängen soll</param>
        /// <param name="name">
        /// Attributname gemäss xml Norm</param>
        /// <param name="defaultvalue">
        /// Wert zurück falls im xml-Dokument keinen Wert vorfindet</param>
        /// <param name="create">
        /// im xml-Dokument keinen Wert vorfindet</param>
        /// <returns></returns>
        public string ReadParameter(XmlNode section, string name, string defaultvalue, bool create)
        {
            string result = defaultvalue;
            XmlNode node;
            // A missing attribute yields defaultvalue; with create set, the default is also
            // written so the document then holds it.
            node = section.Attributes.GetNamedItem(name);
            if (node != null)
            {
                result = node.Value;
            }
            else if (create)
            {
                AddParameter(section, name, defaultvalue, false);
            }
            return result;
        }

        /// <summary>
        /// Holt einen Wert aus einer bestehenden Struktur 
        /// </summary>
        /// <param name="section">
        /// Struktur
        ///  /// z.B "BusType_Setup/SimulateData/Defaults"
        /// </param>
        /// <param name="name">
        /// Attributname gemäss xml Norm</param>
        /// <param name="defaultvalue">
        /// Wert zurück falls im xml-Dokument keinen Wert vorfindet</param>
        /// <param name="create">
        /// im xml-Dokument keinen Wert vorfindet</param>
        /// <returns></returns>
        public string ReadParameter(string section, string name, string defaultvalue, bool create)
        {
            string result = defaultvalue;
            XmlNode node = _configurationNode;
            if (node != null)
            {
                // section is used as an XPath relative to the Configuration element; this lookup
                // runs before the path is split for creation.
                XmlNode target = node.SelectSingleNode(section);
                // Struktur gefunden?
                if (target != null)
                {
                    result = ReadParameter(target, name,defaultvalue,create);
                }
                // Struktur bzw. Element nicht vorhanden
                // sollte es angelegt werden?
                else if (create)
                {
                    target = AddSection(section);
                    // The default is written only when the whole path was missing; the returned
                    // value is defaultvalue either way.
                    AddParameter(target, name, defaultvalue, false);
                }
            }
            return result;
        }
        #endregion


        #region Events Dispatch
        public event EventHandler SetDefaultValues;
        /// <summary>
        /// eMit diesem Event wird signalisiert, das der Treiber
        /// in die Lage versetzt werden soll, sich aufbauend auf den
        /// bereits in der Config enthaltenen Werten mit Defaultwerten zu
        /// ergänzen
        /// </summary>
        public void TryToSetDefaultValues()
        {
            // Nothing happens when no one is subscribed.
            if (SetDefaultValues != null)
                SetDefaultValues(this, EventArgs.Empty);
        }

        public event EventHandler DriverChanged;
        /// <summary>
        /// Event wird von allen Treiberfenstern abonniert
        /// </summary>
        public void DriverHasChanged()
        {
            if (DriverChanged != null)
            {
                // All driver settings are wiped only when at least one subscriber exists, so
                // subscribers rebuild the configuration from an empty section.
                if (_configurationNode != null)
                {
                    // Children are copied to a list first because removing them while enumerating
                    // ChildNodes would change the live collection.
                    if (_configurationNode.ChildNodes.Count > 0)
                    {
                        List<XmlNode> l = new List<XmlNode>();
                        foreach (XmlNode node in _configurationNode.ChildNodes)
                        { l.Add(node); }
                        foreach (XmlNode node in l)
                        {
                            _configurationNode.RemoveChild(node);
                        }

                    }
                }
                DriverChanged(this, EventArgs.Empty);
            }
        }
        #endregion



        #region CheckBox
        /// <summary>
        /// Wandel die CheckBox-Info in einen Wert um, der auf den Treiber-XML-Knoten
        /// der Treiber-XML und im Move/Copy-Zeilen passt
        /// </summary>
        /// <param name="checkbox"></param>
        /// <returns></returns>
        public string GetCheckBoxValue(CheckBox checkbox)
        {
            if (checkbox.CheckState == CheckState.Checked)
                return DriverHelper.CheckBoxActiv;
            else
                return DriverHelper.CheckBoxInActiv;
        }

        /// <summary>
        /// Only the exact string "0" means unchecked; any other value, including null or empty,
        /// reads as checked.
        /// </summary>
        public bool GetCheckBoxValue(string value)
        {
            if (value == DriverHelper.CheckBoxInActiv)
                return false;
            else 
                return true;
        }
        #endregion


    }
}
