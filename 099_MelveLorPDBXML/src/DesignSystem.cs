using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.XML
{
	/// <summary>
	/// Represents the system that contains the design parts.
	/// It is not visible to the user. Internal and external system and other stuff can be rooted at this node.
	/// </summary>
	internal class DesignSystem : SystemBase
	{
		#region member variables

		/// <summary>
		/// This system has only one root node, that always is named 'MainDesign'.
		/// </summary>
		private const string ROOTNODE_KEY = "MainDesign";
		/// <summary>
		/// The provider for the database connection.
		/// </summary>
		private DBConnectXML _dbConnect;

		#endregion member variables

		/// <summary>
		/// Constructs a new instance of the <see cref="DesignSystem"/> class.
		/// </summary>
		/// <param name="dbConnect">Reference to the <see cref="DBConnectXML" /> instance.</param>
		public DesignSystem( DBConnectXML dbConnect )
		{
			_dbConnect = dbConnect;
			// The root key is always ROOTNODE_KEY, which every design node uses as its parent key.
			_systemRoot = new RootNode( this.SystemType, "DesignSystem", ROOTNODE_KEY );
		}



		/// <summary>
		/// Gets the system type represented with this instance.
		/// </summary>
		public override SystemTypes SystemType
		{
			get
			{
				return SystemTypes.Design;
			}
		}
		/// <summary>
		/// Gets if this system should be visible or not.
		/// </summary>
		public override bool IsVisible
		{
			get
			{
				// The system is never shown, so AddNode and RemoveNode do nothing here.
				return false;
			}
		}

		public override void InitializeGroups()
		{
			// Guards against adding the sub nodes twice when this is called repeatedly.
			if( _initialized )
				return;

			//The <see cref="RootNode">root node</see> cannot have an parameter table so we need only to add system and if needed subgroup root nodes
			Node TcfgLanguages = new Node( SystemTypes.Design, NodeTypes.Effective, "TcfgLanguages", "TcfgLanguages", ROOTNODE_KEY );
			Node TcfgSystem = new Node( SystemTypes.Design, NodeTypes.Effective, "TcfgSystem", "TcfgSystem", ROOTNODE_KEY );
			Node TidxTexts = new Node( SystemTypes.Design, NodeTypes.Effective, "TidxTexts", "TidxTexts", ROOTNODE_KEY );
			Node TidxGroups_Texts = new Node( SystemTypes.Design, NodeTypes.Effective, "TidxGroups_Texts", "TidxGroups_Texts", ROOTNODE_KEY );
			Node TidxFonts = new Node( SystemTypes.Design, NodeTypes.Effective, "TidxFonts", "TidxFonts", ROOTNODE_KEY );
			Node TidxFontClasses = new Node( SystemTypes.Design, NodeTypes.Effective, "TidxFontClasses", "TidxFontClasses", ROOTNODE_KEY );
			Node TpdbDevices = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbDevices", "TpdbDevices", ROOTNODE_KEY );
			Node TpdbItems = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbItems", "TpdbItems", ROOTNODE_KEY );
			Node TpdbMappingGroups = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbMappingGroups", "TpdbMappingGroups", ROOTNODE_KEY );
			Node TpdbMappingItems = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbMappingItems", "TpdbMappingItems", ROOTNODE_KEY );
			Node TpdbMappingOuts = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbMappingOuts", "TpdbMappingOuts", ROOTNODE_KEY );
			Node TpdbMappingStates = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbMappingStates", "TpdbMappingStates", ROOTNODE_KEY );
			Node TpdbMultiplex = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbMultiplex", "TpdbMultiplex", ROOTNODE_KEY );
			Node TpdbMultiplexItems = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbMultiplexItems", "TpdbMultiplexItems", ROOTNODE_KEY );
			Node TpdbMultiplexOuts = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbMultiplexOuts", "TpdbMultiplexOuts", ROOTNODE_KEY );
			Node TpdbMultiplexStates = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbMultiplexStates", "TpdbMultiplexStates", ROOTNODE_KEY );
			Node TpdbStructMembers = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbStructMembers", "TpdbStructMembers", ROOTNODE_KEY );
			Node TpdbUnitClasses = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbUnitClasses", "TpdbUnitClasses", ROOTNODE_KEY );
			Node TpdbUnits = new Node( SystemTypes.Design, NodeTypes.Effective, "TpdbUnits", "TpdbUnits", ROOTNODE_KEY );

			// Nodes are added in this order, and each node key must match a case label in
			// GetElements to return data.
			this._systemRoot.AddSubNode( TcfgLanguages );
			this._systemRoot.AddSubNode( TcfgSystem );
			this._systemRoot.AddSubNode( TidxTexts );
			this._systemRoot.AddSubNode( TidxGroups_Texts );
			this._systemRoot.AddSubNode( TidxFonts );
			this._systemRoot.AddSubNode( TidxFontClasses );
			this._systemRoot.AddSubNode( TpdbDevices );
			this._systemRoot.AddSubNode( TpdbItems );
			this._systemRoot.AddSubNode( TpdbMappingGroups );
			this._systemRoot.AddSubNode( TpdbMappingItems );
			this._systemRoot.AddSubNode( TpdbMappingOuts );
			this._systemRoot.AddSubNode( TpdbMappingStates );
			this._systemRoot.AddSubNode( TpdbMultiplex );
			this._systemRoot.AddSubNode( TpdbMultiplexItems );
			this._systemRoot.AddSubNode( TpdbMultiplexOuts );
			this._systemRoot.AddSubNode( TpdbMultiplexStates );
			this._systemRoot.AddSubNode( TpdbStructMembers );
			this._systemRoot.AddSubNode( TpdbUnitClasses );
			this._systemRoot.AddSubNode( TpdbUnits );

			_initialized = true;
		}


		/// <summary>
		/// Called when <see cref="SystemBase.GetElements(Node)"/> is called to get an edit table.
		/// </summary>
		/// <param name="node">The node from which the elements are requested.</param>
		/// <returns>An edit table that contains the requested elements.</returns>
		protected override EditorTable GetElements( Node node )
		{
			EditorTable temptable   = new EditorTable();
			if( node != null )
			{
				switch( node.Key )
				{
					#region case "TcfgLanguages"
					//Aus Tabelle TcfgLanguages
					case "TcfgLanguages":
						//LCID INTEGER PRIMARY KEY
						temptable.Columns.Add( "LCID", typeof( int ) );
						XmlNode curNodeSystemLanguageInitSystemLanguageInitLanguages = _dbConnect.ProjectDB.SelectSingleNode( "//MelveLorProjectFile//LanguageSwitching//Configuration//Languages", _dbConnect.NamespaceManager );
						for( int index = 0; index < curNodeSystemLanguageInitSystemLanguageInitLanguages.ChildNodes.Count; index++ )
						{
							DataRow tdfLanguages = temptable.NewRow();
							// Every child of Languages must have an LCID attribute. If the
							// Languages node is absent, SelectSingleNode returns null and the loop
							// throws.
							tdfLanguages[ "LCID" ] = curNodeSystemLanguageInitSystemLanguageInitLanguages.ChildNodes[ index ].Attributes[ "LCID" ].Value;
							temptable.Rows.Add( tdfLanguages );
						}
						break;
					#endregion TcfgLanguages
					
					#region case "TcfgSystem"
					case "TcfgSystem":
						//Section TEXT,
						temptable.Columns.Add( "Section", typeof( string ) );
						//Entry TEXT,
						temptable.Columns.Add( "Entry", typeof( string ) );
						//Value TEXT,
						temptable.Columns.Add( "Value", typeof( string ) );
						//DataType INTEGER,
						temptable.Columns.Add( "DataType", typeof( int ) );
						//PRIMARY KEY (Section, Entry)

						string xpath = "/child::MelveLorProjectFile/child::Configuration/child::ClientConfig"; //'ClientConfig table
						XmlNode child = this._dbConnect.ProjectDB.SelectSingleNode( xpath, this._dbConnect.NamespaceManager );

						DataRow newRow = null;
						// A missing ClientConfig or Global section yields no rows for it rather
						// than an error.
						if( child != null )
						{
							foreach( XmlAttribute attribute in child.Attributes )
							{
								newRow = temptable.NewRow();
								newRow[ "Section" ] = "ClientConfig";
								newRow[ "Entry" ] = attribute.Name;
								newRow[ "Value" ] = attribute.Value;
								// The data type code comes from the fixed entry list in
								// GetTcfgSystemDataType. Unknown entries get 3.
								newRow[ "DataType" ] = this.GetTcfgSystemDataType( "ClientConfig", attribute.Name );
								temptable.Rows.Add( newRow );
							}
						}

						xpath = "/child::MelveLorProjectFile/child::Configuration/child::Global"; //'Global table
						child = this._dbConnect.ProjectDB.SelectSingleNode( xpath, this._dbConnect.NamespaceManager );

						if( child != null )
						{
							foreach( XmlAttribute attribute in child.Attributes )
							{
								newRow = temptable.NewRow();
								newRow[ "Section" ] = "Global";
								newRow[ "Entry" ] = attribute.Name;
								newRow[ "Value" ] = attribute.Value;
								newRow[ "DataType" ] = this.GetTcfgSystemDataType( "Global", attribute.Name );
								temptable.Rows.Add( newRow );
							}
						}
						break;
					#endregion TcfgSystem

					#region TidxGroups_Texts
					case "TidxGroups_Texts":
						DataColumn curCol = null;
						curCol = temptable.Columns.Add( "FullName", typeof( string ) ); //Primary key
						curCol.Unique = true;
						curCol = temptable.Columns.Add( "ParamNames", typeof( string ) );
						curCol.DefaultValue = "";

						string[] lcids = _dbConnect.LCIDs;

						for( int lcidIndex = 0; lcidIndex < lcids.Length; lcidIndex++ )
						{
							string curLangID = lcids[ lcidIndex ];

							// There is one text column per language, named "L" plus the LCID, for
							// example "L1031". Its default is "" so languages with no text show
							// empty instead of DBNull.
							curCol = temptable.Columns.Add( "L" + curLangID, typeof( string ) );
							curCol.DefaultValue = "";
						}

						XmlNodeList texts = this._dbConnect.ProjectDB.SelectNodes( "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/descendant::Text" );
						Dictionary<string, TextEntry> textsDict = new Dictionary<string, TextEntry>();

						foreach( XmlNode curText in texts )
						{
							//Find the full name (including ancestors) of text
							string fullnameText = this.CreateFullName( curText );
							string paramNames = curText.Attributes["Params"].Value;
							// Add throws ArgumentException on a duplicate full name. Text elements
							// must also carry a Params attribute, or the indexer returns null and
							// .Value throws.
							textsDict.Add( fullnameText, new TextEntry( fullnameText, paramNames ) );
						}

						foreach( KeyValuePair<string, System.Xml.XmlDocument> curLang in this._dbConnect.XmlDBManger.LanguageDataBases )
						{
							string langID = "L" + curLang.Key;

							//Find the full name (including ancestors) of text
							foreach( XmlNode curText in curLang.Value.SelectNodes( "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/descendant::Text" ) )
							{
								string fullnameText = this.CreateFullName( curText );
								string textText = curText.Attributes[ "Text" ].Value;
								// Texts present only in a language file, with no counterpart in
								// the project file, are skipped, so no unknown rows appear.
								if( textsDict.ContainsKey( fullnameText ) )
									textsDict[ fullnameText ].Texts[ langID ] = textText;
							}
						}

						foreach( TextEntry curText in textsDict.Values )
						{
							DataRow dataRow = temptable.NewRow();

							dataRow[ "FullName" ] = curText.FullName;
							dataRow[ "ParamNames" ] = curText.ParamNames;

							// Only the languages that actually supplied a text are written. The
							// rest keep the "" default.
							foreach( KeyValuePair<string, string> kV in curText.Texts )
								dataRow[ kV.Key ] = kV.Value;

							temptable.Rows.Add( dataRow );
						}
						break;
					#endregion TidxGroups_Texts

					#region TidxFonts
					case "TidxFonts":
						Hashtable typeTable = new Hashtable();
						typeTable.Add( "Bold", typeof( bool ) );
						typeTable.Add( "Strikeout", typeof( bool ) );
						typeTable.Add( "Underline", typeof( bool ) );
						typeTable.Add( "Italic", typeof( bool ) );

						temptable = this._dbConnect.GetFilledEditorTableFromXPath( "Font", "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::Fonts/child::Font", typeTable );

						//Primary Key setzen
						temptable.PrimaryKey = new DataColumn[]{ temptable.Columns[ "Name" ] };
						//Den Base-Namen der Tabelle fuer die Anzeige in der Txs anpassen
						temptable.TranslationBaseName = "Font.Column";
						//Spaltenüberschriften an Schemadefinition anpassen
		                XMLHelper.RenameColumns( temptable, DatabaseTypes.PDBComplexType, DatabaseTypes.Schema );
						break;
					#endregion TidxFonts

					#region TidxFontClasses
					case "TidxFontClasses":
						temptable = this._dbConnect.CreateEditorTableFromGlobalComplexType( "FontClass" );
						temptable.Columns[ "Name" ].Unique = true;
						// This default applies only to rows created without Def. Rows read from
						// XML always set it from the attribute, and int.Parse throws on a
						// non-numeric value.
						temptable.Columns[ "Def" ].DefaultValue = 1031;
						
						lcids = this._dbConnect.LCIDs;
						for( int lcidIndex = 0; lcidIndex < lcids.Length; lcidIndex++ )
						{
							string curLangID = lcids[ lcidIndex ];
							temptable.Columns.Add( "L" + curLangID ).DefaultValue = "";
						}
						xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses/child::FontClass";
						foreach( XmlNode curGlobalComplexTypeInstance in this._dbConnect.ProjectDB.SelectNodes( xpath, this._dbConnect.NamespaceManager ) )
						{
							DataRow row = temptable.NewRow();
							row[ "Name" ] = curGlobalComplexTypeInstance.Attributes[ "Name" ].Value;
							row[ "Def" ] = int.Parse( curGlobalComplexTypeInstance.Attributes[ "Def" ].Value );

							lcids = this._dbConnect.LCIDs;
							for( int lcidIndex = 0; lcidIndex < lcids.Length; lcidIndex++ )
							{
								string curLangID = lcids[ lcidIndex ];
								// Each FontClass must carry an "L<lcid>" attribute for every
								// project language, otherwise the indexer returns null and .Value
								// throws.
								row[ "L" + curLangID ] = curGlobalComplexTypeInstance.Attributes[ "L" + curLangID ].Value;

							}

							temptable.Rows.Add( row );
						}
						break;
					#endregion TidxFontClasses

					#region TpdbDevices
					case "TpdbDevices":
						//Name TEXT,
						DataColumn curCol2 = temptable.Columns.Add( "Name", typeof( string ) );
						//ID INTEGER,
						temptable.Columns.Add( "ID", typeof( int ) );
						//PRIMARY KEY (Name)
						temptable.PrimaryKey = new DataColumn[]{ curCol2 };

						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel";

						XmlNodeList itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );

						foreach( XmlNode curItemSystemExternChannelsChannel in itemsList )
						{
							DataRow row = temptable.NewRow();
							row[ "Name" ] = curItemSystemExternChannelsChannel.Attributes[ "Name" ].Value;
							// The device ID is the hash code of the channel name. TpdbItems
							// derives DeviceID from the same name in the same way, so the two
							// tables join on these equal hashes.
							row[ "ID" ] = curItemSystemExternChannelsChannel.Attributes[ "Name" ].Value.GetHashCode();
							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbDevices

					#region TpdbItems
					case "TpdbItems":
						// TEXT, Name,
						curCol2 = temptable.Columns.Add( "Name", typeof( string ) );
						// TEXT, DeviceID, StructID_DisplayDependent,
						DataColumn curCol3 = temptable.Columns.Add( "DeviceID", typeof( int ) );
						temptable.Columns.Add( "StructID", typeof( int ) );
						// TEXT, ItemAccess,
						temptable.Columns.Add( "ItemAccess", typeof( string ) );
						// INTEGER, DataType,
						temptable.Columns.Add( "DataType", typeof( int ) );
						//DOUBLE, MaxVal, MinVal,
						temptable.Columns.Add( "MaxVal", typeof( double ) );
						temptable.Columns.Add( "MinVal", typeof( double ) );
						// TEXT, UnitClassIDDisplayDependent, UnitClassIDItemDependent,
						temptable.Columns.Add( "UnitClassIDDisplayDependent", typeof( int ) );
						temptable.Columns.Add( "UnitClassIDItemDependent", typeof( int ) );
						//TEXT, Text,
						temptable.Columns.Add( "Text", typeof( string ) );
						//PRIMARY KEY (Name, DeviceID)
						temptable.PrimaryKey = new DataColumn[]{ curCol2, curCol3 };

						//First we traverse the text system to get the item texts
						
						xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']/child::Groups/child::Group[not(@Name='Structures')]/descendant::Text";
						XmlNodeList itemTexts = this._dbConnect.ProjectDB.SelectNodes( xpath, this._dbConnect.NamespaceManager );
						Dictionary<string, string> itemTextsDict = new Dictionary<string, string>();
						foreach( XmlNode text in itemTexts )
						{
							string parentname = "";
							// Texts under the "Intern" group are keyed by bare name and all others
							// by "Group.Text". This mirrors the key built for items further down.
							if( text.ParentNode.ParentNode.Attributes[ "Name" ].Value != "Intern" )
								parentname = text.ParentNode.ParentNode.Attributes[ "Name" ].Value + ".";

							string fullname = parentname + text.Attributes[ "Name" ].Value;

							// Add throws on a duplicate full name. Every text starts out empty, so
							// items whose text is absent from the default language file still
							// resolve.
							itemTextsDict.Add( fullname, "" );
						}

						// Only the default language file supplies item texts. Texts found there
						// but not in the project file are added as new keys and are never read.
						foreach( XmlNode text in this._dbConnect.XmlDBManger.LanguageDataBases[ _dbConnect.DefaultLanguageLCID ].SelectNodes( xpath, this._dbConnect.NamespaceManager ) )
						{
							string parentname = "";
							if( text.ParentNode.ParentNode.Attributes[ "Name" ].Value != "Intern" )
								parentname = text.ParentNode.ParentNode.Attributes[ "Name" ].Value + ".";

							string fullname = parentname + text.Attributes[ "Name" ].Value;
							itemTextsDict[ fullname ] = text.Attributes[ "Text" ].Value;
						}


						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::*[self::Intern or self::Extern]/descendant::Item";

						itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );

						//Now we have all item texts, so i can add them directly
						foreach( XmlNode curItemSystemExternChannelsChannel in itemsList )
						{
							DataRow row = temptable.NewRow();
							row[ "Name" ] = curItemSystemExternChannelsChannel.Attributes[ "Name" ].Value;

							//0 Means intern
							if( curItemSystemExternChannelsChannel.ParentNode.ParentNode.Name == "Intern" )
								row[ "DeviceID" ] = 0;
							else
								row[ "DeviceID" ] = curItemSystemExternChannelsChannel.ParentNode.ParentNode.Attributes[ "Name" ].Value.GetHashCode();

							int dataType = CDataAccess.GetDataType( curItemSystemExternChannelsChannel.Attributes[ "Type" ].Value );
							// Only when GetDataType yields 12 is the Struct attribute read, and
							// its name hash becomes StructID; every other type stores 0, so the
							// Struct attribute may be absent on those items.
							row[ "StructID" ] = dataType == 12 ? curItemSystemExternChannelsChannel.Attributes[ "Struct" ].Value.GetHashCode() : 0;
							row[ "ItemAccess" ] = curItemSystemExternChannelsChannel.Attributes[ "ID" ].Value;
							row[ "DataType" ] = dataType;
							row[ "MaxVal" ] = curItemSystemExternChannelsChannel.Attributes[ "Max" ].Value;
							row[ "MinVal" ] = curItemSystemExternChannelsChannel.Attributes[ "Min" ].Value;
							row[ "UnitClassIDDisplayDependent" ] = curItemSystemExternChannelsChannel.Attributes[ "UnitDisp" ].Value.GetHashCode();
							row[ "UnitClassIDItemDependent" ] = curItemSystemExternChannelsChannel.Attributes[ "UnitProc" ].Value.GetHashCode();

							string fullname = "";
							// The key built here must match the text dictionary key:
							// "Channel.Item" for external items and the bare item name for
							// internal ones. A missing key throws KeyNotFoundException.
							if( curItemSystemExternChannelsChannel.ParentNode.ParentNode.Name != "Intern" )
								fullname = curItemSystemExternChannelsChannel.ParentNode.ParentNode.Attributes[ "Name" ].Value + ".";
							fullname += curItemSystemExternChannelsChannel.Attributes[ "Name" ].Value;

							// This needs a text entry for every item in the project file's text
							// system, otherwise the indexer throws.
							row[ "Text" ] = itemTextsDict[ fullname ];

							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbItems

					#region TpdbMappingOuts
					case "TpdbMappingOuts":
						// Unlike the other keys, this one returns null rather than an empty table,
						// so callers must handle null.
						return null;
					#endregion TpdbMappingOuts

					#region TpdbMultiplex
					case "TpdbMultiplex":
						DataColumn curCol4 = temptable.Columns.Add( "ID", typeof( int ) );
						temptable.PrimaryKey = new DataColumn[]{ curCol4 };

						curCol4 = temptable.Columns.Add( "DefaultValue", typeof( string ) );

						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer";

						itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );
						foreach( XmlNode curMultiplexer in itemsList )
						{
							DataRow row = temptable.NewRow();
							// The multiplexer ID is its name hash. TpdbMultiplexOuts derives
							// ParentID from the same name, so that column refers back to this one.
							row[ "ID" ] = curMultiplexer.Attributes[ "Name" ].Value.GetHashCode();
							row[ "DefaultValue" ] = curMultiplexer.Attributes[ "DefState" ].Value;
							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbMultiplex

					#region TpdbMultiplexItems
					case "TpdbMultiplexItems":
						DataColumn curCol5 = temptable.Columns.Add( "StateID", typeof( int ) );
						DataColumn curCol6 = temptable.Columns.Add( "OutID", typeof( int ) );
						temptable.PrimaryKey = new DataColumn[]{ curCol5, curCol6 };

						curCol4 = temptable.Columns.Add( "Item", typeof( string ) );

						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer/child::Items/child::Item/child::States/child::State";

						itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );
						foreach( XmlNode curMultiplexer in itemsList )
						{
							DataRow row = temptable.NewRow();
							// StateID is the hash of the state value, and OutID is the hash of the
							// owning Item's name, found two levels up (Item/States/State). These
							// match the ID columns of TpdbMultiplexStates and TpdbMultiplexOuts.
							row[ "StateID" ] = curMultiplexer.Attributes[ "Value" ].Value.GetHashCode();
							row[ "OutID" ] = curMultiplexer.ParentNode.ParentNode.Attributes[ "Name" ].Value.GetHashCode();
							row[ "Item" ] = curMultiplexer.Attributes[ "Item" ].Value;
							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbMultiplexItems

					#region TpdbMultiplexOuts
					case "TpdbMultiplexOuts":
						curCol4 = temptable.Columns.Add( "Item", typeof( string ) );
						// Item is the primary key, so two multiplexers with an equally named
						// output make Rows.Add throw ConstraintException.
						temptable.PrimaryKey = new DataColumn[]{ curCol4 };

						curCol4 = temptable.Columns.Add( "ID", typeof( int ) );
						curCol4 = temptable.Columns.Add( "ParentID", typeof( int ) );

						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer/child::Items/child::Item";

						itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );
						foreach( XmlNode curMultiplexerItem in itemsList )
						{
							DataRow row = temptable.NewRow();
							row[ "ID" ] = curMultiplexerItem.Attributes[ "Name" ].Value.GetHashCode();
							// Two levels up (Multiplexer/Items/Item) is the Multiplexer, so
							// ParentID equals that multiplexer's ID in TpdbMultiplex.
							row[ "ParentID" ] = curMultiplexerItem.ParentNode.ParentNode.Attributes[ "Name" ].Value.GetHashCode();
							row[ "Item" ] = curMultiplexerItem.Attributes[ "Name" ].Value;
							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbMultiplexOuts

					#region TpdbMultiplexStates
					case "TpdbMultiplexStates":
						DataColumn curCol7 = temptable.Columns.Add( "Value", typeof( string ) );
						DataColumn curCol8 = temptable.Columns.Add( "ParentID", typeof( int ) );
						// The key is (Value, ParentID), so equal state values are allowed in
						// different multiplexers but not within one.
						temptable.PrimaryKey = new DataColumn[]{ curCol7, curCol8 };

						curCol4 = temptable.Columns.Add( "ID", typeof( int ) );

						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer/child::States/child::State";

						itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );
						foreach( XmlNode curMultiplexerItem in itemsList )
						{
							DataRow row = temptable.NewRow();
							row[ "ID" ] = curMultiplexerItem.Attributes[ "Value" ].Value.GetHashCode();
							row[ "ParentID" ] = curMultiplexerItem.ParentNode.ParentNode.Attributes[ "Name" ].Value.GetHashCode();
							row[ "Value" ] = curMultiplexerItem.Attributes[ "Value" ].Value;
							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbMultiplexStates

					#region TpdbStructMembers
					case "TpdbStructMembers":
						//ParentID INTEGER, This must be linked to structids!
						DataColumn curCol9 = temptable.Columns.Add( "ParentID", typeof( int ) );
						//Name TEXT,		The items name
						DataColumn curCol1 = temptable.Columns.Add( "Name", typeof( string ) );
						//StructID INTEGER, The ID the struct member belongs to
						temptable.Columns.Add( "StructID", typeof( int ) );
						//DataType INTEGER, The type of the struct member
						temptable.Columns.Add( "DataType", typeof( int ) );
						//FieldSize INTEGER,
						temptable.Columns.Add( "FieldSize", typeof( int ) );
						//LowerLimit DOUBLE,
						temptable.Columns.Add( "MinVal", typeof( double ) );
						//UpperLimit DOUBLE,
						temptable.Columns.Add( "MaxVal", typeof( double ) );
						//UnitClassIDDisplayDependent TEXT,
						temptable.Columns.Add( "UnitClassIDDisplayDependent", typeof( int ) );
						//UnitClassIDItemDependent TEXT,
						temptable.Columns.Add( "UnitClassIDItemDependent", typeof( int ) );
						//OptionBits INTEGER,
						temptable.Columns.Add( "Options", typeof( int ) );
						//Text TEXT,
						temptable.Columns.Add( "Text", typeof( string ) );
						//PRIMARY KEY ( Name, ParentID )
						temptable.PrimaryKey = new DataColumn[]{ curCol9, curCol1 };
						
						//First we traverse the text system to get the structure member texts
						xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ItemSystem']/child::Groups/child::Group[@Name='Structures']/descendant::Text";
						itemTexts = this._dbConnect.ProjectDB.SelectNodes( xpath, this._dbConnect.NamespaceManager );
						itemTextsDict = new Dictionary<string, string>();
						foreach( XmlNode text in itemTexts )
						{
							// Structure texts are always keyed "Structure.Member", with no
							// "Intern" exception, unlike item texts.
							string parentname = text.ParentNode.ParentNode.Attributes[ "Name" ].Value + ".";
							string fullname = parentname + text.Attributes[ "Name" ].Value;

							itemTextsDict.Add( fullname, "" );
						}

						foreach( XmlNode text in this._dbConnect.XmlDBManger.LanguageDataBases[ _dbConnect.DefaultLanguageLCID ].SelectNodes( xpath, this._dbConnect.NamespaceManager ) )
						{
							string parentname = text.ParentNode.ParentNode.Attributes[ "Name" ].Value + ".";
							string fullname = parentname + text.Attributes[ "Name" ].Value;

							itemTextsDict[ fullname ] = text.Attributes[ "Text" ].Value;
						}


						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure/child::Members/child::Member";

						itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );
						foreach( XmlNode curElement in itemsList )
						{
							DataRow row = temptable.NewRow();
							// A member sits at Structure/Members/Member, so two levels up is the
							// Structure. Its name hash is the same value TpdbItems stores as
							// StructID for type-12 items.
							row[ "ParentID" ] = curElement.ParentNode.ParentNode.Attributes[ "Name" ].Value.GetHashCode();
							row[ "Name" ] = curElement.Attributes[ "Name" ].Value;
							
							int dataType = CDataAccess.GetDataType( curElement.Attributes[ "Type" ].Value );
							row[ "StructID" ] = dataType == 12 ? curElement.Attributes[ "Struct" ].Value.GetHashCode() : 0;
							row[ "DataType" ] = dataType;
							row[ "FieldSize" ] = curElement.Attributes[ "Cnt" ].Value;
							row[ "MinVal" ] = curElement.Attributes[ "Min" ].Value;
							row[ "MaxVal" ] = curElement.Attributes[ "Max" ].Value;
							row[ "UnitClassIDDisplayDependent" ] = curElement.Attributes[ "UnitDisp" ].Value.GetHashCode();
							row[ "UnitClassIDItemDependent" ] = curElement.Attributes[ "UnitProc" ].Value.GetHashCode();
							row[ "Options" ] = curElement.Attributes[ "Options" ].Value;
							
							string fullname = curElement.ParentNode.ParentNode.Attributes[ "Name" ].Value + ".";
							fullname += curElement.Attributes[ "Name" ].Value;

							// This throws if a member has no entry in the structure text group.
							row[ "Text" ] = itemTextsDict[ fullname ];

							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbStructMembers

					#region TpdbUnitClasses
					case "TpdbUnitClasses":
						//ID TEXT PRIMARY KEY
						DataColumn curCol10 = temptable.Columns.Add( "ID", typeof( int ) );
						//SwitchType INTEGER,
						temptable.Columns.Add( "SwitchType", typeof( int ) );
						//Name TEXT,
						temptable.Columns.Add( "Name", typeof( string ) );
						//Switch TEXT
						temptable.Columns.Add( "Switch", typeof( string ) );
						temptable.PrimaryKey = new DataColumn[]{ curCol10 };

						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/descendant::UnitClass";

						itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );
						foreach( XmlNode curElement in itemsList )
						{
							DataRow row = temptable.NewRow();
							row[ "ID" ] = curElement.Attributes[ "Name" ].Value.GetHashCode();
							// Classes whose direct parent is named "Process" get SwitchType 0, and
							// all others get 1.
							int switchType = curElement.ParentNode.Name != "Process" ? 1 : 0;
							row[ "SwitchType" ] = switchType;
							row[ "Name" ] = curElement.Attributes[ "Name" ].Value;
							row[ "Switch" ] = curElement.Attributes[ "Switch" ].Value;

							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbUnitClasses

					#region TpdbUnits
					case "TpdbUnits":
						//ParentID TEXT,
						DataColumn curCol11 = temptable.Columns.Add( "ParentID", typeof( int ) );
						//SwitchID INTEGER,
						DataColumn curCol12 = temptable.Columns.Add( "SwitchID", typeof( int ) );
						//DecPointDisp INTEGER,
						temptable.Columns.Add( "DecPointDisp", typeof( int ) );
						//PhysicalUnitText TEXT
						temptable.Columns.Add( "PhysicalUnitText", typeof( string ) );
						temptable.PrimaryKey = new DataColumn[]{ curCol11, curCol12 };

						xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::UnitClasses/descendant::Unit";

						itemsList = _dbConnect.ProjectDB.SelectNodes( xpath, _dbConnect.NamespaceManager );
						foreach( XmlNode curElement in itemsList )
						{
							DataRow row = temptable.NewRow();
							// A unit sits two levels below its UnitClass, so ParentID equals that
							// class's ID in TpdbUnitClasses.
							row[ "ParentID" ] = curElement.ParentNode.ParentNode.Attributes[ "Name" ].Value.GetHashCode();
							// These string values are converted to the int column type by the
							// DataRow. Non-numeric text throws.
							row[ "SwitchID" ] = curElement.Attributes[ "SwitchID" ].Value;
							row[ "DecPointDisp" ] = curElement.Attributes[ "DecPoint" ].Value;
							row[ "PhysicalUnitText" ] = curElement.Attributes[ "UnitText" ].Value;
							temptable.Rows.Add( row );
						}
						break;
					#endregion TpdbUnits

					// Unknown keys and the remaining design nodes return an empty table with no
					// columns.
					default:
						break;														
				}
			}
			// This marks all rows as unchanged, so the table reports no pending edits to its
			// consumer.
			temptable.AcceptChanges();

			return temptable;
		}

		/// <summary>
		/// This function creates a full name of an text (the tree path including all ancestors) for easier user input/output.
		/// </summary>
		/// <param name="node">The XmlNode to create a full name for.</param>
		/// <returns></returns>
		private string CreateFullName( XmlNode node )
		{
			string fullname = node.Attributes[ "Name" ].Value;
			XmlNode parent = node.ParentNode;
			// The walk stops at TextSystem or at the document top. "Texts" and "Groups" are only
			// containers and add no name part. For example, Group A / Groups / Group B / Texts /
			// Text T gives "A.B.T". Every other ancestor must have a Name attribute.
			while( parent != null && parent.Name != "TextSystem" )
			{
				if( parent.Name != "Texts" && parent.Name != "Groups" )
				{
					fullname = parent.Attributes[ "Name" ].Value + "." + fullname;
					parent = parent.ParentNode;
				}
				else
					parent = parent.ParentNode;
			}

			return fullname;
		}

		//<!-- ClientConfig section -->
		//<!ENTITY BlinkCycle         "500"> 
		//<!ENTITY ClientType         "1">
		//<!ENTITY RPCTimeOut         "15">
		//<!ENTITY DebugLevel         "0">
		//<!ENTITY EventView        "1">
		//<!ENTITY ErrorView        "1">
		//<!ENTITY EventLog         "1">
		//<!ENTITY ErrorLog         "1">
		//<!ENTITY ToggleAlarmLineCycle "1"> 
		//<!ENTITY MaxReconnect       "2">
		//<!ENTITY EventViewPosition    "1">
		//<!ENTITY ConnectionTimeout    "15">
		//<!ENTITY EventLogMaxSize    "100">
		//<!ENTITY EventViewTopmost   "1">
		//<!ENTITY ReconnectOnError   "1">
		//<!ENTITY OptimizedItemActivation  "0">
		//<!ENTITY ExtendedLimitEvents    "0">
		//<!ENTITY ExtendedUnitConversion   "1">
		//<!ENTITY EatsF1             "0">
		//<!ENTITY EatsF10            "0">

		//<!-- Global section -->
		//<!ENTITY LCID               "1031">
		private int GetTcfgSystemDataType( string section, string entry )
		{
			switch( section )
			{
				case "ClientConfig":
					switch( entry )
					{
						case "BlinkCycle":
						case "ClientType":
						case "RPCTimeOut":
						case "DebugLevel":
						case "EventView":
						case "ErrorView":
						case "EventLog":
						case "ErrorLog":
						case "ToggleAlarmLineCycle":
						case "MaxReconnect":
						case "EventViewPosition":
						case "ConnectionTimeout":
						case "EventLogMaxSize":
						case "EventViewTopmost":

							return 1;

						case "ReconnectOnError":
						case "OptimizedItemActivation":
						case "ExtendedLimitEvents":
						case "ExtendedUnitConversion":
						case "EatsF1":
						case "EatsF10":
							return 0;
					}
					break;

				case "Global":
					if( entry == "LCID" )
						return 1;
					break;
			}

			return 3;
		}

		/// <summary>
		/// Called when <see cref="SystemBase.SetElements(Node, EditorTable)"/> is called to set elements.
		/// </summary>
		/// <param name="node">The node to which the elements should to be set.</param>
		/// <param name="elements">Contains a table with elements to be set.</param>
		protected override void SetElements( Node node, EditorTable elements )
		{
		}
		/// <summary>
		/// Called when <see cref="SystemBase.GetParameter(Node)"/> is called to return an edit table with parameters.
		/// </summary>
		/// <param name="node">The node from which the parameters are requested.</param>
		/// <returns>An edit table that contains the requested parameters.</returns>
		protected override EditorTable GetParameter( Node node )
		{
			return null;
		}
		/// <summary>
		/// Called when <see cref="SystemBase.SetParameter(Node, EditorTable)"/> is called to set parameters.
		/// </summary>
		/// <param name="node">The node to which the parameters should to be set.</param>
		/// <param name="parameter">An edit table contains the parameters to be set.</param>
		protected override void SetParameter( Node node, EditorTable parameter )
		{}

		/// <summary>
		/// Called when <see cref="SystemBase.GetSubGroups(Node)"/> is called to get an edit table with the content of the provided node.
		/// That means subnodes and any leafes located at that node.
		/// </summary>
		/// <param name="node">The node from which the subnodes/element are to be requested.</param>
		/// <returns>An edit table that contains the requested subnodes/elements.</returns>
		protected override EditorTable GetSubGroups( Node node )
		{
			return null;
		}
		/// <summary>
		/// Called when <see cref="SystemBase.SetSubGroups(Node, EditorTable)"/> is called to add and delete subnodes/elements.
		/// </summary>
		/// <param name="node">The node to which the subnodes/elements are added/deleted.</param>
		/// <param name="groups">An edit table that contains the commands to execute.</param>
		protected override void SetSubGroups( Node node, EditorTable groups )
		{}


		/// <summary>
		/// Passiert etwas wenn ein neuer Node zum Baum hinzugefügt wird
		/// </summary>
		/// <param name="parentkey">Der key des übergeordneten Nodes</param>
		/// <returns>Null für nicht visible nodes aktuelllen node für visible nodes</returns>
		public override Node AddNode( string parentkey )
		{
			// The system is hidden, so no node is ever added and null is always returned.
			return null;
		}

		/// <summary>
		/// Called when a node should be removed from the tree view.
		/// </summary>
		/// <param name="key">The key of the node that should be removed.</param>
		/// <returns>Allways false since this node is not visible.</returns>
		public override bool RemoveNode( string key )
		{
			return false;
		}


		/// <summary>
		/// Internal private class to store informations about text entries more easily
		/// </summary>
		private class TextEntry
		{
			public string FullName;
			public string ParamNames;
			/// <summary>
			/// The keys are "L" plus the language key, which matches the text column names of
			/// TidxGroups_Texts.
			/// </summary>
			public Dictionary<string, string> Texts = new Dictionary<string, string>();

			public TextEntry( string strFullName, string strParamNames )
			{
				FullName = strFullName;
				ParamNames = strParamNames;
			}
		}
	}
}
