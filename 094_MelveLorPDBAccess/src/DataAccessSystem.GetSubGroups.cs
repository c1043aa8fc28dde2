/*
 * Builds the editor table for the sub-items of a tree node. For each handled node type it runs one
 * SELECT through the shared parent script engine, reads the result back from a named parameter and
 * sets unique and default rules on its columns. It then adds derived columns, attaches plug-in
 * flags and source projects, and sets the edit functions, symbol and localized captions. Channels
 * also get a computed Type, ProgID parts and an extra first row; groups get access-mode columns;
 * unit classes share one table filtered by switch type. Any other node type yields null.
 */
namespace MelveLor.PDB.Access
{
	using System;
	using System.Data;
	using System.Diagnostics;
	using Microsoft.Win32;
	using MelveLor.PDB.Helper;

	
	#region DataAccessSystem

		#region Compiled
		internal partial class DataAccessSystem
		{
			#region protected method 'GetSubGroups(Node)'

			protected override EditorTable GetSubGroups(Node node) 
			{
				// The shared engine is reset before any parameter is set or command is run in this
				// call. Every branch below then reads its result from a named parameter of that
				// engine.
				_parentScriptEngine.Reset();

			 EditorTable editorTable = null;
               switch ( node.NodeType ) 
			{
            
				 case NodeTypes.Channels: 
					 // Only this branch gives its parameter a value before the command runs:
					 // @Devices gets a ChannelEditorTableAccess object. The command text names the
					 // same parameter, and the value read back is cast to EditorTable.
					 _parentScriptEngine.SetParameterValue( "@Devices", new ChannelEditorTableAccess() );
					 // Each branch uses the same "DATAREADER | query | @parameter" form, and later
					 // reads the table from the parameter named there.
					 _parentScriptEngine.Command( new string[]{"DATAREADER | SELECT * FROM TpdbDevices | @Devices "} );
				EditorTable ed = (EditorTable) _parentScriptEngine.GetParameterValue( "@Devices" );
            
				ed.Columns["Name"].Unique					= true;
				ed.Columns["Enabled"].DefaultValue			= true;
				// Only IsVirtual, IsDefaultChannel and BrowserStructurePrefix are checked with
				// Contains. The other columns are indexed directly, and a missing name returns
				// null, so setting DefaultValue on it throws.
				if (ed.Columns.Contains("IsVirtual"))
					ed.Columns["IsVirtual"].DefaultValue		= false;
				if (ed.Columns.Contains("IsDefaultChannel"))
					ed.Columns["IsDefaultChannel"].DefaultValue	= true;
				ed.Columns["HierarchBrowseSeparator"].DefaultValue = ".";
				if( ed.Columns.Contains( "BrowserStructurePrefix" ))
					ed.Columns["BrowserStructurePrefix"].DefaultValue = "";
				// These seven columns are not in the query result and are filled per row below.
				// Columns.Add throws DuplicateNameException if a column of that name already
				// exists.
				ed.Columns.Add("Type", typeof(int)).DefaultValue = 0;
				ed.Columns.Add("ComputerName", typeof(string)).DefaultValue = "";
				ed.Columns.Add("OpcServerName", typeof(string)).DefaultValue = "";
				ed.Columns.Add("Browser", typeof(string));
				ed.Columns.Add("BrowserConfig", typeof(string));
				ed.Columns.Add("BrowserProperties", typeof(string));
				ed.Columns.Add("VariableImportConfig", typeof(string));
				ed.Columns["Encryption"].DefaultValue = 255;
				ed.Columns["Security"].DefaultValue = 3;
				ed.Columns["SecurityAndEncryptionOptions"].DefaultValue = 0;
				ed.Columns["ServerCertificate"].DefaultValue = "";
				foreach (DataRow dr in ed.Rows) 
				{
					// Each row is first passed to SetRowChannelInfosFromSettingsFile. Then its
					// Type, ComputerName and OpcServerName are derived from Blobmode and ProgID.
					SetRowChannelInfosFromSettingsFile(dr);
					// Only the low three bits of Blobmode choose the type. For example 0x0B & 0x07
					// = 3 gives Driver; 4 is the only value strictly between 3 and 5, so it gives
					// OPCUAChannel; 5, 6 and 7 give VWOPCUA; 0, 1 and 2 give VWOPC. The int cast
					// throws if Blobmode is DBNull.
					int blobMode = ((int) dr["Blobmode"]) & 0x07;
					if (blobMode == 0x03)
						dr["Type"] = (int) ChannelTypes.Driver;
					else if ((blobMode == 0x05) || (blobMode == 0x06) || (blobMode == 0x07))
						dr["Type"] = (int) ChannelTypes.VWOPCUA;
					else if ((blobMode > 0x03) && (blobMode < 0x05))
						dr["Type"] = (int) ChannelTypes.OPCUAChannel;
					else
						dr["Type"] = (int) ChannelTypes.VWOPC;
					// A DBNull or other non-string ProgID becomes an empty string before it is
					// split.
					string progId = dr["ProgID"] is string ? (string) dr["ProgID"] : "";
					string computerName = null;
					string opcServerName = null;
					// Both parts start as null and are stored unchanged, in whatever form the
					// helper leaves them in the ref arguments.
					ProgIDHelper.SeperateProgID( progId, ref computerName, ref opcServerName );
					dr["ComputerName"] = computerName;
					dr["OpcServerName"] = opcServerName;
				}
				// Intern mit einfgen
				DataRow row = ed.NewRow();
				// The Intern row is added after the loop, so it gets no Blobmode-based Type. It is
				// given Type InternVars directly and is inserted at index 0 so it comes first.
				// Because Name is unique, a stored channel named "Intern" makes InsertAt throw
				// ConstraintException.
				row["ID"] = 0;
				row["Name"] = "Intern";
				row["Type"] = (int) ChannelTypes.InternVars;
				row["ShortDescriptor"] = "";
				row["Enabled"] = true;
				ed.Rows.InsertAt(row, 0);
				editorTable = ed;
				editorTable.Configuration = GetGroupsConfiguration( NodeTypes.Channels );
				// neue place holder mit plug in daten fllen
				// neue place holder mit plugin daten fllen
				_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable( node, editorTable, false );
				// Every branch adds plug-in flags first and then the plug-in source projects,
				// after its Configuration is set.
				_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable( _parentScriptEngine.GetPlugInDataTableSourceProjects(), editorTable );
				editorTable.Functions = EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Info;
				editorTable.Symbol = "ItemChannel";
				editorTable.Caption = _resTexts.GetText("Channels.Caption");
				editorTable.CaptionItems = _resTexts.GetText("Channel.Caption");
				// New rows made through this service take their entry text from the resource key,
				// and the service is bound to the Name column.
				editorTable.CreateAddRowService(_resTexts.GetText("Channel.New"), "Name");
				break;
            
            
				 case NodeTypes.Groups: 
					
					string strSelectCommand = "SELECT * FROM TpdbGroups";
				string[] commands = { "DATAREADER | " + strSelectCommand + " | @Groups " };
				_parentScriptEngine.Command( commands );
				editorTable = ( EditorTable ) _parentScriptEngine.GetParameterValue( "@Groups" );
				editorTable.Columns[ "Name" ].Unique			= true;
				editorTable.Columns[ "Comment" ].DefaultValue	= "";
				editorTable.Columns[ "ActiveMode" ].DefaultValue = 0;
				editorTable.Columns[ "Enabled" ].DefaultValue	= true;
				editorTable.Columns[ "PercentDeadband" ].DefaultValue = 0;
				editorTable.Columns[ "AsyncRead" ].DefaultValue	= true;
				editorTable.Columns[ "UpdateRate" ].DefaultValue = 250;
				editorTable.Columns[ "TimeBias" ].DefaultValue = 0;
				editorTable.Columns[ "AsyncWrite" ].DefaultValue = false;
				// Groups are configured under NodeTypes.OPCGroups, not NodeTypes.Groups.
				editorTable.Configuration						= GetGroupsConfiguration( NodeTypes.OPCGroups );
				// neue place holder mit plug in daten fllen
				// neue place holder mit plugin daten fllen
				_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable( node, editorTable, false );
				_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable( _parentScriptEngine.GetPlugInDataTableSourceProjects(), editorTable );
				editorTable.Functions							= EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Info;
				editorTable.PropertyObjectTypeName				= "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GroupNode";
				editorTable.Symbol								= "ItemGroup";
				editorTable.Caption								= _resTexts.GetText("Groups.Caption");
				editorTable.CaptionItems						= _resTexts.GetText("Group.Caption");
				editorTable.CreateAddRowService					(_resTexts.GetText("Group.New"), "Name");
				// ReadMode and WriteMode are added after the query and configuration. New rows
				// default to Async reads and Sync writes, the same as the AsyncRead and AsyncWrite
				// defaults above.
				editorTable.Columns.Add( "ReadMode", typeof( AccessMode ) ).DefaultValue = AccessMode.Async;
				editorTable.Columns.Add( "WriteMode", typeof( AccessMode ) ).DefaultValue = AccessMode.Sync;
				
				// jetzt die Neuen columnds mit daten fllen
				foreach ( DataRow dr in editorTable.Rows )
				{
					// Existing rows get their modes from the boolean flags: true maps to Async and
					// false to Sync. The bool casts throw on DBNull. After this, nothing here
					// keeps the mode and flag columns in step.
					dr["ReadMode"] = ( bool ) dr[ "AsyncRead" ] ? AccessMode.Async : AccessMode.Sync;
					dr["WriteMode"] = ( bool ) dr[ "AsyncWrite" ] ? AccessMode.Async : AccessMode.Sync;
				}
				break;


        
				case NodeTypes.NumericalValueConversionsUnitClassVD:
				case NodeTypes.NumericalValueConversionsUnitClassLD:
					// decide if UnitClassVD or UnitClassLD
					int swi = (node.NodeType == NodeTypes.NumericalValueConversionsUnitClassVD)? 0 : 1;
					string strUC1 = "SELECT * FROM TpdbUnitClasses";
				string[] commands1 = { "DATAREADER | " + strUC1 + " | @UnitClasses " };
				_parentScriptEngine.Command( commands1 );
				editorTable = ( EditorTable ) _parentScriptEngine.GetParameterValue( "@UnitClasses" );
				// For LD the filter is "SwitchType = 1", so the view shows only LD unit classes
				// while the table holds every row. Name uniqueness is enforced over the whole
				// table, so a VD and an LD class cannot share a name.
				editorTable.DefaultView.RowFilter = "SwitchType = " + swi.ToString();
				editorTable.Columns[ "Name" ].Unique				= true;
				// New rows get the SwitchType of the current filter, so they stay visible in this
				// view.
				editorTable.Columns["SwitchType"].DefaultValue	= swi;

				if (node.NodeType == NodeTypes.NumericalValueConversionsUnitClassVD)
				{
					editorTable.Configuration						= GetGroupsConfiguration( NodeTypes.NumericalValueConversionUnitVD );
				}
				else if (node.NodeType == NodeTypes.NumericalValueConversionsUnitClassLD)
				{
					editorTable.Configuration						= GetGroupsConfiguration( NodeTypes.NumericalValueConversionUnitLD );
					
					// The LD default for Switch is the LCID of the first row of the global
					// system's GlobalConfiguration selection page, stored as text. If that table
					// is empty, Rows[0] throws.
					editorTable.Columns["Switch"].DefaultValue	= ((DataTable)(_parentScriptEngine.Systems[SystemTypes.GlobaliseSystem ].GetDataPage("GlobalConfiguration", EditorTableTypes.Selection).Parameter)).Rows[0]["LCID"].ToString();
				}
				// neue place holder mit plug in daten fllen
				// neue place holder mit plugin daten fllen
				_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable( node, editorTable, false );
				_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable( _parentScriptEngine.GetPlugInDataTableSourceProjects(), editorTable );
				editorTable.Functions							= EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Info;
				// The node type chooses the property object type and both captions. VD and LD
				// share the symbol and the new-item text.
				editorTable.PropertyObjectTypeName				= node.NodeType == NodeTypes.NumericalValueConversionsUnitClassVD ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassVDNode" : "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassLDNode";
				editorTable.Symbol								= "ItemUnitClass";
				editorTable.Caption								= node.NodeType == NodeTypes.NumericalValueConversionsUnitClassVD ? _resTexts.GetText("UnitClassesVD.Caption") : _resTexts.GetText("UnitClassesLD.Caption");
				editorTable.CaptionItems						= node.NodeType == NodeTypes.NumericalValueConversionsUnitClassVD ? _resTexts.GetText("UnitClassVD.Caption") : _resTexts.GetText("UnitClassLD.Caption");
				editorTable.CreateAddRowService					( _resTexts.GetText( "UnitClass.New" ), "Name" );
				
				break;


				case NodeTypes.StructureView: 
					
					// Structures are read in ascending ID order.
					string strSelectCommand1 = "SELECT * FROM TpdbStructDefs ORDER BY TpdbStructDefs.ID";
				string[] commands2 = { "DATAREADER | " + strSelectCommand1 + " | @Structures " };
				_parentScriptEngine.Command( commands2 );
				editorTable = ( EditorTable ) _parentScriptEngine.GetParameterValue( "@Structures" );
				editorTable.Columns[ "Name" ].Unique			= true;
				editorTable.Columns[ "OrderByOffset" ].DefaultValue = false;
				editorTable.Columns[ "Comment" ].DefaultValue	= "";
				editorTable.Configuration						= GetGroupsConfiguration( NodeTypes.Structures );
				// neue place holder mit plug in daten fllen
				// neue place holder mit plugin daten fllen
				_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable( node, editorTable, false );
				_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable( _parentScriptEngine.GetPlugInDataTableSourceProjects(), editorTable );
				editorTable.Functions							= EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Info;
				editorTable.PropertyObjectTypeName				= "MelveLor.PDB.Development.PropertyPages.PropertyObjects.StructureNode";
				editorTable.Symbol								= "ItemStructure";
				editorTable.Caption								= _resTexts.GetText("Structures.Caption");
				editorTable.CaptionItems						= _resTexts.GetText("Structure.Caption");
				editorTable.CreateAddRowService					( _resTexts.GetText( "Structure.New" ), "Name" );
				break;
   
            
				 case NodeTypes.MappingGroups: 
					
					// Only these five columns are read, and Configuration is looked up by the
					// node's own type.
					string strSelectCommand2 = "SELECT ID, Name, PlugInOptions, VirtualAdaptor, PlugInSourceProjectID " + 
						@"FROM TpdbMappingGroups";
				string[] commands3 = { "DATAREADER | " + strSelectCommand2 + " | @MappingGroups " };
				_parentScriptEngine.Command( commands3 );
				editorTable = ( EditorTable ) _parentScriptEngine.GetParameterValue( "@MappingGroups" );
				editorTable.Columns[ "Name" ].Unique			= true;
				editorTable.Configuration						= GetGroupsConfiguration( node.NodeType );
				// neue place holder mit plugin daten fllen
				_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable( node, editorTable, false );
				_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable( _parentScriptEngine.GetPlugInDataTableSourceProjects(), editorTable );
				editorTable.Functions							= EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Info;
				editorTable.Symbol								= "ItemAdapter";
				editorTable.Caption								= _resTexts.GetText("ItemAdaptor.Caption");
				editorTable.CaptionItems						= _resTexts.GetText("ItemAdaptor.Caption");
				editorTable.CreateAddRowService					( _resTexts.GetText( "ItemAdaptor.New" ), "Name" );
				break;
   
            
				 case NodeTypes.Multiplexer: 
					
					// Only four columns are read. Caption and CaptionItems use the same resource
					// text.
					string strSelectCommand3 = "SELECT ID, Name, PlugInOptions, PlugInSourceProjectID " + 
						@" FROM TpdbMultiplex";
				string[] commands4 = { "DATAREADER | " + strSelectCommand3 + " | @MultiplexGroups " };
				_parentScriptEngine.Command( commands4 );
				editorTable = ( EditorTable ) _parentScriptEngine.GetParameterValue( "@MultiplexGroups" );
				editorTable.Columns[ "Name" ].Unique			= true;
				editorTable.Configuration						= GetGroupsConfiguration( node.NodeType );
				// neue place holder mit plugin daten fllen
				_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable( node, editorTable, false );
				_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable( _parentScriptEngine.GetPlugInDataTableSourceProjects(), editorTable );
				editorTable.Functions							= EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Info;
				editorTable.Symbol								= "ItemMultiplexer";
				editorTable.Caption								= _resTexts.GetText("Multiplexer.Caption");
				editorTable.CaptionItems						= _resTexts.GetText("Multiplexer.Caption");
				editorTable.CreateAddRowService					( _resTexts.GetText( "Multiplexer.New" ), "Name" );
				break;
    
				// Unhandled node types leave editorTable null, and null is returned without
				// further steps.
				default:
					break;
			}
		  
			if (editorTable != null)
			{
				// The table is tagged with the node it was built for.
				editorTable.ParentNode = node;
				// AcceptChanges marks every row unchanged, including the inserted Intern row and
				// the derived Type, ComputerName and mode values. Without it they would count as
				// pending inserts and edits.
				editorTable.AcceptChanges();
			}
			return editorTable;
		}
		#endregion

		}
		#endregion
	#endregion
}
