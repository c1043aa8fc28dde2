/*
 * Maintains the security branch of a project tree and moves its data between editor tables and
 * database tables through a script engine that runs pipe-separated command batches.
 * InitializeGroups builds the tree once from the stored configuration and user groups. AddNode,
 * RemoveNode, SetSubGroups, SetParameter and SetElements then change the database and keep the
 * tree in step, raising node events where the tree changes. The Get methods load EditorTables for
 * the grid or property editor, and each Set method writes back a table shaped by its Get
 * counterpart. The cached authorization mode and admin system decide which node types and child
 * nodes exist, and CryptString supplies the checksum values stored with groups, users, rights and
 * connections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MelveLor.Development.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access
{
	/// <summary>
	/// Holds one script engine for its whole life and caches two configuration values that several
	/// methods branch on. InitializeGroups, GetParameter and SetParameter refresh those caches
	/// whenever the configuration is read or successfully written, so any new code path that
	/// changes the configuration must update them as well.
	/// </summary>
	internal class SecuritySystem : SystemBase, ISystem
	{
		/// <summary>
		/// Key of the root node, passed as the parent key of every top-level child created here:
		/// the configuration, user groups, rights, machine mapping and locked passwords nodes.
		/// </summary>
		private const string ROOTNODE_KEY = "MainSecurity";

		/// <summary>
		/// Engine that executes every command batch. Its named "@..." parameters are the only
		/// channel between this class and the SQL, so a value must be set before Command runs and
		/// read back after it.
		/// </summary>
		private ScriptEngineADONET _parentScriptEngine;

		/// <summary>
		/// Cached authorization mode. ElementBloks makes group nodes UserGroupRightNode and adds
		/// the Rights node; any other value gives UserGroupLevelNode. SetParameter compares the
		/// saved row against this cache to detect a mode change, so it must match the stored value.
		/// </summary>
		private AuthorizationModes actAuthorizationMode;
		/// <summary>
		/// Cached admin system. When it equals MelrebexUserLite, the remote machine mapping node
		/// exists and user tables gain a RemoteUserGroupMapping column. It is refreshed at the same
		/// points as actAuthorizationMode.
		/// </summary>
		private AdminSystem actAdminSystem;

		public override SystemTypes SystemType
		{
			get
			{
				return SystemTypes.SecuritySystem;
			}
		}

		/// <summary>
		/// Loads the localized texts for the project's LCID and creates the root node. It then
		/// subscribes to the engine's ScriptFeedback event, which is how the FEEDBACK steps in the
		/// rights scripts and the machine rename and delete messages reach
		/// ScriptEngineFeedbackEvent. The subscription covers feedback raised by any batch on this
		/// engine.
		/// </summary>
		public SecuritySystem( ScriptEngineADONET parentScriptEngine )
		{
			_parentScriptEngine			= parentScriptEngine;
			_resTexts                   = new ResourceHelper( "Resources.Security" , _parentScriptEngine.ProjectInfo.LCID );
			_systemRoot					= new RootNode( this.SystemType , _resTexts.GetText( "MainNode" ) , ROOTNODE_KEY );
			_systemRoot.Symbol			= "UserSystem closed";
			_systemRoot.SymbolSelected	= "UserSystem open";

			_parentScriptEngine.ScriptFeedback	+= new ScriptFeedbackEventHandler( this.ScriptEngineFeedbackEvent );
		}


		/// <summary>
		/// Builds the tree once. Later calls return at once because _initialized is set only after
		/// all nodes are added. AddNode and RemoveNode call this lazily, so the tree and both
		/// cached modes exist before they run.
		/// </summary>
		public override void InitializeGroups()
		{
			if ( _initialized )
			{
				return;
			}

			_parentScriptEngine.Reset();
			LocalizedTextsSQL_Helper localizedTextsSQLHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
			// Reads group rows joined to their text rows. GetSQLGet supplies the language column
			// expression, so each row carries its localized text and ParamNames next to the
			// group's own columns.
			string actSQLString   = "SELECT TusrUserGroups.*, " + localizedTextsSQLHelper.GetSQLGet() + " , TidxTexts.ParamNames " + 
				" FROM TusrUserGroups " +
				" INNER JOIN TidxTexts ON TusrUserGroups.TextID = TidxTexts.ID";
            

            //Configuration
            //*************
			GetGroupsConfiguration( NodeTypes.UserConfigurationNode );
			// The configuration node is keyed SecuritySystemConfiguration. GetElements tests for
			// this key before adding the remote mapping column to a user table.
			Node securityConfigurationNode = new Node( SystemType , NodeTypes.UserConfigurationNode , _resTexts.GetText( "DefinitionNode.Configuration" ) , 
				"SecuritySystemConfiguration" , 
				ROOTNODE_KEY );
			securityConfigurationNode.Symbol	    = "UserConfiguration";
			securityConfigurationNode.Functions		= EditFunctions.Edit;
			// These defaults are handed to the READCONFIGURATIONVALUE commands below, in the slot
			// just before their output parameters @AuthorizationMode and @System.
			_parentScriptEngine.SetParameterValue("@UserConfigurationNode", securityConfigurationNode );
			_parentScriptEngine.SetParameterValue("@DefAuthorizationMode", ( int )AuthorizationModes.AdminModeBloks );
			_parentScriptEngine.SetParameterValue("@DefSystem", ( int )AdminSystem.AdminSystemNone );
			_systemRoot.AddSubNode( securityConfigurationNode );
            
			
			// Table without declared columns that READCONFIGURATIONPARAMETERS fills. It only
			// serves to carry the stored plug-in flags into the configuration node, and its row 0
			// is read only when the command reports success.
			EditorTable paramTable = new EditorTable();
			paramTable.Configuration	= new ConfigurationDictionary( _resTexts );
			//Add PlugInFlags column (if plug-ins are installed)
			_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(securityConfigurationNode, paramTable, false);
			_parentScriptEngine.SetParameterValue("@Parameters", paramTable);

			string[] actCommands = new string[] {"READCONFIGURATIONPARAMETERS | User_Server | @Parameters " };
			if(_parentScriptEngine.Command( actCommands ) == true)
			{
				//Update PlugInFlags column in node parameters (if plug-ins are installed)
				_parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(securityConfigurationNode, paramTable.Rows[0]);
			}
			// One batch loads every group into @Data, together with the two configuration values
			// that decide which nodes are built below.
			actCommands = new string[]{ 
										 "DATAREADER | " + actSQLString + " | @Data | @DataStructure" , 
										 "READCONFIGURATIONVALUE | User_Server | AuthorizationMode | @DefAuthorizationMode | @AuthorizationMode " ,
										 "READCONFIGURATIONVALUE | User_Server | System | @DefSystem | @System "
									   };
			_parentScriptEngine.Command( actCommands );
			securityConfigurationNode.ApplyChanges();

            
			//UserGroup-Node
			//**************
			Node userGroupsNode = new Node( SystemType , NodeTypes.UserGroupsNode , _resTexts.GetText( "DefinitionNode.UserGroups" ) , "UserGroups" , ROOTNODE_KEY );
			userGroupsNode.Symbol		    = "UserGroups closed";
			userGroupsNode.SymbolSelected	= "UserGroups open";
			// Only AddGroup is offered on this container. It is the one parent AddNode accepts,
			// and every group node names its key, UserGroups, as its parent.
			userGroupsNode.Functions		= EditFunctions.AddGroup;
			_systemRoot.AddSubNode( userGroupsNode );


			// Both values are cast straight from the stored integers. A stored number outside the
			// enum still casts, and it then matches neither of the branch tests that follow.
			actAuthorizationMode	= (AuthorizationModes)_parentScriptEngine.GetParameterValue("@AuthorizationMode");
			actAdminSystem			= (AdminSystem)_parentScriptEngine.GetParameterValue("@System");


			using(DataTable actDataTable = ( DataTable )_parentScriptEngine.GetParameterValue("@Data"))
			{
				foreach(DataRow actDataRow in actDataTable.Rows)
				{
					// The node type follows the cached mode, and the key is "UserGroup" plus the
					// row ID: a row with ID 5 gives key UserGroup5. SetSubGroups rebuilds keys in
					// this same form to find group nodes.
					Node actNode = CreateUserGroup( actAuthorizationMode == AuthorizationModes.ElementBloks ? NodeTypes.UserGroupRightNode : NodeTypes.UserGroupLevelNode ,
						( string )actDataRow[ "Name" ] , 
						"UserGroup" + actDataRow[ "ID" ].ToString() );
					// Every column of the group row, including ID, TextID, Name and Level, is
					// copied into the node's DBParameters. RemoveUserGroup and GetParameter later
					// read ID and TextID from there.
					foreach(DataColumn actDataColumn in actDataTable.Columns)
					{
						actNode.DBParameters.Add( actDataColumn.ColumnName , new DBParameter( actDataRow[ actDataColumn.ColumnName ] ) );
					}
					//Add plug-in flags to node parameter
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(actNode, actDataRow);
					_systemRoot.AddSubNode( actNode );
				}
			}
			

			//Access-Node
			//***********
			if ( actAuthorizationMode == AuthorizationModes.ElementBloks )
			{
				// The Rights node exists only in ElementBloks mode. SetParameter adds or removes
				// it under the same key, Rights, when the mode changes.
				Node accessNode = new Node( SystemType , NodeTypes.UserRightsNode , _resTexts.GetText( "DefinitionNode.Rights" ) , "Rights" , ROOTNODE_KEY );
				accessNode.Symbol			= "UserRights closed";
				accessNode.SymbolSelected	= "UserRights open";
				_systemRoot.AddSubNode( accessNode );
			}
			
            //Machine name-Node
            //****************
            if(actAdminSystem == AdminSystem.MelrebexUserLite)
            {
                // The machine mapping node exists only for MelrebexUserLite. SetParameter manages
                // it under the key RemoteMachineUserGroupConnections when the System setting
                // changes.
                Node userComputerNode = new Node(SystemType, NodeTypes.UserRemoteMachineUserGroupMappingNode, _resTexts.GetText("DefinitionNode.RemoteMachineUserGroupConnections"),
                    "RemoteMachineUserGroupConnections",
                    ROOTNODE_KEY);
                userComputerNode.Symbol = "UserComputer";
                _systemRoot.AddSubNode(userComputerNode);
            }

			//LockedPasswords-Node
			//********************
			Node lockedPasswordNode = new Node( SystemType , NodeTypes.UserForbiddenPasswordsNode , _resTexts.GetText( "DefinitionNode.LockedPasswords" ) , "LockedPasswords" , ROOTNODE_KEY );
			lockedPasswordNode.Symbol		    = "UserForbiddenPasswords";
			_systemRoot.AddSubNode( lockedPasswordNode );
			
			// Set only after every node is in place, so a call that throws partway leaves the flag
			// false.
			_initialized = true;
            
		}


		/// <summary>
		/// Creates a user group in the database together with its tree node. parentkey must name
		/// the UserGroups container; otherwise null is returned and the database is left untouched.
		/// The new name comes from TEMPLATENAME over the existing names and the UserGroup.New text.
		/// The batch links the group to a new text row before reading the full row back as node
		/// parameters.
		/// </summary>
		public override Node AddNode( string parentkey )
		{
			if ( ! _initialized )
			{
				InitializeGroups();
			}
			
			_parentScriptEngine.Reset();
			Node actGroupsNode = _systemRoot.FlatNodes[ parentkey ];

			// Rejects unknown keys and any node other than the group container, because groups can
			// only be created there.
			if ( actGroupsNode == null || actGroupsNode.NodeType != NodeTypes.UserGroupsNode )
			{
				_parentScriptEngine.Reset();
				return null;
			}

			
			//Get group names
			string actSQLString   = "SELECT Name FROM TusrUserGroups";
			
			// Order matters here. @NewID from the group insert and @NewTextID from the text insert
			// feed the UPDATE that links them, and READNODEPARAMETERS runs last so the node
			// receives TextID already set. The text row is filed under the TidxGroups row whose
			// Type is -40 and stores the name in the DevelopmentLCID language column.
			string[]actCommands = new string[] { "DATAREADER | " + actSQLString + " | @GroupNames ",
												 "TEMPLATENAME | @GroupNames | Name | " + _resTexts.GetText( "UserGroup.New" ) + " | @NewName ",
											    
											     //Read parent ID of text node
											     "SQLScalar | SELECT ID FROM TidxGroups WHERE (Type = -40) | @ParentTextGroupID ",
											    
											     //Insert new user group and Id
											     "SQL | INSERT INTO TusrUserGroups (Name) VALUES ( '@NewName') | @NewID ",

											     //Insert new text and id
											     "SQL | INSERT INTO TidxTexts (Name, ParentID, " + _parentScriptEngine.DevelopmentLCID + ") VALUES ( '@NewName' , @ParentTextGroupID , '@NewName' ) | @NewTextID ",
											    
											     //Update user group entry by new textID
											     "SQL | UPDATE TusrUserGroups SET TextID = @NewTextID WHERE ID = @NewID ",
											    
											     //Read application node content
											     "READNODEPARAMETERS | SELECT TusrUserGroups.*, " + _parentScriptEngine.DevelopmentLCID + " AS LanguageText, TidxTexts.ParamNames " + 
											     "FROM TusrUserGroups INNER JOIN TidxTexts ON TusrUserGroups.TextID = TidxTexts.ID " + 
											     "WHERE TusrUserGroups.ID = @NewID | @NewNodeParameters "};

			Node newNode = null;
			// A node is produced only when the whole batch succeeds. On failure the engine is
			// reset and null is returned.
			if(_parentScriptEngine.Command( actCommands ) == true)
			{
				newNode =  CreateUserGroup( actAuthorizationMode == AuthorizationModes.ElementBloks ? NodeTypes.UserGroupRightNode : NodeTypes.UserGroupLevelNode ,
											( string )_parentScriptEngine.GetParameterValue("@NewName"),
											"UserGroup" + _parentScriptEngine.GetParameterValue("@NewID").ToString() );
				// Replaces the parameter dictionary with the row read by READNODEPARAMETERS, which
				// supplies the ID, Name, Level and Checksum entries indexed next.
				newNode.DBParameters	= ( DBParameterDictionary )_parentScriptEngine.GetParameterValue("@NewNodeParameters");

				//Apply checksumm to user group
				string checksumStr = newNode.DBParameters["ID" ].Value.ToString() + newNode.DBParameters["Name" ].Value.ToString() + newNode.DBParameters["Level" ].Value.ToString();
				// The checksum input is ID, Name and Level joined as text, the same recipe
				// SetParameter uses, so both paths store matching values. For ID 5, Name "Admin"
				// and Level 0, the input is "5Admin0".
				newNode.DBParameters[ "Checksum" ].Value = CryptString( checksumStr );

				// A separate one-command batch writes the checksum back, using @ID and @Checksum
				// set just below before Command runs. The node is returned whatever this batch
				// reports.
				actCommands = new string[] {
												"SQL | UPDATE TusrUserGroups SET Checksum = @Checksum WHERE ID = @ID "
													};
				_parentScriptEngine.SetParameterValue("@ID", newNode.DBParameters[ "ID" ].Value );
				_parentScriptEngine.SetParameterValue("@Checksum", newNode.DBParameters[ "Checksum" ].Value );
				_parentScriptEngine.Command( actCommands );
                                   
				
				
				// The node is added to the tree only after its group row exists, keyed by the new
				// ID.
				_systemRoot.AddSubNode( newNode );
				return newNode;
			}
            _parentScriptEngine.Reset();
			return null;
		}


		/// <summary>
		/// Deletes a user group and its dependent rows through RemoveUserGroup. Other node types
		/// and unknown keys give false. withEvent is false here, so unlike the grid path in
		/// SetSubGroups, no OnBeforeNodeDeleted is raised.
		/// </summary>
		public override bool RemoveNode( string key )
		{
			if ( ! _initialized )
			{
				InitializeGroups();
			}
			
			_parentScriptEngine.Reset();

			Node actNode = _systemRoot.FlatNodes[ key ];
			if ( actNode != null )
			{
				switch( actNode.NodeType )
				{
					case NodeTypes.UserGroupRightNode :
					case NodeTypes.UserGroupLevelNode :
						return RemoveUserGroup( actNode , false );

					default :
						break;
				}
			}
			return false;

		}


		/// <summary>
		/// Answers FEEDBACK messages from the engine by reading and writing engine parameters. The
		/// sender is cast to ScriptEngineADONET, so any other sender type throws. Message kinds are
		/// tested in a fixed order, and unknown messages fall through without effect.
		/// </summary>
		private void	ScriptEngineFeedbackEvent( object  sender , string  Message )
		{
			ScriptEngineADONET actScriptEngine = ( ScriptEngineADONET )sender;

			// Compared case-insensitively. This message comes from the FEEDBACK step of the rights
			// insert and update scripts, after @ID and @RightName are set. The checksum of ID
			// followed by name goes into @RightChecksum for the next UPDATE: 12 and "Print" give
			// the input "12Print".
			if ( Message.ToLower() == "GenerateChecksumRight".ToLower() )
			{
				string r = actScriptEngine.GetParameterValue( "@ID" ).ToString() + actScriptEngine.GetParameterValue( "@RightName" ).ToString();
				actScriptEngine.SetParameterValue( "@RightChecksum" , CryptString( r ) ); 
			}
            else if (Message.StartsWith("MACHINE_RENAME_CHECKSUM"))
            {
                // This branch must stay before the MACHINE_RENAME test, because a
                // StartsWith("MACHINE_RENAME") check would also match this message.
                int userID=0, userGroupID =0;
                string machineName="";
                // Each value is read only when present, so a missing parameter keeps 0 or the
                // empty string. A cast that throws jumps to the catch and leaves that value and
                // any later ones at their defaults; a checksum is still produced.
                try
                {
                    if(actScriptEngine.GetParameterValue("@UserID") != null)
                    {
                        userID =(int) actScriptEngine.GetParameterValue("@UserID");
                    }
                    if (actScriptEngine.GetParameterValue("@UserGroupID") != null)
                    {
                        userGroupID =(int) actScriptEngine.GetParameterValue("@UserGroupID" );
                    }
                    if (actScriptEngine.GetParameterValue("@NewMachineName") != null)
                    {
                        machineName = (string)actScriptEngine.GetParameterValue("@NewMachineName" );
                    }
                }
                catch (Exception)
                {
                    
                }
                // The checksum input is user ID, machine name and group ID as text.
                // @NewMachineName already carries the "@" prefix added by the MACHINE_RENAME
                // branch, matching the ID + "@" + machine + group recipe in SetElements. For
                // example, 12, "@PC1" and 4 give "12@PC14".
                int checkSum = CryptString(userID.ToString()+ machineName+ userGroupID.ToString() );
                actScriptEngine.SetParameterValue("@NewChecksum", checkSum );
            }
            else if (Message.StartsWith("MACHINE_RENAME"))
            {
              
                // The text after the prefix is a comma-separated old,new pair. "MACHINE_RENAMEPC1,
                // PC2" sets @OldMachineName to "@PC1" and @NewMachineName to "@PC2", the "@" form
                // that SetElements writes into TusrGroupConnections. A message with fewer than two
                // non-empty parts throws IndexOutOfRangeException.
                string machineName= Message.Substring("MACHINE_RENAME".Length);
                string[] arrStr = machineName.Split( new char[]{','},StringSplitOptions.RemoveEmptyEntries);
                actScriptEngine.SetParameterValue("@OldMachineName", "@"+ arrStr[0].Trim() );
                actScriptEngine.SetParameterValue("@NewMachineName", "@"+ arrStr[1].Trim() );
            }
            else if (Message.StartsWith("MACHINE_DELETE"))
            {
                // Uses the same "@" convention: "MACHINE_DELETE PC1" sets @MachineName to "@PC1"
                // after trimming.
                string machineName = Message.Substring("MACHINE_DELETE".Length);
                actScriptEngine.SetParameterValue("@MachineName", "@" + machineName.Trim());
            }
            
		}


		/// <summary>
		/// Copies values from Expansion into the Expand rows that have the same key. Each Expansion
		/// row is looked up with Expand.Rows.Find on the value of Expansion's first primary key
		/// column, cast to int. Expand therefore needs a primary key of matching type, and
		/// Expansion needs a primary key at all. Expansion rows without a match are skipped.
		/// </summary>
		private void MergeTables(DataTable Expand , DataTable Expansion)
		{
			int intcolCounter = 0;
			DataRow actTargetRow = null;

			string pk = Expansion.PrimaryKey[0].ColumnName;

			foreach (DataRow expRow in Expansion.Rows)
			{
				int myval = (int)expRow[pk];
				actTargetRow = Expand.Rows.Find(myval);
				if (actTargetRow != null)
				{
					intcolCounter = 0;
					while (intcolCounter < Expansion.Columns.Count)
					{
						// Every Expansion column is copied by name. A column Expand lacks, or a
						// value it cannot take, throws, and the empty catch skips just that cell.
						// GetElements relies on this to drop pivot columns for machines not listed
						// in the configuration.
						string targetColumnName = Expansion.Columns[intcolCounter].ColumnName;

						try
						{
							actTargetRow[targetColumnName] = expRow[targetColumnName];
						}
						catch{}
					
						intcolCounter++;
					}
				}
			
			}
            // all null values from the DB get set to 0
            // this prevents additional checks for null values in the rest of the code.  
            foreach (DataRow row in Expand.Rows)
            {
                foreach (DataColumn actTargetColumn in Expand.Columns)
                {
                    // A user with no pivot row keeps DBNull in every machine column. That becomes
                    // 0, the value GetElements offers as <default> and SetElements skips when
                    // writing.
                    if (row[actTargetColumn.ColumnName] is System.DBNull)
                    {
                        row[actTargetColumn.ColumnName] = 0;
                    }
                }
            }
		
		}


		/// <summary>
		/// Folds the UTF-16 bytes of s into a 32-bit int, used both as a checksum and as a stored
		/// password value. Three accumulators, pass[0] to pass[2], take turns as n cycles 0, 1, 2;
		/// each adds the byte times a multiplier from vars, which cycles through its five entries
		/// on its own counter. pass[3] adds the byte's set-bit count times pass[0] at every step.
		/// The % 256 keeps all four below 256.
		/// </summary>
		private int CryptString( string s )
		{
			int[] vars = { 7 , 11 , 13 , 17 , 19 };
			int[] pass = new int [ 4 ];
			byte[] ss  = Encoding.Unicode.GetBytes( s );
			int n = 0;
			int t = 0;

			for ( int i = 0 ; i < ss.GetUpperBound( 0 ) ; i++ )
			{
				pass[n] = ( pass[n] + ss[i] * vars[t] ) % 256;
				pass[3] = ( pass[3] + csum( ss[i] ) * pass[0] ) % 256;
				n = ( n + 1 ) % 3;
				t = ( t + 1 ) % 5;
			}

			int x = 0;
			// Interleaves the four 8-bit accumulators into x: bit i of x is bit i/4 of pass[i%4].
			// For example, pass {1,0,0,0} gives 1, {0,1,0,0} gives 2, and {2,0,0,0} gives 16. When
			// the top bit of pass[3] is set, bit 31 is set and x is negative.
			for ( int i = 0 ; i < 32 ; i++ )
			{
				x += ( ( pass[i%4] & 1 ) << i );
				pass[i%4] >>= 1;
			}

			return x;
		}


		/// <summary>
		/// Counts the set bits of a byte by testing and shifting eight times; 11 (binary 00001011)
		/// gives 3.
		/// </summary>
		private int csum( byte bt )
		{
			int dblt = 0;
			for ( int i = 0 ; i < 8 ; i++ )
			{
				if ( ( bt & 1 ) != 0 )
				{
					dblt ++;
				}
				bt >>= 1;
			}
			return dblt;
		}


		/// <summary>
		/// Makes a group node under the UserGroups parent key with Edit and DeleteNode enabled.
		/// Callers choose the node type from actAuthorizationMode and build the key as "UserGroup"
		/// plus the group ID.
		/// </summary>
		private Node CreateUserGroup( NodeTypes type , string name , string key )
		{
			Node userGroupNode = new Node( SystemType , type , name , key , "UserGroups" );
			userGroupNode.Symbol = "UserGroup";
			userGroupNode.Functions = EditFunctions.Edit | EditFunctions.DeleteNode;
			return userGroupNode;
		}

        /// <summary>
        /// Returns a one-row table for the configuration node or a group node. It returns null for
        /// a null node, for other node types, or when the read fails. The table is accepted before
        /// return, so any later edit shows as Modified, which the configuration branch of
        /// SetParameter checks.
        /// </summary>
        protected override EditorTable GetParameter(Node node)
		{
			_parentScriptEngine.Reset();
			EditorTable parameterTable = null;
			if(node != null)
			{
				// Built for both branches; for other node types it is an empty dictionary and goes
				// unused.
				ConfigurationDictionary configuration = GetGroupsConfiguration( node.NodeType );
			    
				// node configuration
				if ( node.NodeType == NodeTypes.UserConfigurationNode )
				{
					// Columns and types are declared here so that the row the read fills has the
					// types the casts below expect: AuthorizationMode, System and PasswordOptions
					// are cast as ints or int-based enums.
					EditorTable secConfigurationTable				= new EditorTable();
					
                    secConfigurationTable.Columns.Add( "StoreFullUserName"			 , typeof( bool ) ).DefaultValue = false;

					secConfigurationTable.Columns.Add( "AuthorizationMode"			 , typeof( int ) ).DefaultValue = 3;                    

					secConfigurationTable.Columns.Add( "MinimumPasswordLength"		 , typeof( int ) ).DefaultValue = 4;                    
					secConfigurationTable.Columns.Add( "PasswordAgingEntries"		 , typeof( int ) ).DefaultValue = 0;                    
					secConfigurationTable.Columns.Add( "PasswordAgingDays"			 , typeof( int ) ).DefaultValue = 0;                    
					secConfigurationTable.Columns.Add( "System"						 , typeof( int ) ).DefaultValue = 0;                    

					secConfigurationTable.Columns.Add( "DCUseAllGroups"				 , typeof( int ) ).DefaultValue = 0;                    

					secConfigurationTable.Columns.Add( "RemoteUserServer"			 , typeof( string ) ).DefaultValue = "";                    
					secConfigurationTable.Columns.Add( "PasswordOptions"			 , typeof( int ) ).DefaultValue = 0;                    
					secConfigurationTable.Columns.Add( "DomainName"					 , typeof( string ) ).DefaultValue = "";                    
					secConfigurationTable.Columns.Add( "DomainCheckTime"			 , typeof( int ) ).DefaultValue = 600;                    
					
					secConfigurationTable.Columns.Add( "LDAPEncryption"				 , typeof( int ) ).DefaultValue = 2;                    

					secConfigurationTable.Columns.Add( "LDAPPort"					 , typeof( int ) ).DefaultValue = 636;                    
					secConfigurationTable.Columns.Add( "LDAPVersion"				 , typeof( int ) ).DefaultValue = 3;                    
					secConfigurationTable.Columns.Add( "DCUseNestedGroups"		     , typeof( bool ) ).DefaultValue = false;                    

					secConfigurationTable.Columns.Add( "LDAPAuthMethod"				 , typeof( int ) ).DefaultValue = 128;                    

					secConfigurationTable.Columns.Add( "LDAPUseExtendedConfig"		 , typeof( bool ) ).DefaultValue = false;                    
					secConfigurationTable.Columns.Add( "LDAPNamingContext"			 , typeof( string ) ).DefaultValue = "";                    
					secConfigurationTable.Columns.Add( "LDAPUserContext"			 , typeof( string ) ).DefaultValue = "";                    
					secConfigurationTable.Columns.Add( "LDAPGroupContext"			 , typeof( string ) ).DefaultValue = "";                    
					secConfigurationTable.Columns.Add( "LDAPUserMask"				 , typeof( string ) ).DefaultValue = "";                    
					secConfigurationTable.Columns.Add( "LDAPUserFilter"				 , typeof( string ) ).DefaultValue = "";                    
					secConfigurationTable.Columns.Add( "LDAPUseServiceAccount"		 , typeof( bool ) ).DefaultValue = false;                    
					secConfigurationTable.Columns.Add( "LDAPLogOnWithDN"		     , typeof( bool ) ).DefaultValue = false;                    
					secConfigurationTable.Columns.Add( "ServiceAccount"				 , typeof( string ) ).DefaultValue = "###Service###";                    
					secConfigurationTable.Columns.Add( "UserCacheSize"				 , typeof( int ) ).DefaultValue = 0;           

					secConfigurationTable.Columns.Add( "SaveUserCache"				 , typeof( bool ) ).DefaultValue = false;           
					
					secConfigurationTable.Configuration = configuration;
					//Get plug-in specific parameters for options (if plug-ins are installed)
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, secConfigurationTable, false);
					_parentScriptEngine.SetParameterValue("@Parameters", secConfigurationTable);
					
					string[] actCommands = new string[] { "READCONFIGURATIONPARAMETERS | User_Server | @Parameters " };
					// Only on success does the table become the result. Otherwise null is returned
					// and the cached modes stay as they were.
					if(_parentScriptEngine.Command( actCommands ) == true)
					{
						parameterTable = secConfigurationTable;
						//Prepare Editor
						//**************

						parameterTable.Configuration				= configuration;
						parameterTable.PropertyObjectTypeName		= "MelveLor.PDB.Development.PropertyPages.PropertyObjects.SecuritySystemConfigurationNode";

						parameterTable.Symbol						= "UserConfiguration";
						parameterTable.CaptionItems					= _resTexts.GetText("Configuration.Caption");

						// Refreshes both caches from the loaded row, so SetParameter can later
						// detect a change by comparing the edited row against them.
						actAuthorizationMode						= (AuthorizationModes)parameterTable.Rows[0]["AuthorizationMode"];
						actAdminSystem								= (AdminSystem)parameterTable.Rows[0]["System"];

                        // this is added for back compatibility
                        parameterTable.Columns.Add("PasswordMustContainLetters", typeof(Boolean));
                        parameterTable.Columns.Add("PasswordMustContainDigits", typeof(Boolean));
                        parameterTable.Columns.Add("PasswordMustContainSpecialCharacters", typeof(Boolean));
                        // The three booleans are bits of PasswordOptions read with GetBlobModeBit
                        // and shown as separate fields. SetParameter folds them back with
                        // SetBlobModeBit, so both sides must use the same SecurityPasswordOptions
                        // values.
                        DataRow row = parameterTable.Rows[0];
                        int val = (int)row["PasswordOptions"];
                        row["PasswordMustContainLetters"] = BlobModeHelper.GetBlobModeBit(val, (int)SecurityPasswordOptions.PasswordMustContainLetters);
                        row["PasswordMustContainDigits"] = BlobModeHelper.GetBlobModeBit(val, (int)SecurityPasswordOptions.PasswordMustContainDigits);
                        row["PasswordMustContainSpecialCharacters"] = BlobModeHelper.GetBlobModeBit(val, (int)SecurityPasswordOptions.PasswordMustContainSpecialCharacters);
                        // Accepting here returns the row to Unchanged after the derived columns
                        // were filled. SetParameter then folds the flags back into PasswordOptions
                        // only after a real edit.
                        parameterTable.AcceptChanges();

                    }
				} // node configuration

				// all group nodes
				else if ( node.NodeType == NodeTypes.UserGroupLevelNode || node.NodeType == NodeTypes.UserGroupRightNode )
				{
					// Loads the group row selected by @GroupID, together with all connections and
					// all rights; GetRights combines the last two into the Rights column.
					LocalizedTextsSQL_Helper localizedTextsSQLHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();

					string actSQLString   = "SELECT TusrUserGroups.*, " + localizedTextsSQLHelper.GetSQLGet() + " , TidxTexts.ParamNames " + 
						" FROM TusrUserGroups " +
						" INNER JOIN TidxTexts ON TusrUserGroups.TextID = TidxTexts.ID " + 
						" WHERE TusrUserGroups.ID = @GroupID";

					
					string[] actCommands = new string[] { "DATAREADER | " + actSQLString + " | @Data | @DataStructure" ,
							
															//Read connections from UserGroups to UserRights
															"DATAREADER | SELECT * FROM TusrConnections | @ConnectionData ",
															
															//Read all rights
															"DATAREADER | SELECT * FROM TusrRights ORDER BY Name | @RightData "};
					
					// Set after the batch is built but before Command runs, because the SQL refers
					// to @GroupID by name and takes its value from the node's DBParameters.
					_parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters[ "ID" ].Value );

					if(_parentScriptEngine.Command( actCommands ) == true)
					{
						// The reader's result is used as the editor table, then receives the group
						// configuration and the localized text entries under
						// UserGroup.Parameter.TextID.
						parameterTable						        = ( EditorTable )_parentScriptEngine.GetParameterValue("@Data");
						parameterTable.Configuration				= configuration;
						localizedTextsSQLHelper.SetConfigurationEntries( parameterTable , parameterTable.Configuration , _parentScriptEngine.GetTextMaxlengthInvalidInputs() , "UserGroup.Parameter.TextID" );
						
						
						//Read plug-in flags and update them in node parameter (if plug-ins are installed)
						_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, parameterTable, false);

                        //Add source project property of node (if plug-ins are installed)
                        _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), parameterTable);

						//Prepare Editor
						//**************
						parameterTable.PropertyObjectTypeName		= actAuthorizationMode == AuthorizationModes.AdminModeBloks ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupLevelNode" :
																												         "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupRightNode";

						// The property page type set just above follows actAuthorizationMode:
						// AdminModeBloks picks the level page, and any other mode picks the right
						// page.
						parameterTable.Symbol						= "UserGroup";
						parameterTable.Caption						= _resTexts.GetText( "UserGroups.Caption" );
						parameterTable.CaptionItems					= _resTexts.GetText( "UserGroup.Caption" );

						//Create connections column
						parameterTable.Columns.Add("Rights", typeof(GroupToElementsConnections));
						
						// Only row 0, the single group row, gets a Rights value. It lists every
						// right with a connected flag for this group.
						DataRow groupRow = parameterTable.Rows[0];
						using(DataTable connectionTable = (DataTable)_parentScriptEngine.GetParameterValue("@ConnectionData"))
						{
							using(DataTable rightTable		= (DataTable)_parentScriptEngine.GetParameterValue("@RightData"))
							{
								groupRow["Rights" ] = GetRights( connectionTable ,rightTable , ( int )groupRow[ "ID" ] );
							}
						}
						((DataTable)parameterTable).AcceptChanges();
					
					}

				} // all group nodes
			}
            // Both branches end here. The owning node is attached and changes are accepted, so the
            // caller receives a table with no pending changes.
            if(parameterTable!= null)
            {
                parameterTable.ParentNode = node;
                parameterTable.AcceptChanges();
            }
			return parameterTable;
		}


		/// <summary>
		/// For each right, in the order dtRights holds them, adds an entry that is connected when
		/// dtConnections has a row with that RightID and userGroupID. Right 7 and group 3 select
		/// "(RightID = 7) AND (UserGroupID = 3)", where the tab in the filter is plain whitespace
		/// to the expression parser; one or more matches mark the right connected. dtConnections is
		/// scanned once per right.
		/// </summary>
		private GroupToElementsConnections GetRights( DataTable dtConnections , DataTable dtRights , int userGroupID )
		{
			GroupToElementsConnections actGroupToElementsConnections	= new GroupToElementsConnections();

			foreach( DataRow dr in dtRights.Rows )
			{
				string actSelect  =  "(RightID\t= " + dr[ "ID"].ToString( ) + ") AND (UserGroupID = " + userGroupID.ToString() + ")";
				DataRow [] drConn = dtConnections.Select( actSelect );

				bool conn = false;
				if(drConn.Length!=0)
				{
					conn = true;
				}
				actGroupToElementsConnections.AddConnection( dr["Name"].ToString() ,
															( int )dr["ID"] , conn );
			}
			return actGroupToElementsConnections;
		}


		/// <summary>
		/// Edits from the property page are saved as existing rows, so rowIsAdded is false.
		/// SetSubGroups passes true for a group it has just created.
		/// </summary>
		protected override void SetParameter(Node node, EditorTable parameter)
		{
			SetParameter( node , parameter , false );
		}

		/// <summary>
		/// Writes row 0 of parameter back for the configuration node or a group node, then brings
		/// the tree in line. Null arguments and other node types do nothing. A change to the
		/// configuration's AuthorizationMode or System reshapes the tree and raises node events.
		/// </summary>
		private void SetParameter(Node node, EditorTable parameter , bool rowIsAdded)
		{
			_parentScriptEngine.Reset();
			if(node != null && parameter != null)
			{
				DataRow actParameterRow = parameter.Rows[0];
				string[]actCommands = null;

				// node configuration
				if ( node.NodeType == NodeTypes.UserConfigurationNode )
				{                   
                    // Only an edited row has its three password flags folded back, so an unedited
                    // table keeps PasswordOptions as loaded. Each SetBlobModeBit result is the
                    // input of the next call, so all three bits accumulate.
                    if (actParameterRow.RowState == DataRowState.Modified)
                    {
                        //Write modified plug-in flags to node parameters (if plug-ins are installed)
                        _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, actParameterRow);

                        // back compatibility if an old application is connected to a new DB. Convert the attributes back to a blob.
                        actParameterRow["PasswordOptions"] = BlobModeHelper.SetBlobModeBit((int)actParameterRow["PasswordOptions"],
                            (int)SecurityPasswordOptions.PasswordMustContainLetters, (bool)actParameterRow["PasswordMustContainLetters"]);
                        actParameterRow["PasswordOptions"] = BlobModeHelper.SetBlobModeBit((int)actParameterRow["PasswordOptions"],
                            (int)SecurityPasswordOptions.PasswordMustContainDigits, (bool)actParameterRow["PasswordMustContainDigits"]);
                        actParameterRow["PasswordOptions"] = BlobModeHelper.SetBlobModeBit((int)actParameterRow["PasswordOptions"],
                            (int)SecurityPasswordOptions.PasswordMustContainSpecialCharacters, (bool)actParameterRow["PasswordMustContainSpecialCharacters"]);
                    }

					// The whole table is written whether or not it was edited; tree changes follow
					// only when the write succeeds.
					actCommands = new string[] { "WRITECONFIGURATIONPARAMETERS | User_Server | @Parameters " };
					_parentScriptEngine.SetParameterValue("@Parameters", parameter );
					if(_parentScriptEngine.Command( actCommands ) == true)
					{
						// Compares the saved values against the caches. Each cache is updated only
						// after the tree is reshaped, so a failed write leaves both the tree and
						// the caches untouched.
						bool modeChanged = ! ( ( AuthorizationModes )actParameterRow[ "AuthorizationMode" ] == actAuthorizationMode );
						bool modeChanged2 = ! ( (AdminSystem) actParameterRow[ "System" ] == actAdminSystem );
						if ( modeChanged )
						{
							NodeEventArgs eventArgs = new NodeEventArgs( SystemTypes.SecuritySystem , "Rights" );
							// Switching to AdminModeBloks retypes every group node to
							// UserGroupLevelNode, raising an update event for each. It then raises
							// OnBeforeNodeDeleted and removes the Rights node, if present.
							if ( (AuthorizationModes)actParameterRow[ "AuthorizationMode" ] == AuthorizationModes.AdminModeBloks )
							{
								foreach ( Node userGroupNode in _systemRoot.FlatNodes[ "UserGroups" ].Children )
								{
									userGroupNode.NodeType = NodeTypes.UserGroupLevelNode;
									OnAfterNodeUpdated( new NodeEventArgs( SystemTypes.SecuritySystem , userGroupNode.Key ) );
								}

								if ( _systemRoot.FlatNodes[ "Rights" ] != null )
								{
									OnBeforeNodeDeleted( eventArgs );
									_systemRoot.RemoveSubNode( "Rights" );
								}
							}
							else
							{
								// Any other new mode retypes the groups to UserGroupRightNode,
								// adds a fresh Rights node under the root and raises
								// OnAfterNodeAdded for the key Rights.
								foreach ( Node userGroupNode in _systemRoot.FlatNodes[ "UserGroups" ].Children )
								{
									userGroupNode.NodeType = NodeTypes.UserGroupRightNode;
									OnAfterNodeUpdated( new NodeEventArgs( SystemTypes.SecuritySystem , userGroupNode.Key ) );
								}

								Node accessNode = new Node( SystemType , NodeTypes.UserRightsNode , _resTexts.GetText( "DefinitionNode.Rights" ) , "Rights" , ROOTNODE_KEY );
								accessNode.Symbol			= "UserRights closed";
								accessNode.SymbolSelected	= "UserRights open";
								this._systemRoot.AddSubNode( accessNode );
								OnAfterNodeAdded( eventArgs );
							}
							actAuthorizationMode = (AuthorizationModes)actParameterRow[ "AuthorizationMode" ];
						}
						if ( modeChanged2 )
						{
							NodeEventArgs eventArgs = new NodeEventArgs( SystemTypes.SecuritySystem , "RemoteMachineUserGroupConnections" );
							// Leaving MelrebexUserLite removes the machine mapping node if
							// present, after OnBeforeNodeDeleted; switching to it adds the node
							// and raises OnAfterNodeAdded. Both events carry the key
							// RemoteMachineUserGroupConnections.
							if ( (AdminSystem)actParameterRow[ "System" ] != AdminSystem.MelrebexUserLite )
							{
								if ( _systemRoot.FlatNodes[ "RemoteMachineUserGroupConnections" ] != null )
								{
									OnBeforeNodeDeleted( eventArgs );
									_systemRoot.RemoveSubNode( "RemoteMachineUserGroupConnections" );
								}

							}
							else
							{
								Node userComputerNode = new Node( SystemType , NodeTypes.UserRemoteMachineUserGroupMappingNode , _resTexts.GetText( "DefinitionNode.RemoteMachineUserGroupConnections" ) ,
									"RemoteMachineUserGroupConnections" ,
									ROOTNODE_KEY );
								userComputerNode.Symbol = "UserComputer";
								this._systemRoot.AddSubNode( userComputerNode );
								OnAfterNodeAdded( eventArgs );
							}
							actAdminSystem = (AdminSystem)actParameterRow[ "System" ];
						}
						
					}
				} // end node configuration

				// all group nodes
				else if ( node.NodeType == NodeTypes.UserGroupLevelNode || 
						  node.NodeType == NodeTypes.UserGroupRightNode )
				{
	  
					// Plug-in flags and source projects are stored before the batch runs. The
					// connection set is replaced only when it changed or the group is new.
					LocalizedTextsSQL_Helper localizedTextsSQLHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
				    
					
					//Save plug-in flags (if plug-ins are installed)
					_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);

					//Write modified plug-in flags to node parameters (if plug-ins are installed)
					_parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, actParameterRow);

					//Save source project property if plug-ins are installed
					_parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);

					//Write connections
					GroupToElementsConnections actConnections = ( GroupToElementsConnections )actParameterRow[ "Rights" ];
					if ( actConnections.CollectionChanged() || rowIsAdded )
					{
						// Builds one insert row per connected right, keyed by RightID. Each row
						// gets this group's ID and a checksum of group ID followed by right ID;
						// group 3 and right 7 give the input "37".
						DataTable actConnectionTable = actConnections.GenerateScriptAddDataTable( "RightID" );
						foreach ( DataRow dr in actConnectionTable.Rows )
						{
							dr["UserGroupID"] = ( int )actParameterRow[ "ID" ];
							dr["Checksum"] = CryptString( dr["UserGroupID"].ToString()+ dr["RightID"].ToString() );
						}
						
						ScriptDataTable actConnectionDataPage = new ScriptDataTable();
						actConnectionDataPage.ScriptAddNew    = new string[]{ "INSERTROW | TusrConnections | @ConnectionSchema | @ID | | | "};
						actConnectionDataPage.Table			  = actConnectionTable;
						

						// The sequence updates the group row, with ID and TextID named as key
						// columns, then updates its text, deletes every existing connection of the
						// group, and inserts the new set through the data page. Deleting first
						// makes the stored connections match the editor exactly instead of adding
						// to old rows.
						actCommands = new string[] {"READSCHEMA | Select * FROM TusrUserGroups WHERE ID = 0 | @Schema " ,
														"UPDATEPARAMETERROW | @Parameters | TusrUserGroups | @Schema | ID, TextID |  |  | ID = $ID",
														"SQL | UPDATE TidxTexts SET Name =  '$Name', " + localizedTextsSQLHelper.GetSQL_Update() + 
														" , ParamNames = '$ParamNames', PlugInOptions = '$PlugInOptions' WHERE ( ID = $TextID ) ",
														"SQL | DELETE * FROM TusrConnections WHERE UserGroupID = $ID | Null-Transact ",
														"READSCHEMA | Select * FROM TusrConnections WHERE UserGroupID = 0 | @ConnectionSchema ",
														"DATAPAGESCRIPT | @RightDataPage " };
						  _parentScriptEngine.SetParameterValue("@RightDataPage", actConnectionDataPage );
					}
					else
					{
						// With no connection change, only the group row and its text are updated
						// and TusrConnections is left as it is.
						actCommands = new string[] { "READSCHEMA | Select * FROM TusrUserGroups WHERE ID = 0 | @Schema " ,
														"UPDATEPARAMETERROW | @Parameters | TusrUserGroups | @Schema | ID, TextID |  |  | ID = $ID",
														"SQL | UPDATE TidxTexts SET Name =  '$Name', " + localizedTextsSQLHelper.GetSQL_Update() + 
														" , ParamNames = '$ParamNames', PlugInOptions = '$PlugInOptions' WHERE ( ID = $TextID ) " };
					}
					_parentScriptEngine.SetParameterValue("@Parameters", parameter );
					
					
					// Apply checksumm to user group
					string checksumStr = actParameterRow[ "ID" ].ToString() + actParameterRow[ "Name" ].ToString() + actParameterRow[ "Level" ].ToString();
					// The checksum is placed on the row before Command runs, with the same ID,
					// Name and Level recipe as AddNode, so both paths agree. For ID 5, Name
					// "Admin" and Level 0, the input is "5Admin0".
					int checksum = CryptString( checksumStr ); 
					actParameterRow[ "Checksum" ] = checksum;
					if(_parentScriptEngine.Command( actCommands ) == true)
					{
						string actName = ( string )actParameterRow[ "Name" ];
						// A rename is mirrored on the tree node and announced, but only after the
						// write succeeded.
						if ( node.Text != actName )
						{
							node.Text = actName;
							this.OnAfterNodeUpdated( new NodeEventArgs( this.SystemType , node.Key ) );
						}
					}
				} // end all group nodes
			}
		}


		/// <summary>
		/// Describes the editor columns for group tables or the configuration table; other node
		/// types get an empty dictionary. Some entries are added as visible and then hidden
		/// (ParamNames, Level, Rights) rather than added as invisible. SetSubGroups decides which
		/// columns to copy from Visible and ClipboardName, so changing how an entry is added can
		/// change what that copy keeps.
		/// </summary>
		private ConfigurationDictionary GetGroupsConfiguration( NodeTypes nodeType )
		{
			ConfigurationDictionary confDictionary = new ConfigurationDictionary( _resTexts );
			ConfigurationEntry conf;
		    
			switch ( nodeType )
			{
				case NodeTypes.UserGroupLevelNode :
				case NodeTypes.UserGroupRightNode :
				{
					confDictionary.AddInvisibleConfigurationEntry( "UniqueDataRow" );
					confDictionary.AddInvisibleConfigurationEntry( "ID" );
					confDictionary.AddInvisibleConfigurationEntry( "TextID" );
					conf = confDictionary.AddVisibleConfigurationEntry( "ParamNames" , FieldType.TypeString, "UserGroup.Parameter.ParamNames" );
					conf.Visible			= false;
					confDictionary.AddInvisibleConfigurationEntry( "Checksum" );
					confDictionary.AddInvisibleConfigurationEntry( "Deleted" );
					conf = confDictionary.AddVisibleConfigurationEntry( "Name" , FieldType.TypeString , "UserGroup.Parameter.Name" );
					conf.FrozenColumnIndex	= 1;
					// The invalid-input lists for Name and Comment are fetched for this node type.
					conf.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, SystemTypes.SecuritySystem, nodeType, false, conf.ClipboardName, -1);
					confDictionary.AddVisibleConfigurationEntry( "AutoLogOffTime" , FieldType.TypeInt , "UserGroup.Parameter.AutoLogOffTime" );
					conf = confDictionary.AddVisibleConfigurationEntry( "Comment" , FieldType.TypeString , "UserGroup.Parameter.Comment" );
					conf.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, SystemTypes.SecuritySystem, nodeType, false, conf.ClipboardName, -1);
					confDictionary.AddVisibleConfigurationEntry( "InvalidateAfterFailedLogOns" , FieldType.TypeInt , "UserGroup.Parameter.InvalidateAfterFailedLogOns" );
					conf                    = confDictionary.AddVisibleConfigurationEntry( "Level" , FieldType.TypeInt , "UserGroup.Parameter.Level" );
					conf.Visible			= false;
					confDictionary.AddVisibleConfigurationEntry( "PermitDelete" , FieldType.TypeBool , "UserGroup.Parameter.PermitDelete" );
					confDictionary.AddVisibleConfigurationEntry( "RenewPassword" , FieldType.TypeInt , "UserGroup.Parameter.RenewPassword" );
					conf = confDictionary.AddVisibleConfigurationEntry( "Rights" , FieldType.TypeString , "UserGroup.Parameter.Rights" );
					conf.Visible			= false;										
				} 
					break;

				case  NodeTypes.UserConfigurationNode :
				{
					conf = confDictionary.AddVisibleConfigurationEntry( "DCUseAllGroups" , FieldType.TypeEnumeration , "ConfigurationNode.Parameter.DomainUserAdminstrationCheckUsers" );
					// Offers two options, 0 and 1, each labelled by a resource entry whose suffix
					// is the value.
					for ( int i = 0 ; i < 2 ; i ++ )
					{
						conf.EnumerationValues.Add( new EnumerationValue( i , _resTexts.GetText( "ConfigurationNode.Parameter.DomainUserAdminstrationCheckUser.EnumValue." + i.ToString() ) ) );
					}
					// Offers only 0 and 3. The value 3 is labelled by the resource ending in .1,
					// so for that entry the stored value and the label suffix differ.
					// GetParameter's default of 3 is the second option.
					conf = confDictionary.AddVisibleConfigurationEntry( "AuthorizationMode" , FieldType.TypeEnumeration , "ConfigurationNode.Parameter.AuthorizationMode" );
					conf.EnumerationValues.Add( new EnumerationValue( 0 , _resTexts.GetText( "ConfigurationNode.Parameter.AuthorizationMode.EnumValue." + 0.ToString() ) ) );
					conf.EnumerationValues.Add( new EnumerationValue( 3 , _resTexts.GetText( "ConfigurationNode.Parameter.AuthorizationMode.EnumValue." + 1.ToString() ) ) );
					conf = confDictionary.AddVisibleConfigurationEntry( "System" , FieldType.TypeEnumeration , "ConfigurationNode.Parameter.System" );
					// Eight admin systems, values 0 through 7, each labelled by its own resource
					// entry.
					for ( int i = 0 ; i <= 7 ; i ++ )
					{
						conf.EnumerationValues.Add( new EnumerationValue( i , _resTexts.GetText( "ConfigurationNode.Parameter.AdminSystem.EnumValue." + i.ToString() ) ) );
					}
					confDictionary.AddVisibleConfigurationEntry( "MinimumPasswordLength"			, FieldType.TypeInt , "ConfigurationNode.Parameter.MinimumPasswordLength" );
					confDictionary.AddVisibleConfigurationEntry( "PasswordAgingDays"				, FieldType.TypeInt , "ConfigurationNode.Parameter.PasswordAgingDays" );
					confDictionary.AddVisibleConfigurationEntry( "PasswordAgingEntries"				, FieldType.TypeInt , "ConfigurationNode.Parameter.PasswordAgingEntries" );
                    confDictionary.AddVisibleConfigurationEntry( "PasswordMustContainDigits"		, FieldType.TypeBool , "ConfigurationNode.Parameter.PasswordMustContainDigits" );
					confDictionary.AddVisibleConfigurationEntry( "PasswordMustContainLetters"		, FieldType.TypeBool , "ConfigurationNode.Parameter.PasswordMustContainLetters" );
					confDictionary.AddVisibleConfigurationEntry( "PasswordMustContainSpecialCharacters" , FieldType.TypeBool , "ConfigurationNode.Parameter.PasswordMustContainSpecialCharacters" );
					confDictionary.AddVisibleConfigurationEntry( "RemoteUserServer"					, FieldType.TypeString , "ConfigurationNode.Parameter.RemoteUserServer" );
					confDictionary.AddVisibleConfigurationEntry( "StoreFullUserName"				, FieldType.TypeBool , "ConfigurationNode.Parameter.StoreFullUserNames" );
					
					confDictionary.AddVisibleConfigurationEntry( "DomainName"						, FieldType.TypeString , "ConfigurationNode.Parameter.AdminSystem.DomainName" );					
					confDictionary.AddVisibleConfigurationEntry( "DomainCheckTime"					, FieldType.TypeInt , "ConfigurationNode.Parameter.AdminSystem.DomainCheckTime" );
					conf = confDictionary.AddVisibleConfigurationEntry( "LDAPEncryption"			, FieldType.TypeEnumeration , "ConfigurationNode.Parameter.LDAPEncryption" );
					// Three options, 0 to 2; GetParameter's default of 2 is the last one.
					for ( int i = 0 ; i <= 2 ; i ++ )
					{
						conf.EnumerationValues.Add( new EnumerationValue( i , _resTexts.GetText( "ConfigurationNode.Parameter.LDAPEncryption.EnumValue." + i.ToString() ) ) );
					}
					confDictionary.AddVisibleConfigurationEntry( "LDAPPort"							, FieldType.TypeInt , "ConfigurationNode.Parameter.LDAPPort" );
					confDictionary.AddVisibleConfigurationEntry( "LDAPVersion"						, FieldType.TypeInt , "ConfigurationNode.Parameter.LDAPVersion" );
					confDictionary.AddVisibleConfigurationEntry( "DCUseNestedGroups"				, FieldType.TypeBool , "ConfigurationNode.Parameter.DCUseNestedGroups" );
					// The stored values are the numeric codes listed here, each with its own
					// resource label. GetParameter's default of 128 is the first entry.
					conf = confDictionary.AddVisibleConfigurationEntry( "LDAPAuthMethod"			, FieldType.TypeEnumeration , "ConfigurationNode.Parameter.LDAPAuthMethod" );
					conf.EnumerationValues.Add( new EnumerationValue( 128 , _resTexts.GetText( "ConfigurationNode.Parameter.LDAPAuthMethod.LDAP_AUTH_SIMPLE.EnumValue.128" ) ) );
					conf.EnumerationValues.Add( new EnumerationValue( 16518 , _resTexts.GetText( "ConfigurationNode.Parameter.LDAPAuthMethod.LDAP_AUTH_DIGEST.EnumValue.16518" ) ) );
					conf.EnumerationValues.Add( new EnumerationValue( 8326 , _resTexts.GetText( "ConfigurationNode.Parameter.LDAPAuthMethod.LDAP_AUTH_DPA.EnumValue.8326" ) ) );
					conf.EnumerationValues.Add( new EnumerationValue( 2182 , _resTexts.GetText( "ConfigurationNode.Parameter.LDAPAuthMethod.LDAP_AUTH_MSN.EnumValue.2182" ) ) );
					conf.EnumerationValues.Add( new EnumerationValue( 1158 , _resTexts.GetText( "ConfigurationNode.Parameter.LDAPAuthMethod.LDAP_AUTH_NEGOTIATE.EnumValue.1158" ) ) );
					conf.EnumerationValues.Add( new EnumerationValue( 4230 , _resTexts.GetText( "ConfigurationNode.Parameter.LDAPAuthMethod.LDAP_AUTH_NTLM.EnumValue.4230" ) ) );
					conf.EnumerationValues.Add( new EnumerationValue( 646 , _resTexts.GetText( "ConfigurationNode.Parameter.LDAPAuthMethod.LDAP_AUTH_SICILY.EnumValue.646" ) ) );
					confDictionary.AddVisibleConfigurationEntry( "LDAPUseExtendedConfig"			, FieldType.TypeBool , "ConfigurationNode.Parameter.LDAPUseExtendedConfig" );
					confDictionary.AddVisibleConfigurationEntry( "LDAPNamingContext"				, FieldType.TypeString , "ConfigurationNode.Parameter.LDAPNamingContext" );
					confDictionary.AddVisibleConfigurationEntry( "LDAPUserContext"					, FieldType.TypeString , "ConfigurationNode.Parameter.LDAPUserContext" );
					confDictionary.AddVisibleConfigurationEntry( "LDAPGroupContext"					, FieldType.TypeString , "ConfigurationNode.Parameter.LDAPGroupContext" );
					confDictionary.AddVisibleConfigurationEntry( "LDAPUserMask"						, FieldType.TypeString , "ConfigurationNode.Parameter.LDAPUserMask" );
					confDictionary.AddVisibleConfigurationEntry( "LDAPUserFilter"					, FieldType.TypeString , "ConfigurationNode.Parameter.LDAPUserFilter" );
					confDictionary.AddVisibleConfigurationEntry( "LDAPUseServiceAccount"			, FieldType.TypeBool , "ConfigurationNode.Parameter.LDAPUseServiceAccount" );
					confDictionary.AddVisibleConfigurationEntry( "LDAPLogOnWithDN"					, FieldType.TypeBool , "ConfigurationNode.Parameter.LDAPLogOnWithDN" );
					confDictionary.AddVisibleConfigurationEntry( "ServiceAccount"					, FieldType.TypeString , "ConfigurationNode.Parameter.ServiceAccount" );

					confDictionary.AddVisibleConfigurationEntry( "UserCacheSize"					, FieldType.TypeInt , "ConfigurationNode.Parameter.UserCacheSize" );
					confDictionary.AddVisibleConfigurationEntry( "SaveUserCache"					, FieldType.TypeBool , "ConfigurationNode.Parameter.SaveUserCache" );
				} 
					break;
			}
			return confDictionary;
		}


		/// <summary>
		/// Returns the grid of all groups for the container node, or null for any other node. New
		/// grid rows receive the defaults set here, Name is unique across the grid, and each row
		/// carries a Rights value from GetRights. SetSubGroups later reads the edits back by row
		/// state.
		/// </summary>
		protected override EditorTable GetSubGroups(Node node)
		{
			_parentScriptEngine.Reset();
			EditorTable userGroupTable = null;
			// All groups for node with all rights
			if ( node.NodeType == NodeTypes.UserGroupsNode )
			{
				LocalizedTextsSQL_Helper localizedTextsSQLHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
				
				string actSQLString = "SELECT TusrUserGroups.*, " + localizedTextsSQLHelper.GetSQLGet() + " , TidxTexts.ParamNames " + 
										"FROM TusrUserGroups " + 
										"INNER JOIN TidxTexts ON TusrUserGroups.TextID = TidxTexts.ID " + 
										"ORDER BY TusrUserGroups.ID";
				
				string[]actCommands = new string[] { "DATAREADER | " + actSQLString + " | @UserGroups " ,
														
														//Read connections from UserGroups to UserRights
														"DATAREADER | SELECT * FROM TusrConnections | @ConnectionData ",
														//Read all rights
														"DATAREADER | SELECT * FROM TusrRights ORDER BY Name | @RightData " };

				_parentScriptEngine.Command( actCommands );

				userGroupTable                                              = ( EditorTable )_parentScriptEngine.GetParameterValue("@UserGroups");
				// The Unique constraint makes a duplicate group name fail in the grid before
				// anything reaches the database. The defaults below fill rows the grid adds.
				userGroupTable.Columns[ "Name" ].Unique						= true;
                userGroupTable.Columns[ "Comment" ].DefaultValue            = "";
                userGroupTable.Columns[ "AutoLogOffTime" ].DefaultValue     = 0;
                userGroupTable.Columns[ "PermitDelete" ].DefaultValue       = true;
                userGroupTable.Columns[ "RenewPassword" ].DefaultValue      = 0;
                userGroupTable.Columns[ "InvalidateAfterFailedLogOns" ].DefaultValue    = 0;
                userGroupTable.Columns[ "Deleted" ].DefaultValue            = false;
                userGroupTable.Columns[ "Checksum" ].DefaultValue           = 0;
                userGroupTable.Columns[ "Level" ].DefaultValue              = 0;

				// The column is added after the read and filled row by row with each group's
				// connection flags; the same connection and right tables serve every row.
				userGroupTable.Columns.Add("Rights", typeof(GroupToElementsConnections));
				foreach ( DataRow dr in ( ( DataTable )userGroupTable ).Rows )
				{
					using(DataTable connectionTable = (DataTable)_parentScriptEngine.GetParameterValue("@ConnectionData"))
					{
						using(DataTable rightTable		= (DataTable)_parentScriptEngine.GetParameterValue("@RightData"))
						{
							dr[ "Rights" ]       = GetRights( connectionTable , rightTable , ( int )dr[ "ID" ] );
						}
					}
				}
				// The level and right node types share one case in GetGroupsConfiguration, so the
				// right type stands for both.
				userGroupTable.Configuration						       = GetGroupsConfiguration( NodeTypes.UserGroupRightNode );
                                
				localizedTextsSQLHelper.SetConfigurationEntries( userGroupTable , userGroupTable.Configuration , _parentScriptEngine.GetTextMaxlengthInvalidInputs() , "UserGroup.Parameter.TextID" );
				((DataTable)userGroupTable).AcceptChanges();
				
				//Read plug-in flags and update them in node parameter (if plug-ins are installed)
				_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, userGroupTable, false);

				//Add source project property if plug-ins are installed
				_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), userGroupTable);

				// DataExchange and AddGroup are offered on top of Edit and DeleteNode.
				// CreateAddRowService names new rows in the Name column from the UserGroup.New
				// text.
				userGroupTable.Functions									= EditFunctions.AddGroup | EditFunctions.Edit | EditFunctions.DeleteNode | EditFunctions.DataExchange;
				userGroupTable.PropertyObjectTypeName						= actAuthorizationMode == AuthorizationModes.AdminModeBloks ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupLevelNode" :
                                                                                                                                     "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupRightNode";
				userGroupTable.Symbol									    = "UserGroup";
				userGroupTable.Caption										= _resTexts.GetText( "UserGroups.Caption" );
				userGroupTable.CaptionItems									= _resTexts.GetText( "UserGroup.Caption" );
				userGroupTable.CreateAddRowService( _resTexts.GetText( "UserGroup.New" ) , "Name" );
			}
            if (userGroupTable != null)
            {
                userGroupTable.ParentNode = node;
                userGroupTable.AcceptChanges();
            }
			return userGroupTable;
		}

		/// <summary>
		/// Loads the element grid for four node types: locked passwords, the users of a group, all
		/// rights, and the user-to-group mapping per machine. Other types return null. Each case
		/// builds its own configuration and editor settings, and the table comes back accepted with
		/// ParentNode set.
		/// </summary>
		protected override EditorTable GetElements(Node node)
		{
			_parentScriptEngine.Reset();
			EditorTable elementTable = null;

			switch (node.NodeType)
			{
				case NodeTypes.UserForbiddenPasswordsNode:
				{
					//String with simulated field (Password AS OriginalPassword)
					string actSQLString   = String.Format("SELECT Password, {0}, {1}, Password AS OriginalPassword FROM TusrBadPasswords", "PlugInOptions", "PlugInSourceProjectID");
					string[]actCommands = new string[] { "DATAREADER | " + actSQLString + " | @Data " };
					_parentScriptEngine.Command( actCommands );
					EditorTable actPasswordTable	    = ( EditorTable )_parentScriptEngine.GetParameterValue("@Data");
					// A duplicate forbidden password fails in the grid because of this constraint.
					actPasswordTable.Columns[ "Password" ].Unique		            = true;

					ConfigurationDictionary configuration                           = new ConfigurationDictionary( _resTexts );
					configuration.AddInvisibleConfigurationEntry( "UniqueDataRow" );
					configuration.AddInvisibleConfigurationEntry( "OriginalPassword" );
					ConfigurationEntry conf                                         = configuration.AddVisibleConfigurationEntry( "Password" , FieldType.TypeString , "BadPassword.Column.Password" );
					conf.FrozenColumnIndex												  = 1;
					conf.InvalidInputs												  = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, conf.ClipboardName, -1);

					elementTable														  = actPasswordTable;
					elementTable.Configuration										      = configuration;
					//Read plug-in flags and update them in node parameter (if plug-ins are installed)
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, elementTable, true);

                    //Add source project property if plug-ins are installed
                    _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), elementTable);

					//Prepare Editor
					//**************
					elementTable.Functions												  = EditFunctions.Edit | EditFunctions.DataExchange | EditFunctions.DeleteNode | EditFunctions.AddGroup;
					elementTable.Symbol													  = "UserForbiddenPasswords";
					elementTable.Caption												  = _resTexts.GetText( "LockedPasswords.Caption" );
					elementTable.CaptionItems											  = _resTexts.GetText( "LockedPassword.Caption" );
					elementTable.CreateAddRowService( _resTexts.GetText( "LockedPassword.New" ) , "Password" );
				}
					break;

				case NodeTypes.UserGroupLevelNode:
				case NodeTypes.UserGroupRightNode: 
				{
					// All users are read, not only this group's. The view filter set after the
					// batch limits display to rows whose ParentID equals the group ID.
					string actSQLString   = "SELECT * FROM TusrUsers ";
					
					string[ ] actCommands = new string[] {
															 "DATAREADER | " + actSQLString + " | @Data ",
														     "DATAREADER | SELECT ID, Name, FullName, ID FROM TusrUsers | @UsedUserInformations "
														 };

					_parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters[ "ID" ].Value);
					// This UserEditorTable instance is put into @Data before Command runs, and the
					// code keeps using it afterwards without reading @Data back. The DATAREADER is
					// therefore relied on to fill this instance.
					UserEditorTable actUserTable										  = new UserEditorTable();
					actUserTable.TemplateName											  = _resTexts.GetText( "User.New" );
					_parentScriptEngine.SetParameterValue("@Data", actUserTable );
					_parentScriptEngine.Command( actCommands );
					( ( DataTable )actUserTable ).DefaultView.RowFilter					  = "ParentID = " + node.DBParameters[ "ID" ].Value;
					actUserTable.Initialized											  = true;

                    // The table holds every user, so Name and FullName must be unique across all
                    // groups, not just within the one shown.
                    actUserTable.Columns["Name"].Unique		                                = true;
                    actUserTable.Columns["FullName"].Unique	                                = true;
                    ConfigurationDictionary configuration                                   = new ConfigurationDictionary( _resTexts );
                    configuration.AddInvisibleConfigurationEntry("ID");
                    configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configuration.AddInvisibleConfigurationEntry("ParentID");
                    // New rows default to this group as parent, stored as text. SetElements also
                    // inserts users with ParentID taken from @ParentID.
                    actUserTable.Columns["ParentID"].DefaultValue                          = node.DBParameters[ "ID" ].Value.ToString();

                    configuration.AddInvisibleConfigurationEntry("Checksum");
                    actUserTable.Columns["Checksum"].DefaultValue                          = 0;
                    configuration.AddInvisibleConfigurationEntry("FailedLogOns");
                    configuration.AddInvisibleConfigurationEntry("Deleted");
                    configuration.AddInvisibleConfigurationEntry("FirstLogOn");
                    ConfigurationEntry actConf                                              = configuration.AddVisibleConfigurationEntry("Name", FieldType.TypeString, "User.Column.Name");
                    actConf.FrozenColumnIndex														  = 1;
                    actConf.InvalidInputs															  = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, actConf.ClipboardName, -1);
                    actConf															  = configuration.AddVisibleConfigurationEntry( "FullName" , FieldType.TypeString , "User.Column.FullName" );
                    actConf.InvalidInputs														  = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, actConf.ClipboardName, -1);
                    actUserTable.Columns["FullName"].DefaultValue                          = "";

                    configuration.AddVisibleConfigurationEntry("Password", FieldType.TypePassword, "User.Column.Password");
                    actUserTable.Columns["Password"].DefaultValue	                  = "";

                    actConf															  = configuration.AddVisibleConfigurationEntry("UserState", FieldType.TypeEnumeration, "User.Column.UserState");
                    actConf.EnumerationValues.Add(0, _resTexts.GetText("User.Column.UserState.EnumValue.0"));
                    actConf.EnumerationValues.Add(1, _resTexts.GetText("User.Column.UserState.EnumValue.1"));
                    // Only user states 0, 1 and 3 are offered, and new users default to 3.
                    actConf.EnumerationValues.Add(3, _resTexts.GetText("User.Column.UserState.EnumValue.3"));
                    actUserTable.Columns["UserState"].DefaultValue                         = 3;

                    actConf															  = configuration.AddVisibleConfigurationEntry("Comment", FieldType.TypeString, "User.Column.Comment");
                    actConf.InvalidInputs															  = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, actConf.ClipboardName, -1);
                    actUserTable.Columns["Comment"].DefaultValue                           = "";
                    actConf															  = configuration.AddVisibleConfigurationEntry("Code", FieldType.TypeString, "User.Column.Code");
                    actConf.InvalidInputs															  = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, actConf.ClipboardName, -1);
                    actUserTable.Columns["Code"].DefaultValue                              = "";

                    configuration.AddInvisibleConfigurationEntry("DeactivationTime");
                    // PasswordCrypt is a hidden column. When it holds a non-empty value,
                    // SetElements copies it into Password as-is instead of encoding Password.
                    actUserTable.Columns.Add(new DataColumn("PasswordCrypt", typeof(string)));
                    actUserTable.Columns["PasswordCrypt"].DefaultValue                     = "";
                    ConfigurationEntry entry                                                =  configuration.AddVisibleConfigurationEntry("PasswordCrypt", FieldType.TypeString, "User.Column.PasswordCrypt");
                    entry.Visible                                                           = false;

                    // The mapping column appears only when the configuration node exists and the
                    // cached admin system is MelrebexUserLite.
                    if ( this._systemRoot.FlatNodes[ "SecuritySystemConfiguration" ] != null && actAdminSystem == AdminSystem.MelrebexUserLite )
                    {
                           actUserTable.Columns.Add( new DataColumn( "RemoteUserGroupMapping" ) );
                        configuration.AddInvisibleConfigurationEntry("RemoteUserGroupMapping");
                    }

                    elementTable														  = actUserTable;
                    elementTable.Configuration										      = configuration;

					//Read plug-in flags and update them in node parameter (if plug-ins are installed)
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, elementTable, true);

                    //Add source project property if plug-ins are installed
                    _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), elementTable);

					//Prepare editor
					//**************
					elementTable.PropertyObjectTypeName										= "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserDataRowObject";
                    elementTable.Symbol														= "UserUser";
                    elementTable.Caption													= _resTexts.GetText( "Users.Caption" );
                    elementTable.CaptionItems												= _resTexts.GetText( "User.Caption" );
                    elementTable.Functions													= EditFunctions.Edit | EditFunctions.DataExchange | EditFunctions.DeleteNode | EditFunctions.AddGroup;
				}
					break;

				case NodeTypes.UserRightsNode :
				{
					// Loads all rights with their texts, all connections and all groups. Each
					// right's Groups value is filled with one connected flag per group, and the
					// group list also becomes the enumeration of the hidden Groups entry.
					LocalizedTextsSQL_Helper localizedTextsSQLHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();

					string actSQLString   = "SELECT TusrRights.*, " + localizedTextsSQLHelper.GetSQLGet() + " , TidxTexts.ParamNames " + 
						" FROM TusrRights " +
						" INNER JOIN TidxTexts ON TusrRights.TextID = TidxTexts.ID " + 						
						" ORDER BY TusrRights.ID";
					
					string[]actCommands = new string[] { "DATAREADER | " + actSQLString + " | @Data " ,
													   
														 //Read connections from UserGroups to UserRights
														 "DATAREADER | SELECT * FROM TusrConnections | @ConnectionData ",
													   
														 //Get all user groups
														 "DATAREADER | SELECT * FROM TusrUserGroups  | @GroupsData " };

					// @Data is preset to a RightsEditorTable before the batch runs; the table read
					// back afterwards is used as an EditorTable.
					_parentScriptEngine.SetParameterValue("@Data" , new RightsEditorTable() );

					_parentScriptEngine.Command( actCommands );
					EditorTable actRightTable                                           = ( EditorTable )_parentScriptEngine.GetParameterValue("@Data" );
					// Right names must be unique within the grid.
					actRightTable.Columns[ "Name" ].Unique						        = true;
                    ConfigurationDictionary configuration								= new ConfigurationDictionary( _resTexts );
                    configuration.AddInvisibleConfigurationEntry( "ID" );
                    configuration.AddInvisibleConfigurationEntry( "UniqueDataRow" );
                    configuration.AddInvisibleConfigurationEntry( "Checksum" );
                    actRightTable.Columns["Checksum"].DefaultValue					= 0;
                    configuration.AddInvisibleConfigurationEntry( "Deleted" );
                    configuration.AddInvisibleConfigurationEntry( "TextID" );
                    ConfigurationEntry actConf											= configuration.AddVisibleConfigurationEntry( "ParamNames" , FieldType.TypeString, "Right.Column.ParamNames" );
                    actConf.Visible														= false;

                    actConf																= configuration.AddVisibleConfigurationEntry( "Name" , FieldType.TypeString , "Right.Column.Name" );
                    actConf.FrozenColumnIndex											= 1;
                    actConf.InvalidInputs												= InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, actConf.ClipboardName, -1);
                    actConf																= configuration.AddVisibleConfigurationEntry( "Comment" , FieldType.TypeString , "Right.Column.Comment" );
                    actConf.InvalidInputs												= InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, actConf.ClipboardName, -1);
                    actRightTable.Columns["Comment"].DefaultValue					= "   ";
                    localizedTextsSQLHelper.SetConfigurationEntries( actRightTable , configuration , _parentScriptEngine.GetTextMaxlengthInvalidInputs() , "Right.Column.TextID" );
                    // Column for Access
					actConf																= configuration.AddInvisibleConfigurationEntry( "Groups" , "Right.Column.UserGroups" );
					// The group rows serve twice: as ID-to-name enumeration values for the Groups
					// entry, and as the list each right is checked against.
					using(DataTable GroupsTable	= (DataTable)_parentScriptEngine.GetParameterValue("@GroupsData"))
					{
						for ( int i = 0 ; i < GroupsTable.Rows.Count ; i ++ )
						{
							actConf.EnumerationValues.Add( ( int )GroupsTable.Rows[ i ][ "ID" ] , ( string )GroupsTable.Rows[ i ][ "Name" ] );
						}            
						foreach ( DataRow actDataRow in actRightTable.Rows )
						{ 
							GroupToElementsConnections actConnections		= ( GroupToElementsConnections )actDataRow[ "Groups" ];
							using(DataTable connectionTable = (DataTable)_parentScriptEngine.GetParameterValue("@ConnectionData")) 
							{
								foreach ( DataRow actGroupRow in GroupsTable.Rows )
								{ 
									// Uses the same filter form as GetRights, but with the roles
									// swapped: here a right's entries are groups, there a group's
									// entries are rights. GetUpperBound(0) >= 0 means at least one
									// matching connection row exists.
									string actSelect	= "(RightID\t= " + actDataRow[ "ID"].ToString( ) + ") AND (UserGroupID = " + actGroupRow[ "ID"].ToString() + ")";
									DataRow [] dataRows = connectionTable.Select( actSelect );
									bool conn			= false;
									if ( dataRows.GetUpperBound( 0 ) >= 0 )
									{
										conn = true;
									}
									actConnections.AddConnection( actGroupRow[ "Name" ].ToString() , ( int )actGroupRow[ "ID" ] , conn );
								}
							}
						}
					}//end using
					// Accepted so that filling the Groups values does not leave rows marked
					// Modified.
					actRightTable.AcceptChanges();
					elementTable													    = actRightTable;
					elementTable.Configuration										    = configuration;
					//Read plug-in flags and update them in node parameter (if plug-ins are installed)
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, elementTable, true);
   
					//Add source project property if plug-ins are installed
					_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), elementTable);

					//Prepare editor
					//**************
					elementTable.Functions												= EditFunctions.Edit | EditFunctions.DataExchange | EditFunctions.DeleteNode | EditFunctions.AddGroup;
					elementTable.PropertyObjectTypeName									= "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RightsDataRowObject";

					elementTable.Symbol													 = "UserRight";
					elementTable.Caption												 = _resTexts.GetText( "Rights.Caption" );
					elementTable.CaptionItems											 = _resTexts.GetText( "Right.Caption" );
					elementTable.CreateAddRowService( _resTexts.GetText( "Right.New" ) , "Name" );
				}
					break;

                case NodeTypes.UserRemoteMachineUserGroupMappingNode:
                {
                        // A crosstab query (TRANSFORM ... PIVOT) gives one row per UserID and one
                        // column per distinct Machine value, holding the first UserGroupID found.
                        // Machine values are stored with an "@" prefix, so the pivot columns are
                        // named like "@PC1".
                        string actSQLString =  "TRANSFORM First([UserGroupID]) "+
                            "SELECT [UserID] "+
                            "FROM TusrGroupConnections "+
                            "GROUP BY [UserID] "+
                            "PIVOT [Machine]";
                        // Joins users to their group so the group name shows beside each user. The
                        // inner join leaves out a user whose ParentID matches no group.
                        string actSQLString2 = "SELECT TusrUserGroups.Name AS UserGroupName, TusrUsers.ID, TusrUsers.Name "+
                            " FROM TusrUsers INNER JOIN TusrUserGroups ON TusrUsers.ParentID = TusrUserGroups.ID";
					
					string[]actCommands = new string[] { "DATAREADER | " + actSQLString + " | @Data | @DataStructure" ,
                                                        //Get all users with their user group names
                                                             "DATAREADER | " + actSQLString2+ " | @Users " ,

                                                        //Get all Computers and IP
														 "DATAREADER | SELECT [Entry], [Value] FROM TcfgSystem WHERE [Section] = 'ComputerNames' | @Machines " ,
													   
														 //Get all user groups
														 "DATAREADER | SELECT Name, ID FROM TusrUserGroups | @UserGroups " };
					_parentScriptEngine.Command( actCommands );
					
                       // UserID becomes the pivot table's key because MergeTables reads
                       // Expansion.PrimaryKey[0]. The user table is keyed on ID so that Rows.Find
                       // in MergeTables can match pivot rows to users.
                       DataTable actData                                           = ( DataTable )_parentScriptEngine.GetParameterValue("@Data" );
                    actData.PrimaryKey			            = new DataColumn[] { actData.Columns[ "UserID" ] };
                EditorTable actUserData                      =( EditorTable )_parentScriptEngine.GetParameterValue("@Users" );
                    actUserData.PrimaryKey			            = new DataColumn[] { actUserData.Columns[ "ID" ] };

                    // UniqueDataRow is dropped from the pivot table first. MergeTables copies
                    // every column by name and would otherwise overwrite the user table's own
                    // UniqueDataRow values.
                    actData.Columns.Remove( "UniqueDataRow" );

                    DataTable machineNames = ((DataTable)_parentScriptEngine.GetParameterValue("@Machines"));
                    DataTable UserGroupNames = (DataTable)_parentScriptEngine.GetParameterValue("@UserGroups");
                    // Adds one int column, "@" plus Entry, per machine in the ComputerNames
                    // section, named like the pivot columns so MergeTables fills them. Pivot
                    // columns for machines not listed find no target and are skipped.
                    foreach (DataRow r in machineNames.Rows)
                    {
                        actUserData.Columns.Add(new DataColumn("@" + r["Entry"].ToString(), Type.GetType("System.Int32")));
                    }
                    // The UserID column is added so the pivot table's UserID value is copied
                    // across too.
                    actUserData.Columns.Add(new DataColumn("UserID", Type.GetType("System.Int32")));
                    MergeTables(actUserData, actData);

                    // After the merge, the key moves back to UniqueDataRow, and ID loses its
                    // uniqueness and non-null constraints.
                    actUserData.PrimaryKey = new DataColumn[] { actUserData.Columns["UniqueDataRow" ]};
                    actUserData.Columns["ID"].Unique = false;
                    actUserData.Columns["ID"].AllowDBNull = true;
				
					ConfigurationDictionary configuration								= new ConfigurationDictionary( _resTexts );
                    configuration.AddInvisibleConfigurationEntry( "ID" );
                    configuration.AddInvisibleConfigurationEntry( "UniqueDataRow" );
                    configuration.AddInvisibleConfigurationEntry("UserID");
                    // The group and user name columns are locked and frozen as the first two
                    // columns; the machine columns are the editable part.
                    ConfigurationEntry actConf = configuration.AddVisibleConfigurationEntry("UserGroupName", FieldType.TypeString, "RemoteUserMapping.Column.UserGroupName");
                    actConf.FrozenColumnIndex = 1;
                    actConf.Locked = true;
                    actConf.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, actConf.ClipboardName, -1);                    
                    actConf = configuration.AddVisibleConfigurationEntry("Name", FieldType.TypeString, "RemoteUserMapping.Column.Name");
                    actConf.FrozenColumnIndex = 2;
                    actConf.Locked = true;
                    actConf.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.CSFile, node.SystemType, node.NodeType, true, actConf.ClipboardName, -1);

                    foreach ( DataRow actDataRow in machineNames.Rows )
                    { 
                        // Each "@PC1"-style column is renamed "Pivot.PC1". SetElements finds the
                        // machine columns by this prefix and writes the machine back as "@" plus
                        // the suffix. The options are 0 for <default>, followed by every group ID
                        // with its name.
                        actUserData.Columns[ "@"+actDataRow[ "Entry"].ToString( ) ].ColumnName = "Pivot."+actDataRow[ "Entry"].ToString( );
                        actConf = configuration.AddVisibleConfigurationEntry( "Pivot."+actDataRow[ "Entry"].ToString( ) , FieldType.TypeEnumeration , actDataRow[ "Entry"].ToString( ) );
                            actConf.ClipboardName = actDataRow[ "Entry"].ToString();
                            actConf.EnumerationValues.Add( new EnumerationValue( 0 , "<default>" ) );
                            foreach(DataRow drGrp in UserGroupNames.Rows )
                            {
                                actConf.EnumerationValues.Add( ( int )drGrp[ "ID" ] , ( string )drGrp[ "Name" ] );
                            
                            }
					}
					// Accepted so the merge and renames leave no pending changes, and SetElements
					// sees only the rows the user edits as Modified.
					actUserData.AcceptChanges();
					elementTable													    = actUserData;
					elementTable.Configuration										    = configuration;
                    elementTable.Symbol													= "UserComputer";
                    elementTable.Caption												= _resTexts.GetText( "DefinitionNode.RemoteMachineUserGroupConnections" );
                    // Only editing is offered; rows cannot be added or deleted in this grid.
                    elementTable.Functions												= EditFunctions.Edit;
                }
                    break;
			}
			if (elementTable != null)
			{
				elementTable.ParentNode = node;
				elementTable.AcceptChanges();
			}
			return elementTable;
		}
		
		/// <summary>
		/// Applies grid edits on the group container row by row, using the changes from GetChanges.
		/// Deleted rows remove the group with its dependents; modified rows go through GetParameter
		/// and SetParameter of the group node; added rows first create a group through AddNode. The
		/// grid is accepted at the end.
		/// </summary>
		protected override void SetSubGroups(Node node, EditorTable groups)
		{
			_parentScriptEngine.Reset();
			if(groups != null && node.NodeType == NodeTypes.UserGroupsNode)
			{
				DataTable changedGroupTable = ((DataTable)groups).GetChanges();
			    
				if(changedGroupTable != null)
				{
                    foreach(DataRow actGroupRow in changedGroupTable.Rows)
                    {
                        Node			actGroupNode;
                        EditorTable		actGroup;
                        DataRow			actDataRow;

                        switch(actGroupRow.RowState)
                        {
                            case DataRowState.Deleted :
                            {
                                // A deleted row exposes only its original values, so the ID is
                                // read with DataRowVersion.Original to build the "UserGroup" + ID
                                // key.
                                actGroupNode = _systemRoot.FlatNodes[ "UserGroup" + actGroupRow[ "ID" , DataRowVersion.Original ].ToString() ];
                                this.RemoveUserGroup( actGroupNode , true );
                            }
                                break;

                            case DataRowState.Modified :
                            {
                                actGroupNode = _systemRoot.FlatNodes[ "UserGroup" + actGroupRow[ "ID" ].ToString() ];
                                // The full parameter row is loaded from the database first, so
                                // columns the grid does not hold keep their stored values.
                                actGroup	    = this.GetParameter( actGroupNode );
                                actDataRow    	= actGroup.Rows[ 0 ];

                                // Update actDataRow with changed row actGroupRow
                                foreach(DataColumn actDataColumn in changedGroupTable.Columns)
                                {
                                    string     columnName   = actDataColumn.ColumnName;
                                    ConfigurationEntry dicEntry = actGroup.Configuration[columnName];
                                    // skip plug-in options if plug-ins are not visible
                                    if (dicEntry != null) // some special keys may not be in configuration dict
                                    {
                                        // Skips columns whose entry is hidden and has no clipboard
                                        // name, except ParamNames and PlugInOptions. Columns
                                        // without any entry are always copied.
                                        if (!dicEntry.Visible && columnName != "ParamNames" && dicEntry.ClipboardName == null && columnName != "PlugInOptions")
                                        {
                                            continue;
                                        }
                                    }
                                    actDataRow[columnName]   = actGroupRow[actDataColumn];
                                }
                                this.SetParameter( actGroupNode , actGroup );
                                OnAfterNodeUpdated( new NodeEventArgs( SystemType , actGroupNode.Key ) );
                            }
                                break;

                            case DataRowState.Added :
                            {
                                // AddNode inserts the group and returns its node, and the new
                                // database ID is copied into the grid row found by UniqueDataRow.
                                // GetChanges returned a copy, which is why the row is looked up in
                                // groups rather than written through actGroupRow.
                                Node newGroupNode = this.AddNode( node.Key );
                                actGroup            = GetParameter(newGroupNode);
                                actDataRow			= actGroup.Rows[ 0 ];

                                // Update actDataRow with changed row actGroupRow
                                foreach(DataColumn actDataColumn in changedGroupTable.Columns)
                                {
                                    string columnName = actDataColumn.ColumnName;
                                    if(columnName == "ID")
                                    {
                                        int id = (int)actGroupRow["UniqueDataRow"];
                                        ( ( EditorTable )groups).Rows.Find( id )[ "ID"] = actDataRow[ "ID" ];
                                    }

                                    // skip plug-in options if plug-ins are not visible
                                    ConfigurationEntry dicEntry = actGroup.Configuration[columnName];
                                    // some special keys may not be in configuration dict
                                    if ( dicEntry != null ) 
                                    {
                                        if ( ! dicEntry.Visible && columnName != "ParamNames" && dicEntry.ClipboardName == null && columnName != "PlugInOptions")
                                        {
                                            continue;
                                        }
                                    }
                                    actDataRow[ columnName ] = actGroupRow[ actDataColumn];
                                }
                                // rowIsAdded true forces the connections of the new group to be
                                // written even when its Rights value reports no change.
                                this.SetParameter( newGroupNode , actGroup, true  );
                                OnAfterNodeAdded(new NodeEventArgs( SystemType , newGroupNode.Key ) );
                            }
                                break;
                        }
                    }
				}
				((DataTable)groups).AcceptChanges();
			}
		}


		/// <summary>
		/// Deletes, in order, the group's text, its right connections, the machine mappings of its
		/// users, the machine mappings naming the group, its users, and finally the group row. The
		/// tree node is removed only when the whole batch succeeds, and withEvent decides whether
		/// OnBeforeNodeDeleted is raised first. A null node gives false.
		/// </summary>
		private bool RemoveUserGroup( Node userGroupNode , bool withEvent )
		{
			if(userGroupNode != null)
			{
				string textDeleteCommand   = "DELETE * FROM TidxTexts WHERE ID = @TextID ";
				string accessDeleteCommand = "DELETE * FROM TusrConnections WHERE UserGroupID = @GroupID";
				// The group's users are matched through their ParentID, so their machine mappings
				// go before the users themselves are deleted.
				string loggedInUsersDeleteCommand = "DELETE * FROM TusrGroupConnections WHERE UserID IN " +
													" (SELECT ID FROM TusrUsers INNER JOIN TusrGroupConnections ON TusrUsers.ID = TusrGroupConnections.UserID WHERE TusrUsers.ParentID = @GroupID )";
				
				string machineDeleteCommand = "DELETE * FROM TusrGroupConnections WHERE UserGroupID = @GroupID ";
				string userDeleteCommand   = "DELETE * FROM TusrUsers WHERE ParentID = @GroupID ";
				string groupDeleteCommand  = "DELETE * FROM TusrUserGroups WHERE ID = @GroupID ";
				
				string[]actCommands = new string[] {"SQL | " + textDeleteCommand + " | NULL-Transact" ,
														"SQL | " + accessDeleteCommand + " | NULL-Transact" ,
														"SQL | " + loggedInUsersDeleteCommand + " | NULL-Transact" ,
														"SQL | " + machineDeleteCommand + " | NULL-Transact" ,
														"SQL | " + userDeleteCommand + " | NULL-Transact" ,
														"SQL | " + groupDeleteCommand};
				// ID and TextID come from the node's DBParameters, filled in InitializeGroups or
				// AddNode.
				_parentScriptEngine.SetParameterValue("@GroupID", userGroupNode.DBParameters[ "ID" ].Value );
				_parentScriptEngine.SetParameterValue("@TextID", userGroupNode.DBParameters[ "TextID" ].Value );
				if(_parentScriptEngine.Command( actCommands ) == true)
				{
					if ( withEvent )
					{
						OnBeforeNodeDeleted( new NodeEventArgs (this.SystemType, userGroupNode.Key) );
					}
					this._systemRoot.RemoveSubNode( userGroupNode.Key );
					return true;
				}
			}

			return false;
		}


		
		/// <summary>
		/// Writes an element grid back for the four node types GetElements serves, mostly through
		/// data page scripts chosen per row state. Null elements do nothing.
		/// </summary>
		protected override void SetElements(Node node, EditorTable elements)
		{
			_parentScriptEngine.Reset();
			
			if(elements != null)
			{
				NodeTypes actNodeType = node.NodeType;
				switch(actNodeType)
				{
                    case NodeTypes.UserRemoteMachineUserGroupMappingNode :
                    {
                        // For the machine mapping, the update script removes all machine mappings
                        // of each modified user, and the rows collected in connectTable then
                        // insert the new ones.
                        ScriptDataTable deletePage   = new ScriptDataTable();
                        deletePage.ScriptAddNew      = null;
                        deletePage.ScriptUpdate      = new string [] {"SQL | DELETE * FROM TusrGroupConnections WHERE UserID = $ID | null-transact "
                                                                    };
                        deletePage.ScriptDelete      = null;
                        deletePage.Table             = elements;

                        DataTable connectTable       = new DataTable();
                        connectTable.Columns.Add( new DataColumn( "UserGroupID" , Type.GetType( "System.Int32" ) ) );
                        connectTable.Columns.Add( new DataColumn( "Machine" , Type.GetType( "System.String" ) ) );
                        connectTable.Columns.Add( new DataColumn( "UserID" , Type.GetType( "System.Int32" ) ) );
                        connectTable.Columns.Add( new DataColumn( "Checksum" , Type.GetType( "System.Int32" ) ) );
                        foreach ( DataRow r in elements.Rows )
                        {
                               if ( r.RowState == DataRowState.Modified )
                               {
                                   foreach ( DataColumn c in elements.Columns )
                                   {
                                       // Only non-zero cells become rows, because 0 is the
                                       // <default> option. User 12 with Pivot.PC1 = 4 gives
                                       // UserGroupID 4, Machine "@PC1" and the checksum input
                                       // "12@PC14".
                                       if ( c.ColumnName.StartsWith( "Pivot." ) && (int)r[ c.ColumnName ] != 0 )
                                       {
                                           DataRow dr      = connectTable.NewRow( );
                                           dr[ "UserGroupID" ]    = r[ c.ColumnName ];
                                           dr[ "UserID" ]         = r[ "ID" ];
                                           dr[ "Machine" ]        = "@" + c.ColumnName.Substring( "Pivot.".Length );
                                           dr[ "Checksum"]        = CryptString( r["ID"].ToString() + "@" + c.ColumnName.Substring( "Pivot.".Length ) + ( r[ c.ColumnName ].ToString() ));
                                           connectTable.Rows.Add( dr );
                                       }
                               }
                               }
                        }

                        ScriptDataTable connectListPage   = new ScriptDataTable();
                        connectListPage.ScriptAddNew      =new string [] {
                            "INSERTROW | TusrGroupConnections | @Schema | @ID |  | |  "};
                        connectListPage.ScriptUpdate      = null;
                            
                        connectListPage.ScriptDelete      = null;
                        connectListPage.Table             = connectTable;

                        _parentScriptEngine.SetParameterValue("@DataPageDelete"  , deletePage);
                        _parentScriptEngine.SetParameterValue("@DataPageAdd"  , connectListPage);

                        // Runs the schema read, then the delete page, then the add page. The
                        // deletes must run before the inserts, or the new mappings would be
                        // removed too.
                        string[]actCommands3 = new string[] {"READSCHEMA | Select * FROM TusrGroupConnections WHERE UserID = 0 | @Schema " ,
                                    "DATAPAGESCRIPT | @DataPageDelete","DATAPAGESCRIPT | @DataPageAdd" };


                        _parentScriptEngine.Command( actCommands3 ); 

                    }
                    break;

					case NodeTypes.UserGroupLevelNode :
					case NodeTypes.UserGroupRightNode :
					{
						_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);

                        //Add source project property if plug-ins are installed
                        _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);

						ScriptDataTable actUserDataPage = new ScriptDataTable();
						// The insert uses @ParentID for ParentID and stores the generated ID back
						// in the row. Deleting a user also deletes its machine mappings.
						actUserDataPage.ScriptAddNew     = new string [] {"INSERTROW | TusrUsers | @Schema | @ID | ID | ParentID | @ParentID ",
																 "SETROWVALUE | ID | @ID "};
						actUserDataPage.ScriptUpdate     = new string [] {"UPDATEROW | TusrUsers | @Schema | ID | ParentID | @ParentID | ID = $ID"};
                        actUserDataPage.ScriptDelete     = new string [] {"DELETEROW | TusrUsers | ID = $ID ",
                                                                           "SQL | DELETE * FROM TusrGroupConnections WHERE UserID = $ID  | Null-Transact "};
						actUserDataPage.Table            = elements;
						foreach ( DataRow dr in ( ( DataTable )elements ).Rows )
						{
							switch ( dr.RowState )
							{
                                case DataRowState.Added :
                                    // A non-empty PasswordCrypt is taken as an already encoded
                                    // value and copied into Password unchanged. Otherwise, a
                                    // non-empty Password is replaced by the decimal text of
                                    // CryptString, so the database receives the encoded value.
                                    if ( dr.Table.Columns.Contains( "PasswordCrypt" ) && dr[ "PasswordCrypt" ] != DBNull.Value && !string.IsNullOrEmpty((string)dr["PasswordCrypt", DataRowVersion.Current]) )
                                    {
                                        dr[ "Password" ] = (string)dr[ "PasswordCrypt" , DataRowVersion.Current ];
                                        
                                    }
                                    else
                                    if ( dr[ "Password" ].ToString() != "" )
                                    {
                                        string pw = (string)dr[ "Password" , DataRowVersion.Current ];
                                        dr[ "Password" ] = CryptString( pw ).ToString();
                                    }
                                    // The checksum covers Name, the stored Password, Code and
                                    // ParentID. It is computed after the password step so it
                                    // matches what is written: "op", "123", "" and "3" give the
                                    // input "op1233".
                                    string checksumStr = dr[ "Name" ].ToString() + dr[ "Password" ].ToString() + dr[ "Code" ].ToString() + dr[ "ParentID" ].ToString();
                                    int theChecksum = CryptString( checksumStr);
                                    // Written only when different, so an unchanged checksum leaves
                                    // the cell alone.
                                    if((int)dr[ "Checksum" ] != theChecksum)
                                    {   
                                        dr[ "Checksum"  ] = theChecksum;
                                          
                                    }

                                    break;

								// A modified row encodes Password only when it differs from the
								// original, so an unchanged encoded value is not encoded a second
								// time.
								case DataRowState.Modified :
									if ( dr.Table.Columns.Contains( "PasswordCrypt" ) && dr[ "PasswordCrypt" ] != DBNull.Value && !string.IsNullOrEmpty((string)dr["PasswordCrypt", DataRowVersion.Current]))
									{
										dr[ "Password" ] = (string)dr[ "PasswordCrypt" , DataRowVersion.Current ]; 
									}
									else
									if ( !object.Equals( dr[ "Password" , DataRowVersion.Original ] , dr[ "Password" , DataRowVersion.Current ] ) )
									{
										string pw = (string)dr[ "Password" , DataRowVersion.Current ];
										dr[ "Password" ] = CryptString( pw ).ToString();
									}
									string checksumStr1 = dr[ "Name" ].ToString() + dr[ "Password" ].ToString() + dr[ "Code" ].ToString() + dr[ "ParentID" ].ToString();
									int theChecksum1 = CryptString( checksumStr1);
						            if((int)dr[ "Checksum" ] != theChecksum1)
									{   
										dr[ "Checksum"  ] = theChecksum1;
                                          
									}
									break;
							}
						}
						_parentScriptEngine.SetParameterValue("@ParentID", node.DBParameters[ "ID" ].Value );
						_parentScriptEngine.SetParameterValue("@DataPage", actUserDataPage );
						string[]actCommands = new string[] {"READSCHEMA | Select * FROM TusrUsers WHERE ID = 0 | @Schema " ,
																"DATAPAGESCRIPT | @DataPage"};								
						_parentScriptEngine.Command( actCommands );
					}
						break;

					case NodeTypes.UserForbiddenPasswordsNode :
					{
						_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);

                        //Add source project property if plug-ins are installed
                        _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);

						ScriptDataTable actLockPwDataPage = new ScriptDataTable();
						// Rows are matched by password text. An update locates its row by
						// $OriginalPassword, the value loaded into the alias column in
						// GetElements.
						actLockPwDataPage.ScriptAddNew     = new string [] {String.Format("SQL | INSERT INTO TusrBadPasswords ([Password], [{0}], [{1}]) VALUES ( '$Password', '${0}', ${1} )", "PlugInOptions", "PlugInSourceProjectID")};
						actLockPwDataPage.ScriptUpdate     = new string [] {String.Format("SQL | UPDATE TusrBadPasswords SET [Password] = '$Password' , [{0}] = '${0}'  , [{1}] = ${1} WHERE [Password] = '$OriginalPassword' ", "PlugInOptions", "PlugInSourceProjectID")};
						actLockPwDataPage.ScriptDelete     = new string [] {"SQL | DELETE * FROM TusrBadPasswords WHERE [Password] = '$Password' "};
						actLockPwDataPage.Table            = elements;

						_parentScriptEngine.SetParameterValue("@DataPage", actLockPwDataPage );
						string[]actCommands = new string[] {"DATAPAGESCRIPT | @DataPage"};								
					  
						_parentScriptEngine.Command( actCommands );
					}
						break;
					
					case  NodeTypes.UserRightsNode :
					{
						// Only rows in Added state go into addedOrModified, collected before the
						// script runs. The connection pass below uses this list to write
						// connections for new rights.
						List<DataRow> addedOrModified = new List<DataRow>();
						foreach ( DataRow dr in ( ( DataTable )elements ).Rows )
						{
							if ( dr.RowState == DataRowState.Added )
							{
								addedOrModified.Add( dr );
							}
						}

						_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);

                        //Add source project property if plug-ins are installed
                        _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);
                        LocalizedTextsSQL_Helper localizedTextsSQLHelper		= _parentScriptEngine.GetLocalizedTextsSQL_Helper();
						Tuple<string , string> actLanguageStrings				= localizedTextsSQLHelper.GetSQL_Insert(  );

						ScriptDataTable actRightDataPage = new ScriptDataTable();
						// The insert adds the row and keeps its ID, then reads the name into
						// @RightName. FEEDBACK GenerateChecksumRight lets
						// ScriptEngineFeedbackEvent compute @RightChecksum from @ID and @RightName
						// before the checksum UPDATE. A text row is then created under the
						// TidxGroups row whose Type is -41 and linked through TextID.
						actRightDataPage.ScriptAddNew     = new string [] {"INSERTROW | TusrRights | @Schema | @ID | ID | | ",
                                            "SETROWVALUE | ID | @ID ",
                                            "READROWVALUE | Name | @RightName | C ",
                                            "FEEDBACK | GenerateChecksumRight ",
                                            "SQL | Update TusrRights SET Checksum = @RightChecksum WHERE ID = @ID ",
                                            "SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -41 | @TextGroupID ",
                                            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + actLanguageStrings.Item1 + 
                                                                                        " , ParamNames, PlugInOptions ) VALUES (@TextGroupID , '$Name' , " + actLanguageStrings.Item2 + 
                                                                                        " , '$ParamNames', '$PlugInOptions' ) | @NewTextID ",
                                            "SQL | UPDATE TusrRights SET TextID = @NewTextID WHERE TusrRights.ID = @ID ", 
                                            "SETROWVALUE | TextID | @NewTextID " };
						// The update reads ID and name into @ID and @RightName for the same
						// FEEDBACK checksum, then updates the linked text row.
						actRightDataPage.ScriptUpdate     = new string [] {"UPDATEROW | TusrRights | @Schema | ID | | | ID = $ID", 
                                                                         "READROWVALUE | Name | @RightName | C ", 
                                                                         "READROWVALUE | ID | @ID | C ", 
                                                                         "FEEDBACK | GenerateChecksumRight ",
                                                                         "SQL | Update TusrRights SET Checksum = @RightChecksum WHERE ID = @ID ", 
                                                                         "SQL | Update TidxTexts SET TidxTexts.Name = '$Name' , " + localizedTextsSQLHelper.GetSQL_Update() + " , TidxTexts.ParamNames = '$ParamNames', TidxTexts.PlugInOptions = '$PlugInOptions'  WHERE ID = $TextID " };
						// The delete removes the right, its text and its group connections.
						actRightDataPage.ScriptDelete     = new string [] {"DELETEROW | TusrRights | ID = $ID ", "SQL | DELETE * FROM TidxTexts WHERE ID = $TextID ", 
                                                                          "SQL | DELETE * FROM TusrConnections WHERE RightID = $ID | Null-Transact "};
				  
						actRightDataPage.Table            = elements;

						string[]actCommands = new string[] {"READSCHEMA | Select * FROM TusrRights WHERE ID = 0 | @Schema " ,
																"DATAPAGESCRIPT | @DataPage"};

						_parentScriptEngine.SetParameterValue("@DataPage", actRightDataPage );
						// Connections are written only after the rights batch succeeds; by then
						// SETROWVALUE has written each new right's ID into its row.
						if (_parentScriptEngine.Command( actCommands ))
						{
							foreach ( DataRow dr in ( ( DataTable )elements ).Rows )
							{
								_parentScriptEngine.Reset();
								GroupToElementsConnections actConnections = ( GroupToElementsConnections )dr[ "Groups" ];
								// && binds tighter than ||, so the test reads CollectionChanged()
								// or (new right and some group connected). A new right with no
								// group ticked writes nothing.
								if(actConnections.CollectionChanged() || addedOrModified.Contains( dr ) && IsAnyGroupToElementsConnectionConnected( actConnections ) )
								{
									// Builds one insert row per connected group. Group 3 and right
									// 7 give the checksum input "37", the same group-then-right
									// order that SetParameter uses.
									DataTable actConnectionTable = actConnections.GenerateScriptAddDataTable( "UserGroupID" );
									foreach ( DataRow actDataRow in actConnectionTable.Rows )
									{
										actDataRow[ "RightID" ] = ( int )dr[ "ID" ];
										actDataRow[ "Checksum" ] = CryptString( actDataRow[ "UserGroupID" ].ToString() + actDataRow[ "RightID" ].ToString() );
									}
									actRightDataPage = new ScriptDataTable();
									actRightDataPage.ScriptAddNew    = new string [] {"INSERTROW | TusrConnections | @ConnectionSchema | @ID | | | "};
									actRightDataPage.Table           = actConnectionTable;

									_parentScriptEngine.SetParameterValue("@ID", ( int)dr[ "ID" ] );
									_parentScriptEngine.SetParameterValue("@RightDataPage", actRightDataPage );

									// Deletes every connection of the right, then inserts the
									// current set.
									actCommands = new string[] {"SQL | DELETE * FROM TusrConnections WHERE RightID = @ID | Null-Transact " ,
																   "READSCHEMA | Select * FROM TusrConnections WHERE UserGroupID = 0 | @ConnectionSchema ",
																   "DATAPAGESCRIPT | @RightDataPage "};
									_parentScriptEngine.Command( actCommands );
								}
							}
						}
					}
						break;
				}
            }
        }


		/// <summary>
		/// Returns true as soon as one connection is flagged connected, and false for an empty set.
		/// </summary>
		private bool IsAnyGroupToElementsConnectionConnected( GroupToElementsConnections groupToElementsConnections )
		{
			foreach ( GroupToElementConnection conn in groupToElementsConnections )
			{
				if ( conn.Connected )
				{
					return true;
				}
			}
			return false;
		}
	}
}
