using System;
using System.Data;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.XML
{
	/// <summary>
	/// Zusammenfassung für RightSelectionSystem.
	/// </summary>
	internal class RightSelectionSystem : SystemBase, ISystem
	{
		private const string ROOTNODE_KEY = "MainRightSelection";

		private DBConnectXML _dbConnect = null;

        #region construction
        public override SystemTypes SystemType
		{
            get
            {
                return SystemTypes.RightSelectionSystem;
			}
		}

		/// <summary>
		/// Hidden in the project tree. It only provides the rights list to other editors.
		/// </summary>
		public override bool IsVisible
		{
			get
			{
				return false;
			}
		}

        public RightSelectionSystem( DBConnectXML dbConnect )
		{
			_dbConnect = dbConnect;
            _resTexts = new ResourceHelper( "Resources.Security", _dbConnect.ProjectInfo.LCID );
            //create root node
			_systemRoot = new RootNode( SystemType, "RightSelectionSystem", ROOTNODE_KEY );
		}
		#endregion

        #region init
		/// <summary>
		/// initialize only a group nodes
		/// </summary>
		public override void InitializeGroups()
		{
			return;
		}
		#endregion
		
		#region node access
		  
		/// <summary>
		/// Add a node
		/// </summary>
        public override Node AddNode( string parentkey )
		{
		    return null;
		}

		 
		public override bool RemoveNode( string key )
		{
			return false;
		}
		#endregion

		#region parameter access
	  
		/// <summary>
		/// Get the system node parameter. The objects must dispose after use !
		/// </summary>
		/// <returns>the parameter dataset</returns>
		protected override EditorTable GetParameter( Node node )
		{
		    return null;
		}

        protected override void SetParameter( Node node, EditorTable parameter )
		{
		}

		#endregion

		#region groups access
       
		/// <summary>
		/// Get the selected sub groups. The objects must dispose after use !
		/// </summary>
		/// <param name="node">selected Node</param>
		/// <returns>always null</returns>

		protected override EditorTable GetSubGroups( Node node )
		{
			EditorTable groups = null;
			switch( node.NodeType )
			{
				default:
					groups = null;
					break;
			}

            return groups;
		}

        /// <summary>
        /// Sets the groups back to the system node. The objects will be disposed at the calling function !
        /// </summary>
        /// <param name="node">selected node</param>
        /// <param name="groups">each row a single group
        /// </param>
       
	  	protected override void SetSubGroups( Node node, EditorTable groups )
		{
			if( groups != null )
			{
				switch( node.NodeType )
				{
					default:
						break;
				}
			}
	    }

		#endregion

		#region elements access
	   
		private ConfigurationDictionary GetElementsConfiguration( Node node )
        {
			ConfigurationDictionary config = new ConfigurationDictionary( _resTexts );

			// Only the SecurityGroups view gets columns; everything else gets an empty
			// configuration.
			if( node.NodeType == NodeTypes.SecurityGroups )
			{
                config.AddVisibleConfigurationEntry("Name", FieldType.String, "Right.Column.Name");
                config.AddInvisibleConfigurationEntry("UniqueDataRow");
			}
			return config;
        }

		/// <summary>
		/// Gets the parameter node statemment. 
		/// </summary>
		/// <param name="node">selected node</param>
		/// <returns>EditorTable a DataTable with the rights of the user system
		/// </returns>
		  
		protected override EditorTable GetElements( Node node)
		{
			EditorTable elements = null;
			switch( node.NodeType )
			{
				case NodeTypes.SecurityGroups:
                    // Reads the rights defined in the user system. The table is view-only, so
                    // SetElements never writes back.
                    string usersXpath = "/child::MelveLorProjectFile/child::UserSystem/child::Rights/child::Right";
                    elements = _dbConnect.GetFilledEditorTableFromXPath("Right", usersXpath);
                    elements.Columns["Name"].Unique = true;
                    // The comment column is removed, so Cmt must exist in the table or Remove
                    // throws.
                    elements.Columns.Remove("Cmt");
                    elements.Configuration = this.GetElementsConfiguration(node);
                    elements.Functions = EditFunctions.View;
					break;
			}
	  		
			return elements;
		}

		/// <summary>
		/// Sets the editor table back to the system node. The editor table will be disposed at the calling function !
		/// </summary>
		/// <param name="node">selected node</param>
        /// <param name="groups">
        /// </param>
	 
		protected override void SetElements( Node node, EditorTable elements )
		{
			if( elements != null )
			{
				switch( node.NodeType )
				{
					default:
						break;
				}
            }
		}

		#endregion
    }
}
