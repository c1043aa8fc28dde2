/*
 * Presents the recipe section of an XML project database as a tree of nodes and as editable
 * tables, and writes edits back to the XML. InitializeGroups builds one recipe-group node under
 * the root and one node per Recipe element, and AddNode, RemoveNode and SetParameter call it first
 * when it has not run yet. AddNode, RemoveRecipe and SetParameter each wrap their XML changes in a
 * DBConnectXML transaction: it is committed after ValidateSubNode and the tree updates succeed,
 * and rolled back when an exception is caught. The Get methods read XML into EditorTables, unpack
 * the Options integer into three virtual boolean columns and call AcceptChanges; the Set methods
 * act on the rows that changed, pack Options again and write through XMLHelper or SetDataTable. A
 * recipe's name links it to SubRecipe elements through their Type attribute, so renaming or
 * removing a recipe updates or deletes those references as well.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.XML
{
	/// <summary>
	/// Zusammenfassung für RecipeSystem.
	/// </summary>
	internal class RecipeSystem : SystemBase, ISystem
	{
		/// <summary>
		/// Key of the root node; the recipe-group node is created with this key as its parent.
		/// </summary>
		private const string ROOTNODE_KEY = "MainRecipe";

		/// <summary>
		/// Connection that supplies the project XML document, the namespace manager, transactions
		/// and the table helpers used by every method.
		/// </summary>
		private DBConnectXML _dbConnect = null;

        /// <summary>
        /// Maps parameter names to CLR types for XMLHelper.ReadParameters when recipe nodes are
        /// built. It is filled only in InitializeGroups, and only when a Recipes element exists;
        /// AddNode reuses it.
        /// </summary>
        private Hashtable _specialRecipeNodeTypes; //Hashtable Properties

        /// <summary>
        /// Counter behind the tree keys "Recipe0", "Recipe1" and so on. It only grows, so a key is
        /// never handed out twice by one instance, even after a recipe is removed.
        /// </summary>
        private Int32 _recipeID = 0; //counter, to make the recipe key unique

		#region construction
		/// <summary>
		/// Receives the shared connection and builds the localized texts and the root node. No XML
		/// is read here; that waits for InitializeGroups.
		/// </summary>
		public RecipeSystem( DBConnectXML dbConnect )
		{
			_dbConnect = dbConnect;
            // Texts are loaded for the project's LCID, so every caption and default name produced
            // later follows the project language.
            _resTexts = new ResourceHelper("Resources.Recipe", _dbConnect.ProjectInfo.LCID);

            //create root node
            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            // Symbol names for the closed and open states; the recipe-group node uses the same
            // pair.
            _systemRoot.Symbol = "RecipeSystem closed";
            _systemRoot.SymbolSelected = "RecipeSystem open";
		}

		#endregion
		/// <summary>
		/// Tags every node and node event this class creates, so the receivers can tell which
		/// system sent them.
		/// </summary>
		public override SystemTypes SystemType
		{
			get
			{
				return SystemTypes.RecipeSystem;
			}
		}

		#region init
		/// <summary>
		/// initialize only a group nodes
		/// </summary>
		public override void InitializeGroups()
		{
			// was ever initialized
			if( _initialized )
			{	// only for fastest possible access
				// Later calls return at once, so the tree is built only once per instance, even
				// though several entry points call this method.
				return;	// quit function
			}

			#region Create Recipe and SubRecipe Node
			// The recipe-group node passes "Recipes" where recipe nodes pass their own key, and
			// recipe nodes pass "Recipes" where this node passes the root key. AddNode looks the
			// parent up by that value.
			Node recipeNode = new Node( SystemTypes.RecipeSystem, NodeTypes.RecipeGroup, _resTexts.GetText("DefinitionNode.Recipes"), "Recipes", ROOTNODE_KEY );
			recipeNode.Symbol = "RecipeSystem closed";
			recipeNode.SymbolSelected = "RecipeSystem open";
			// Only Add is offered on the group. New recipes come through AddNode, which acts only
			// on a RecipeGroup parent.
			recipeNode.Functions = EditFunctions.Add;
			_systemRoot.AddSubNode( recipeNode );

            //Get Recipes Node from the ProjectDB
            XPathNavigator recipeNavi = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode( "/child::MelveLorProjectFile/child::RecipeSystem/child::Recipes", _dbConnect.NamespaceManager );

			// With no Recipes element in the file, no recipe nodes are built and the type map
			// stays unset. The group node still exists, and _initialized is still set.
			if( recipeNavi != null )
			{
                //Create SpecialNodeTypes Hashtable
                this._specialRecipeNodeTypes = new Hashtable();
                // Attribute values under these names are read with the listed types. "Options"
                // must come back as an int, because GetParameter later casts it to Int32.
                _specialRecipeNodeTypes.Add("StandardValue", typeof(double));
                _specialRecipeNodeTypes.Add("SaveSubRecipes", typeof(int));
                _specialRecipeNodeTypes.Add("On", typeof(bool));
                _specialRecipeNodeTypes.Add("SaveChanges", typeof(bool));
                _specialRecipeNodeTypes.Add("CryptEngine", typeof(bool));
                _specialRecipeNodeTypes.Add("Options", typeof(int));

                // Only direct Recipe children in the project namespace are taken; they are visited
                // in document order.
                XPathNodeIterator recipeNodes = recipeNavi.SelectChildren( "Recipe", _dbConnect.NameSpace );
                while (recipeNodes.MoveNext())
                {
                    // An empty namespace URI selects the unqualified attribute. If the attribute
                    // is missing, XPathNavigator returns an empty string, and the node text is
                    // then empty.
                    string name = recipeNodes.Current.GetAttribute("Name", "");
                    
                    //Create Node
                    string key = "Recipe" + this._recipeID++;
                    // The tree key comes from the counter, not from the name, so renaming a recipe
                    // never changes its key.
                    Node recipeTypeNode = new Node(SystemType, NodeTypes.Recipe, name, key, "Recipes");
                    recipeTypeNode.Symbol = "RecipeRecipe";
                    // Recipe nodes offer Delete and Rename, matching the nodes that AddNode
                    // creates.
                    recipeTypeNode.Functions = EditFunctions.Delete | EditFunctions.Rename;
                    recipeTypeNode.DBParameters.TranslationBaseName = "Recipe.Parameter";

                    //Add Parameter to the Node
                    XMLHelper.ReadParameters(recipeTypeNode.DBParameters, recipeNodes.Current, _specialRecipeNodeTypes);

                    //Add Node to the system root
                    _systemRoot.AddSubNode(recipeTypeNode);
                }
            }
			#endregion
			// Set only after the loop finishes, so an exception while reading leaves the class
			// uninitialized and a later call tries again.
			_initialized = true;					// finished initialize
		}
		#endregion

		#region node access
		/// <summary>
		/// Add a node
		/// </summary>
		/// <param name="parentkey"></param>
		/// <returns></returns>
		public override Node AddNode( string parentkey )
		{
			// was ever initialized
			if( !_initialized )
			{	// groups must be initialized
				// Builds the tree first if needed, so FlatNodes already holds the "Recipes" parent
				// the lookup below expects.
				InitializeGroups();   // initialize
			}
			Node namedNode = null;
			// Looks the parent up by key in the flat index of the whole tree.
			Node parentNode = _systemRoot.FlatNodes[parentkey];
			string xPathBase = null;
			// Only a recipe-group parent creates anything. For any other parent type no
			// transaction is opened and null is returned.
			if (parentNode.NodeType == NodeTypes.RecipeGroup)
			{
				//Begin Transaction
                xPathBase = "/child::MelveLorProjectFile/child::RecipeSystem";
                // The transaction covers the whole RecipeSystem element. Every path out of this
                // block either commits it or rolls it back.
                _dbConnect.BeginTransaction(xPathBase);

                //Check for the Recipes Node
				try
				{
                    // Called with the parent path and "Recipes" before that element is selected
                    // below and used to append the new recipe.
                    _dbConnect.GgfCreateNode( xPathBase, "Recipes");

                    //Get the New Name
                    string name = _dbConnect.CreateNewGroupName(_resTexts.GetText("Recipe.New"), xPathBase + "/child::Recipes");

                    //Insert Name
                    XmlElement newElement = _dbConnect.ProjectDB.CreateElement("Recipe", _dbConnect.NameSpace);
                    // Only the Name attribute is written here. ReadParameters below picks up
                    // whatever else the element holds after validation.
                    newElement.SetAttribute("Name", name);
                    
                    XmlNode RecipesNode = _dbConnect.ProjectDB.SelectSingleNode(xPathBase + "/child::Recipes" ,_dbConnect.NamespaceManager);
                    // Appended as the last child, so the new recipe comes after the existing ones
                    // in document order.
                    RecipesNode.AppendChild(newElement);
					
					//Write changes
					_dbConnect.XmlDBManger.ValidateSubNode( xPathBase, null );

                    
                    //Add Node to Tree
                    string text = name;
                    // Uses the same key scheme as InitializeGroups, so keys stay unique across
                    // loaded and added recipes.
                    string key = "Recipe" + this._recipeID++;
                    namedNode = new Node(SystemType, NodeTypes.Recipe, text, key, "Recipes");
                    namedNode.Symbol = "RecipeRecipe";
                    namedNode.Functions = EditFunctions.Delete | EditFunctions.Rename;
                    namedNode.DBParameters.TranslationBaseName = "Recipe.Parameter";

                    //Add Parameter to the Node
                    XMLHelper.ReadParameters(namedNode.DBParameters, newElement.CreateNavigator(), this._specialRecipeNodeTypes);
                    // This is the last step in the try block, so any earlier failure leaves the
                    // tree unchanged while the XML change is rolled back.
                    _systemRoot.AddSubNode( namedNode );
				}
				catch( Exception ex )
				{
					// On any exception the XML is rolled back and the caller gets null.
					// SetSubGroups skips the row in that case.
					_dbConnect.EndTransaction( xPathBase, false );
                    return null;	// quit function
                }

				_dbConnect.EndTransaction( xPathBase, true );
            }
            
			// Null when the parent is not a recipe group; otherwise the new node, whose tree entry
			// is already added.
			return namedNode;
		}


		/// <summary>
		/// Removes only Recipe nodes and returns false for every other node type. No event is
		/// raised on this path; SetSubGroups calls RemoveRecipe with events on.
		/// </summary>
		public override bool RemoveNode( string key )
		{
			// was ever initialized
			if( !_initialized )
			{	// groups must be initialized
				InitializeGroups();   // initialize
			}

			// The key must exist in FlatNodes. The lookup runs only after the lazy initialization
			// above.
			Node node = _systemRoot.FlatNodes[key];
			if( node.NodeType == NodeTypes.Recipe )
            {
                return RemoveRecipe( node, false );
            }
			return false;
		}

        /// <summary>
        /// Remowe a recipe from the projekt db and eventualy raise an event
        /// </summary>
        /// <param name="node">recipe node</param>
        /// <param name="withEvent">raise event if true</param>
        /// <returns>true if succeded</returns>
        private bool RemoveRecipe(Node node, bool withEvent)
        {
            if (node != null)
            {
                // The XPath is taken from the node's name before anything is deleted.
                string nodeXPath = this.GetXPath(node);

                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::RecipeSystem");

                try
                {
                    //Delete the Recipe
                    XPathNavigator delNode = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(nodeXPath, _dbConnect.NamespaceManager);
                    // A recipe element that cannot be found is not treated as an error; the
                    // subrecipe cleanup and the tree removal still run.
                    if (delNode != null)
                    {
                        delNode.DeleteSelf();
                    }

                    //Delete all subrecipes
                    foreach (XmlNode subNode in _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::RecipeSystem/descendant::SubRecipe[@Type='" + node.DBParameters["Name"].Value?.ToString() + "']"))
                    {
                        subNode.CreateNavigator().DeleteSelf();
                    }

                    //Write changes
                    _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::RecipeSystem", null);
                    
                    //Raise the event
                    if (withEvent)
                    {
                        // The event is raised while the node is still in the tree, so handlers can
                        // still resolve node.Key.
                        this.OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, node.Key));
                    }

                    //Update node
                    _systemRoot.RemoveSubNode(node.Key);
                }
                catch (Exception ex)
                {
                    // On any failure the XML deletions are rolled back and false is returned. The
                    // tree node may then remain.
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::RecipeSystem", false);
                    return false;
                }

                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::RecipeSystem", true);
            }

            return true;
        }
		#endregion

		#region elements
		/// <summary>
		/// Loads the Items/Item rows of one recipe as a table named "RecipeItem", which is the same
		/// name SetElements uses when writing back. Returns null for any node that is not a recipe.
		/// </summary>
		private EditorTable GetItems( Node recipeNode )
		{
			if( recipeNode.NodeType == NodeTypes.Recipe )
			{
                //Create Items EditorTabel
                EditorTable recipeItems = _dbConnect.GetFilledEditorTableFromXPath("RecipeItem", GetXPath(recipeNode) + "/child::Items/child::Item");
				// Makes the table itself reject two items with the same Name.
				recipeItems.Columns[ "Name" ].Unique = true;
				return recipeItems;
			}
			return null;
		}

        /// <summary>
        /// Loads the SubRecipes/SubRecipe rows of one recipe. The node is looked up again by key,
        /// so the tree's own instance is used for the path.
        /// </summary>
        private EditorTable GetSubRecipes(Node recipeNode)
        {
            if (recipeNode.NodeType == NodeTypes.Recipe)
            {
                //Create Items EditorTabel
                EditorTable subRecipeItems = _dbConnect.GetFilledEditorTableFromXPath("SubRecipe", GetXPath(this._systemRoot.FlatNodes[recipeNode.Key]) + "/child::SubRecipes/child::SubRecipe");
                // Each recipe type can appear only once as a subrecipe. SetSubGroups also writes
                // this table back keyed on "Type".
                subRecipeItems.Columns["Type"].Unique = true;
                return subRecipeItems;
            }
            return null;
        }

        /// <summary>
        /// Builds the XPath of a recipe element from its full name. It returns null for a
        /// non-recipe node, or when the name splits on '.' into more than one part.
        /// </summary>
        private string GetXPath(Node recipeNode)
        {
            //Is a Recipe
            if (recipeNode.NodeType == NodeTypes.Recipe)
            {
                //Get the Name
                string name = _dbConnect.GetFullName(this, recipeNode);

                //To get a node from the project db we need a XPath
                string xPath = "/child::MelveLorProjectFile/child::RecipeSystem";
                // Example: the full name "Bake" gives one part and the path
                // .../child::Recipes/child::Recipe[@Name='Bake']; "A.B" gives two parts and null.
                string[] names = name.Split('.');
                if (names.Length != 1)
                {
                    return null;
                }

                //Create the XPath
                xPath += "/child::Recipes/child::Recipe[@Name='" + names[0] + "']";
                return xPath;
            }
            return null;
        }
		#endregion

		#region configuration
		/// <summary>
		/// Describes the editor columns for a node type. Only Recipe gets entries; the other listed
		/// types, and any type not listed, get an empty dictionary.
		/// </summary>
		private ConfigurationDictionary GetGroupsConfiguration( NodeTypes nodeType )
		{
			ConfigurationDictionary config = new ConfigurationDictionary( _resTexts );

			switch( nodeType )
			{				
                case NodeTypes.Recipe:
                    // The invisible entries carry "UniqueDataRow" and the packed "Options"
                    // integer; the editor works on the three virtual boolean columns instead of
                    // "Options".
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    config.AddInvisibleConfigurationEntry("Options");//Special

                    // Name is the frozen first column. Its invalid inputs come from the
                    // variable-name list for this system and node type.
                    ConfigurationEntry nameConfig = config.AddVisibleConfigurationEntry("Name", FieldType.String, "Recipe.Parameter.Name");
                    nameConfig.FrozenColumnIndex = 1;
                    nameConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(
                        InvalidInputs.InvalidInputFileType.VariableNames,
                        SystemTypes.RecipeSystem,
                        nodeType,
                        false,
                        nameConfig.ClipboardName,
                        -1
                    );
                    config.AddVisibleConfigurationEntry("Cmt", FieldType.String, "Recipe.Parameter.Comment");
                    config.AddInvisibleConfigurationEntry("CryptEngine");
                    config.AddVisibleConfigurationEntry("On", FieldType.Boolean, "Recipe.Parameter.Enabled");
                    config.AddVisibleConfigurationEntry("Extension", FieldType.String, "Recipe.Parameter.FileExtension");
                    config.AddVisibleConfigurationEntry("Path", FieldType.String, "Recipe.Parameter.FilePath");
                    config.AddVisibleConfigurationEntry("SaveChanges", FieldType.Boolean, "Recipe.Parameter.SaveChanges");
                    config.AddVisibleConfigurationEntry("SaveSubRecipes", FieldType.Boolean, "Recipe.Parameter.SaveSubRecipes");

                    // StandardValue is registered and then hidden. SetSubGroups copies only
                    // visible columns, columns with a ClipboardName or columns without an entry,
                    // so a hidden entry is skipped there unless it has a ClipboardName.
                    ConfigurationEntry standardValueConfig = config.AddVisibleConfigurationEntry("StandardValue", FieldType.Float, "Recipe.Parameter.StandardValue");
                    standardValueConfig.Visible = false;

                    config.AddVisibleConfigurationEntry("ItmDescription", FieldType.VariableName, "Recipe.Parameter.VarDescription");
                    config.AddVisibleConfigurationEntry("ItmLoad", FieldType.VariableName, "Recipe.Parameter.VarLoad");
                    config.AddVisibleConfigurationEntry("ItmRead", FieldType.VariableName, "Recipe.Parameter.VarRead");
                    config.AddVisibleConfigurationEntry("ItmRecipeName", FieldType.VariableName, "Recipe.Parameter.VarRecipeName");
                    config.AddVisibleConfigurationEntry("ItmSave", FieldType.VariableName, "Recipe.Parameter.VarSave");
                    // These three entries are the virtual columns that hold indices 0, 1 and 2 of
                    // "Options"; their translation keys carry the same index.
                    config.AddVisibleConfigurationEntry("WriteChangedValuesDirect", FieldType.Boolean, "Recipe.Parameter.Options.0");
                    config.AddVisibleConfigurationEntry("SaveChangedValuesDirect", FieldType.Boolean, "Recipe.Parameter.Options.1");
                    config.AddVisibleConfigurationEntry("SaveChangedVariablesKernelValuesDirect", FieldType.Boolean, "Recipe.Parameter.Options.2");
                    // Registered but hidden, so the same copy rule in SetSubGroups applies to it.
                    ConfigurationEntry soVarConf = config.AddVisibleConfigurationEntry("ItmSetValue", FieldType.VariableName, "Recipe.Parameter.VarSetValue");
                    soVarConf.Visible = false;
                    config.AddVisibleConfigurationEntry("ItmWrite", FieldType.VariableName, "Recipe.Parameter.VarWrite");
                    config.AddVisibleConfigurationEntry("MaxFiles", FieldType.Float, "Recipe.Parameter.MaxFiles");
                    break;

                case NodeTypes.RecipeGroup:
                    break;
				
                case NodeTypes.RecipeElements:
                    break;

                case NodeTypes.RecipeSubRecipe:
                    break;

                case NodeTypes.RecipeStructureColumn:
                    break;
			}		
	
			return config;
		}
		#endregion

		#region parameter access
		/// <summary>
		/// Get the system node parameter. The objects must dispose after use !
		/// </summary>
		/// <returns>the parameter dataset</returns>
		protected override EditorTable GetParameter( Node node )
		{
			// Stays null for a null node or any non-recipe node; the caller must handle that.
			EditorTable parameter = null;
			if( node != null )
			{
                //get configuration
                ConfigurationDictionary config = this.GetGroupsConfiguration(node.NodeType);

				#region parameter of system node
				switch( node.NodeType )
				{
					case NodeTypes.Recipe:
						//fill parameter
						parameter = new EditorTable();

                        //GetPath
                        string path = this.GetXPath(node);

                        //get the recipe element from the project db
                        XPathNavigator recipeNavi = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(path, _dbConnect.NamespaceManager);

						// A local type map, so this method does not depend on the map that
						// InitializeGroups fills.
						Hashtable specialRecipeColumnTypes = new Hashtable();
						specialRecipeColumnTypes.Add("StandardValue", typeof(double));
                        specialRecipeColumnTypes.Add("SaveSubRecipes", typeof(bool));
                        specialRecipeColumnTypes.Add("On", typeof(bool));
                        specialRecipeColumnTypes.Add("SaveChanges", typeof(bool));
                        specialRecipeColumnTypes.Add("CryptEngine", typeof(bool));
                        specialRecipeColumnTypes.Add("Options", typeof(int));

                        //Add Parameter
                        XMLHelper.ReadParameters(parameter, recipeNavi, specialRecipeColumnTypes);

                        //Set some Properties for the Recipe EditorTable
                        parameter.Configuration = config;
                        parameter.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode";
                        parameter.Symbol = "RecipeRecipe";
                        parameter.Caption = _resTexts.GetText("Recipes.Caption");
                        parameter.CaptionItems = _resTexts.GetText("Recipe.Caption");

                        //Add Virtuall columns
                        parameter.Columns.Add("WriteChangedValuesDirect", typeof(bool)).DefaultValue = false;
                        parameter.Columns.Add("SaveChangedValuesDirect", typeof(bool)).DefaultValue = false;
                        parameter.Columns.Add("SaveChangedVariablesKernelValuesDirect", typeof(bool)).DefaultValue = false;

                        //set the option bits of the DataRow
                        DataRow recipeRow = parameter.Rows[0];
                        // The cast needs "Options" to be typed as an int, which the type map above
                        // ensures.
                        int recipeOptions = (Int32)recipeRow[ "Options" ];

                        recipeRow[ "WriteChangedValuesDirect" ]	= BlobModeHelper.GetBlobModeBit( recipeOptions, 0 );
                        recipeRow[ "SaveChangedValuesDirect" ]	= BlobModeHelper.GetBlobModeBit( recipeOptions, 1 );
                        recipeRow[ "SaveChangedVariablesKernelValuesDirect" ]	= BlobModeHelper.GetBlobModeBit( recipeOptions, 2 );
                        // The table starts Unchanged, so later edits mark the row Modified.
                        // SetParameter and SetSubGroups rely on that.
                        parameter.AcceptChanges();
                        break;
					default:
						{
							parameter = null;
						}
						break;
				}
				#endregion
            }

			#region some common initialization
			if( parameter != null )
			{
                // Every returned table records the node it belongs to.
                parameter.ParentNode = node; ;
			}
			#endregion

			return parameter;
		}

		/// <summary>
		/// Writes one recipe's parameter row to its XML element, renames SubRecipe references when
		/// the name changes, and updates the tree text.
		/// </summary>
		protected override void SetParameter( Node node, EditorTable parameter )
		{
            //was ever initialized
            if (!this._initialized)
            {
                // Initializes the tree first, so nodes and keys exist before the write.
                this.InitializeGroups();   // initialize
            }

			Node accessNode = node;

			#region access check
			//access ?
			if( ( node.Functions & EditFunctions.Set ) == 0 )
			{	// may not write
				// Without the Set function the node's own pending changes are discarded and
				// nothing is written; the table passed in is left as it is.
				accessNode.RejectChanges();		// discard all changes
				return;	// quit function
			}
			#endregion

			#region set parameter to system dependent item
			//dependent item is my in system manager implemented
			DataRow newRow = parameter.Rows[0];
			if( node.NodeType == NodeTypes.Recipe )
			{
				#region convert blob options
				// Options is repacked only for a Modified row. Each line reads the value the
				// previous line stored, so all three bits end up in one integer.
				if( newRow.RowState == DataRowState.Modified )
				{	// row changed
					newRow[ "Options" ]	= BlobModeHelper.SetBlobModeBit( (int)newRow[ "Options" ], 0, (bool)newRow[ "WriteChangedValuesDirect" ] );
					newRow[ "Options" ]	= BlobModeHelper.SetBlobModeBit( (int)newRow[ "Options" ], 1, (bool)newRow[ "SaveChangedValuesDirect" ] );
					newRow[ "Options" ]	= BlobModeHelper.SetBlobModeBit( (int)newRow[ "Options" ], 2, (bool)newRow[ "SaveChangedVariablesKernelValuesDirect" ] );
				}
				#endregion

                //Get the XPath and the Recipes Node
                string recipeNodeXPath = this.GetXPath(accessNode);
                string recipeXPath = "/child::MelveLorProjectFile/child::RecipeSystem/child::Recipes";

                // This transaction is scoped to the Recipes element, a narrower path than AddNode
                // and RemoveRecipe use.
                _dbConnect.BeginTransaction(recipeXPath);
				try
				{
                    XmlNode recipeNode = _dbConnect.ProjectDB.SelectSingleNode(recipeNodeXPath, _dbConnect.NamespaceManager);

                    //Set the new Name to the node db strings
                    accessNode.DBParameters["Name"].Value = newRow["Name"];

                    //Rename the variable names in Recipesubs
                    if (accessNode.DBParameters["Name"].IsChanged)
                    {
                        //Get the Old and New name
                        string oldName = accessNode.DBParameters["Name"].OriginalValue.ToString();
                        string newName = accessNode.DBParameters["Name"].Value.ToString();

                        //the new name must be unique, but only in the parent node!!!!!!
                        if( recipeNode.ParentNode.SelectSingleNode("child::*[@Name='"+ newName +"']") != null )
                        {
                            throw new Exception("Definition already exists");
                        }

                        //Rename all Subrecipes
                        foreach (XmlNode subNode in _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::RecipeSystem/descendant::SubRecipe[@Type='"+ oldName +"']"))
                        {
                            subNode.Attributes["Type"].Value = newName;
                        }
                    }

                    //Write parameters
                    XMLHelper.WriteParameters(parameter, recipeNode);
			
					//Write changes
                    _dbConnect.XmlDBManger.ValidateSubNode(recipeXPath, null);

					// Node changes are committed only after validation succeeds; on failure,
					// RejectChanges in the catch undoes them.
					accessNode.ApplyChanges();					// sets all changes
					// rename node ?
					string newText = (string)newRow[ "Name" ];
					// The tree text and the AfterNodeUpdated event are updated only when the name
					// actually differs.
					if( node.Text != newText )
					{	// another name - rename the tree node
						node.Text = newText;
						OnAfterNodeUpdated( new NodeEventArgs( SystemType, node.Key ) );
					}
				}
				catch( Exception ex )
				{
					// Any failure, including the duplicate-name exception, rolls back the XML and
					// the node changes.
					_dbConnect.EndTransaction( recipeXPath, false );
					accessNode.RejectChanges();
					return;	// quit function
				}

                _dbConnect.EndTransaction(recipeXPath, true);
            }
			#endregion
		}
		#endregion

		#region groups access

		/// <summary>
		/// Get the selected sub groups. The objects must dispose after use !
		/// </summary>
		/// <param name="node">selected Node</param>
		/// <returns> EditorTable a Datatable with the columns
		///				- Type					    typeName if node is RecipeGroup
        ///				- Name                      recipeName if node is RecipeGroup
        ///				- Type                      subRecipeTypeName if node is SubRecipe
        ///				- Default                   Default if node is SubRecipe
        ///				- Item                      recipe item name if node is SubRecipe
		/// </returns>
		protected override EditorTable GetSubGroups( Node node )
		{
			// Stays null for RecipeSubRecipe and for any type without a case.
			EditorTable groups = null;
			
            //Get RecipeInfo
		    switch( node.NodeType )
			{
                case NodeTypes.RecipeGroup:
                    #region get Recipes
                    // Column types for the table of all recipes; "Options" must be an int for the
                    // cast in the loop below.
                    Hashtable recipeColumnTypes = new Hashtable();
                    recipeColumnTypes.Add("On", typeof(bool));
                    recipeColumnTypes.Add("StandardValue", typeof(double));
                    recipeColumnTypes.Add("SaveChanges", typeof(bool));
                    recipeColumnTypes.Add("SaveSubRecipes", typeof(bool));
                    recipeColumnTypes.Add("Options", typeof(int));

                    String selectPath = "/child::MelveLorProjectFile/child::RecipeSystem/child::Recipes/child::Recipe";
                    // One row for each Recipe element, in document order.
                    groups = _dbConnect.GetFilledEditorTableFromXPath("Recipe", selectPath, recipeColumnTypes, null, null);

                    //Set some Properties for Recipe EditotTable
                    groups.Columns["Name"].Unique = true;
                    // Uses the Recipe column configuration, so the grid shows the same columns as
                    // a single recipe's parameter page.
                    groups.Configuration = GetGroupsConfiguration(NodeTypes.Recipe);
                    groups.Functions = EditFunctions.Delete | EditFunctions.Rename | EditFunctions.Edit | EditFunctions.Add;
                    groups.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode";
                    groups.Symbol = "RecipeRecipe";
                    groups.Caption = _resTexts.GetText("Recipes.Caption");
                    groups.CaptionItems = _resTexts.GetText("Recipe.Caption");
                    // New rows get the localized "new recipe" text as their default Name.
                    groups.CreateAddRowService(_resTexts.GetText("Recipe.New"), "Name");

                    //Add Virtuall columns
                    groups.Columns.Add("WriteChangedValuesDirect", typeof(bool)).DefaultValue = false;
                    groups.Columns.Add("SaveChangedValuesDirect", typeof(bool)).DefaultValue = false;
                    groups.Columns.Add("SaveChangedVariablesKernelValuesDirect", typeof(bool)).DefaultValue = false;

                    //set the option bits of the DataRows
                    foreach( DataRow row in groups.Rows )
                    {
                        int options = (Int32)row[ "Options" ];

                        row[ "WriteChangedValuesDirect" ]	= BlobModeHelper.GetBlobModeBit( options, 0 );
                        row[ "SaveChangedValuesDirect" ]	= BlobModeHelper.GetBlobModeBit( options, 1 );
                        row[ "SaveChangedVariablesKernelValuesDirect" ]	= BlobModeHelper.GetBlobModeBit( options, 2 );
                    }
                    // Makes the filled values the baseline, so GetChanges in SetSubGroups returns
                    // only rows the user edited, added or deleted.
                    groups.AcceptChanges();
                    #endregion
                    break;

                case NodeTypes.Recipe:
                    //GetSubrecipes
                    ConfigurationDictionary subConfig = new ConfigurationDictionary(_resTexts);
                    subConfig.AddInvisibleConfigurationEntry("UniqueDataRow");

                    // Type is chosen from a list of the other recipes' names; it is the frozen
                    // first column.
                    ConfigurationEntry subRecipeTypeConfig = subConfig.AddVisibleConfigurationEntry("Type", FieldType.EnumerationValue, "SubRecipe.Column.ChildID");
                    subRecipeTypeConfig.FrozenColumnIndex = 1;

                    EnumerationValueCollection recEnums = new EnumerationValueCollection();

                    //Select all recipes
                    string selectRecPath = "/child::MelveLorProjectFile/child::RecipeSystem/child::Recipes/child::Recipe[@Name!='" + node.DBParameters["Name"].Value?.ToString() +"']";
                    XPathExpression selectExpre = this._dbConnect.ProjectDB.CreateNavigator().Compile(selectRecPath);
                    // The choices are sorted by Name with the invariant culture.
                    selectExpre.AddSort("@Name", StringComparer.InvariantCulture);
                    XPathNodeIterator selectRecipes = this._dbConnect.ProjectDB.CreateNavigator().Select(selectExpre);
                    while (selectRecipes.MoveNext())
                    {
                        // The name serves as both the value and the display text of each choice,
                        // matching how Type stores a recipe name.
                        recEnums.Add(new EnumerationValue(selectRecipes.Current.GetAttribute("Name",""), selectRecipes.Current.GetAttribute("Name", "")));
                    }

                    subRecipeTypeConfig.EnumerationValues = recEnums;

                    // Item holds a variable name; its entry is not used further here.
                    ConfigurationEntry subRecipeDefaultConfig = subConfig.AddVisibleConfigurationEntry("Item", FieldType.VariableName, "SubRecipe.Column.VarRecipe");

                    //Get Groups
                    groups = GetSubRecipes(node);

                    //Set some Properties for subrecipe
                    groups.Configuration = subConfig;
                    groups.Functions = EditFunctions.Delete | EditFunctions.Rename | EditFunctions.Edit | EditFunctions.Add;
                    groups.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.SubRecipeDataRowObject";
                    groups.Symbol = "RecipeSubRecipe";
                    groups.Caption = _resTexts.GetText("SubRecipes.Caption");
                    groups.CaptionItems = _resTexts.GetText("SubRecipe.Caption");
                    // New subrecipe rows start with an empty Type, keyed on the Type column.
                    groups.CreateAddRowService("", "Type");
                    break;

                case NodeTypes.RecipeSubRecipe:
                    break;

				default:
					groups = null;
					break;
			}

			#region some common initialization
			if( groups != null )
			{
                groups.ParentNode = node; ;
			}
			#endregion

			return groups;
		}

		/// <summary>
		/// Sets the groups back to the system node. The objects will be disposed at the calling function !
		/// </summary>
		/// <param name="node">selected node</param>
		/// <param name="groups">each row a single group</param>
		protected override void SetSubGroups( Node node, EditorTable groups )
		{
			// A null table is ignored, whatever the node type.
			if( groups != null )
			{
                //XPath
                string groupXPath;

                switch (node.NodeType)
                {
                    case NodeTypes.RecipeGroup:
                        // GetChanges returns null when nothing changed, which skips the loop.
                        System.Data.DataTable dtChanged = groups.GetChanges();

                        if (dtChanged != null)
                        {
                            foreach (DataRow dr in dtChanged.Rows)
                            {
                                switch (dr.RowState)
                                {
                                    case DataRowState.Deleted:
                                        // A deleted row exposes only its Original version, so the
                                        // name is read from there; this removal raises events.
                                        Node deletedNode = _dbConnect.FindChildNodeByName(node, (string)dr["Name", DataRowVersion.Original]);
                                        this.RemoveRecipe(deletedNode, true);
                                        break;
                                    case DataRowState.Modified:
                                        {
                                            // The Original name is used because the row's current
                                            // Name may be the edited one.
                                            Node changedNode = _dbConnect.FindChildNodeByName(node, (string)dr["Name", DataRowVersion.Original]);

                                            // A fresh parameter table is loaded from the XML and
                                            // the grid's values are copied into it. Because that
                                            // table was accepted, the copy marks its row Modified,
                                            // so SetParameter repacks "Options".
                                            EditorTable par = GetParameter(changedNode);
                                            DataRow sr = par.Rows[0];

                                            foreach (DataColumn dc in dtChanged.Columns)
                                            {
                                                string propPath = dc.ColumnName;
                                                ConfigurationEntry colCfg = par.Configuration[propPath];
                                                if (colCfg ==
                                                    null ||
                                                    colCfg.Visible ||
                                                    propPath ==
                                                    "ParamNames" ||
                                                    colCfg.ClipboardName != null)
                                                {
                                                    sr[propPath] = dr[dc];
                                                }

                                            }

                                            // SetParameter applies its own Set-function check,
                                            // transaction and rename handling to each changed row.
                                            SetParameter(changedNode, par);
                                            OnAfterNodeUpdated(
                                                new NodeEventArgs(SystemType, changedNode.Key));

                                        }
                                        break;
                                    case DataRowState.Added:
                                        {
                                            // AddNode first creates the element under a generated
                                            // name. The row's values, including its Name, are then
                                            // copied over and saved, which renames the new recipe.
                                            Node addedNode = AddNode(node.Key);
                                            if (addedNode == null)
                                            {
                                                // A failed AddNode skips this row; the other rows
                                                // are still processed.
                                                break;
                                            }
                                            EditorTable par = GetParameter(addedNode);
                                            DataRow sr = par.Rows[0];

                                            foreach (DataColumn dc in dtChanged.Columns)
                                            {
                                                string propPath = dc.ColumnName;
                                                ConfigurationEntry colCfg = par.Configuration[propPath];
                                                if (colCfg ==
                                                    null ||
                                                    colCfg.Visible ||
                                                    propPath ==
                                                    "ParamNames" ||
                                                    colCfg.ClipboardName != null)
                                                {
                                                    sr[propPath] = dr[dc];
                                                }

                                            }
                                            SetParameter(addedNode, par);
                                            OnAfterNodeAdded(new NodeEventArgs(SystemType, addedNode.Key));

                                        }
                                        break;
                                }
                            }
                        }
                            
                        //accept changes
                        groups.AcceptChanges();
                        break;

                    case NodeTypes.Recipe:
                        // Subrecipes are written back as a whole table keyed on "Type", under the
                        // recipe's SubRecipes element.
                        groupXPath = GetXPath(this._systemRoot.FlatNodes[node.Key]) + "/child::SubRecipes/child::SubRecipe";
                        _dbConnect.SetDataTable(groups, groupXPath, null, null, "Type" );
                        break;
				}
			}
        }
		#endregion

		#region elements access
		/// <summary>
		/// Only recipes get the VarRecipe column; any other node type gets an empty dictionary.
		/// </summary>
		private ConfigurationDictionary GetElementsConfiguration( Node node )
		{
			ConfigurationDictionary config = new ConfigurationDictionary( _resTexts );

			if( node.NodeType == NodeTypes.Recipe )
			{
                config.AddInvisibleConfigurationEntry("UniqueDataRow");
                // VarRecipe is the frozen first column; its invalid inputs come from the
                // variable-name list for this node.
                ConfigurationEntry colConfig = config.AddVisibleConfigurationEntry("VarRecipe", FieldType.VariableName, "RecipeMember.Column.VarRecipe");
                colConfig.FrozenColumnIndex = 1;
                colConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.VariableNames,
                    node.SystemType,
                    node.NodeType,
                    true,
                    colConfig.ClipboardName,
                    -1
                );
			}
			return config;
		 }

		/// <summary>
		/// Gets the parameter node statemment. 
		/// </summary>
		/// <param name="node">selected node</param>
		/// <returns>EditorTable a DataTable with the columns
		///				- VarRecipe					recipe identifier
		///				- VarSubRecipe				subrecipevariable identifier
		///				- StandardValue				standardvalue of the recipe element
        ///		        
		/// </returns>
		protected override EditorTable GetElements( Node node)
		{
			// Only recipe nodes produce a table; for any other node type null is returned.
			EditorTable elements = null;
			switch( node.NodeType )
			{
                case NodeTypes.Recipe:
                    // GetItems cannot return null here, because the node type was already checked.
                    elements = GetItems(node);
                    elements.TranslationBaseName = "Recipe.Column";
                    // Column names are converted from the PdbXML naming to the MelveLorPro naming
                    // after loading.
                    XMLHelper.RenameColumns(elements, DatabaseTypes.PdbXML, DatabaseTypes.MelveLorPro);
                    elements.Configuration = this.GetElementsConfiguration(node);
                    elements.Functions = EditFunctions.Delete | EditFunctions.Rename | EditFunctions.Edit | EditFunctions.Add;
                    elements.Symbol = "RecipeRecipe";
                    elements.Caption = _resTexts.GetText("RecipeMembers.Caption");
                    elements.CaptionItems = _resTexts.GetText("RecipeMembers.Caption");
                    // New item rows take the localized default text in VarRecipe.
                    elements.CreateAddRowService(_resTexts.GetText("RecipeMember.New"), "VarRecipe");
                    break;
                default:
                    elements = null;
                    break;
            }

			if( elements != null )
			{
                elements.ParentNode = node; ;
			}

			return elements;
		}

		/// <summary>
		/// Sets the editor table back to the system node. The editor table will be disposed at the calling function !
		/// </summary>
		/// <param name="node">selected node</param>
		/// <param name="editortable">
		/// </param>
		protected override void SetElements( Node node, EditorTable elements )
		{
			// A null table is ignored; only recipe nodes are written.
			if( elements != null )
			{
				switch( node.NodeType )
				{
					case NodeTypes.Recipe:
                        string varListXPath = GetXPath(node) + "/child::Items/child::Item";
                        // Writes the table back to the recipe's items, using the "RecipeItem" name
                        // that GetItems used when loading.
                        _dbConnect.SetDataTable(elements, varListXPath, null, "RecipeItem");
						break;
				}
			}
		}
		#endregion
    }
}
