using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.XPath;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using static MelveLor.Development.Services.Settings;

namespace MelveLor.PDB.XML
{
	/// <summary>
	/// Implementation of LoggingSystem.
	/// </summary>
	internal class LoggingSystem : SystemBase, ISystem
	{
		/// <summary>
		/// Key of the root node; the Configuration and Categories nodes are created with this as
		/// their parent key.
		/// </summary>
		private const string ROOTNODE_KEY = "MainLogging";

		private DBConnectXML _dbConnect;

		//Variables for generating the node keys
		int _categoryID = 0;
		int _eventID = 0;

		//Variables for special group parameter types
		private Hashtable _specialCategoryEventNodeTypes;

		//Special handling for system names
		private bool _quadatoFlag = false;
		private List<string> _listOfCategorieSystemNames = new List<string>();
		private Dictionary<string, List<string>> _listOfEventSystemNames = new Dictionary<string, List<string>>();
		private Dictionary<string, List<string>> _listOfParamSystemNames = new Dictionary<string, List<string>>();
		
		public LoggingSystem(DBConnectXML dbConnect)
		{
			_dbConnect = dbConnect;
			_resTexts = new ResourceHelper("Resources.Logging", _dbConnect.ProjectInfo.LCID);

			_systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
			_systemRoot.Symbol = "LoggingSystem closed";
			_systemRoot.SymbolSelected = "LoggingSystem open";

			// When this setting is true, system categories, events and parameters are treated like
			// user entries: they get full edit functions and their names are not registered as
			// system names in the property page configuration.
			_quadatoFlag = GlobalSettings.GetValue<bool>("Development/LanguageSystem", "SystemTextsEditable", false, true);

			// Must run before InitializeGroups, which reads these lists to mark system categories
			// and events.
			InitializeSystemNames();
		}

		#region SystemBase implementation
		public override SystemTypes SystemType
		{
			get
			{
				return SystemTypes.Logging;
			}
		}

		/// <summary>
		/// Builds the node tree once from the project file: a Configuration node, a Categories
		/// folder, and under it every category and its events, each with its default language text.
		/// </summary>
		public override void InitializeGroups()
		{
			// The tree is built only once; AddNode, RemoveNode and SetParameter call this lazily,
			// and a repeated call would add the nodes twice and move the key counters on.
			if (_initialized) return;

			//Get configuration node from XML file
			Node node = new Node(this.SystemType, NodeTypes.Configuration, _resTexts.GetText("DefinitionNode.Configuration"), "LoggingSystemConfiguration", ROOTNODE_KEY);
			node.Symbol = "LoggingConfiguration";
			node.Functions = EditFunctions.Changable;

			string xpath = "/child::MelveLorProjectFile/child::LoggingSystem/child::Settings";

			XmlNode definitionNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);
			Hashtable configTypes = new Hashtable();
			configTypes.Add("SaveUsers", typeof(int));
			
			// Only SaveUsers is read as int here; the other settings attributes come through with
			// the helper's default typing.
			XMLHelper.ReadParameters(node.DBParameters, definitionNode.CreateNavigator(), configTypes);
			_systemRoot.AddSubNode(node);

			//Get categories from XML file
			node = new Node(this.SystemType, NodeTypes.CategoriesFolder, _resTexts.GetText("DefinitionNode.Categories"), "Categories", ROOTNODE_KEY);
			node.Symbol = "LoggingCategories closed";
			node.SymbolSelected = "LoggingCategories open";
			node.Functions = EditFunctions.PipeClipOperation;
			_systemRoot.AddSubNode(node);

			// "On" is read as bool for both categories and events; this table is shared by load,
			// AddNode and the sub-group tables.
			_specialCategoryEventNodeTypes = new Hashtable();
			_specialCategoryEventNodeTypes.Add("On", typeof(bool));

			XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode("/child::MelveLorProjectFile/child::LoggingSystem/child::Categories", _dbConnect.NamespaceManager);
			if (navigator != null)
			{
				XPathNodeIterator iterator = navigator.SelectChildren("Category", _dbConnect.NameSpace);
				while (iterator.MoveNext() == true)
				{
					//Get single category
					string name = iterator.Current.GetAttribute("Name", "");
					// Keys come from a counter that only grows for the lifetime of this instance,
					// so a key is never reused after a removal; for example, three categories read
					// at load get Category0, Category1 and Category2, and the next one added gets
					// Category3.
					string key = "Category" + (_categoryID++).ToString();

					node = new Node(this.SystemType, NodeTypes.Category, name, key, "Categories");
					if (_listOfCategorieSystemNames.Contains(name))
					{
						node.Symbol = "LoggingCategorySystem";
						// An OrderNum of -100 sorts system entries ahead of user entries, which
						// keep 0.
						node.OrderNum = -100;
					}
					else
					{
						node.Symbol = "LoggingCategory";
						node.OrderNum = 0;
					}
					// System categories keep Changable and PipeClipOperation but lose Addable and
					// Removable unless _quadatoFlag is true; the symbol and sort order are set
					// from the name alone, whatever the flag.
					if (!_quadatoFlag && _listOfCategorieSystemNames.Contains(name))
					{
						node.Functions = EditFunctions.Changable | EditFunctions.PipeClipOperation;
					}
					else
					{
						node.Functions = EditFunctions.Addable | EditFunctions.Changable | EditFunctions.Removable | EditFunctions.PipeClipOperation;
					}
					node.DBParameters.TranslationBaseName = "Category.Parameter";

					//Read single category
					XMLHelper.ReadParameters(node.DBParameters, iterator.Current, _specialCategoryEventNodeTypes);

					//Add to system literal tree
					_systemRoot.AddSubNode(node);

					//Get LanguageText (and DescriptionText)
					string languageTextXPath = GetTextGroupXPath(node);

					string textID = null;
					string paramNames = null;

					// Fills the text ID and parameter names from the default language text group
					// of the node; the returned values are stored as they are, null included.
					_dbConnect.GetDefaultText(languageTextXPath, out textID, out paramNames);

					node.DBParameters.Add("LanguageText", new DBParameter(textID));
					node.DBParameters.Add("ParamNames", new DBParameter(paramNames));

					//Read events
					if (iterator.Current.MoveToChild("Events", _dbConnect.NameSpace))
					{
						XPathNodeIterator eventIterator = iterator.Current.SelectChildren("Event", _dbConnect.NameSpace);
						while (eventIterator.MoveNext() == true)
						{
							string eventName = eventIterator.Current.GetAttribute("Name", "");
							// Event keys use their own counter, which does not restart per
							// category, so events are numbered across all categories: Event0,
							// Event1 and so on.
							string eventKey = "Event" + (_eventID++).ToString();

							// The parent key is the category key from this loop, not "Categories",
							// so each event hangs under its own category in the flat tree.
							node = new Node(this.SystemType, NodeTypes.Event, eventName, eventKey, key); //key is the key of the parent category node
							// An event counts as a system entry only when its own category name is
							// a key in the event map and the event name is in that category's
							// list, so an event named "Start" under a user category stays an
							// ordinary event.
							if (_listOfEventSystemNames.ContainsKey(name) && _listOfEventSystemNames[name].Contains(eventName))
							{
									node.Symbol = "LoggingEventSystem";
									node.OrderNum = -100;
							}
							else
							{
									node.Symbol = "LoggingEvent";
									node.OrderNum = 0;
							}
							// Unless the SystemTextsEditable setting read into _quadatoFlag is
							// true, a system event loses Removable and keeps only Changable, which
							// SetParameter checks before writing anything.
							if (!_quadatoFlag && _listOfEventSystemNames.ContainsKey(name) && _listOfEventSystemNames[name].Contains(eventName))
							{
									node.Functions = EditFunctions.Changable;
							}
							else
							{
									node.Functions = EditFunctions.Changable | EditFunctions.Removable;
							}
							node.DBParameters.TranslationBaseName = "Event.Parameter";

							//Read single event
							XMLHelper.ReadParameters(node.DBParameters, eventIterator.Current, _specialCategoryEventNodeTypes);

							//Add to system literal tree
							_systemRoot.AddSubNode(node);

							//Get LanguageText (and DescriptionText)
							languageTextXPath = GetTextGroupXPath(node);
							textID = null;
							paramNames = null;

							_dbConnect.GetDefaultText(languageTextXPath, out textID, out paramNames);

							node.DBParameters.Add("LanguageText", new DBParameter(textID));
							node.DBParameters.Add("ParamNames", new DBParameter(paramNames));
						}
						// Moves the navigator back from the Events element to the Category element
						// so that the outer iterator keeps walking the sibling categories; it only
						// runs when MoveToChild succeeded, so both moves stay paired.
						iterator.Current.MoveToParent();
					}
				}
			}

			_initialized = true;
		}

		/// <summary>
		/// Adds a category under the Categories folder or an event under a category, in both the
		/// project file and the language databases, and returns the new tree node; any other parent
		/// type returns null without changing anything.
		/// </summary>
		public override Node AddNode(string parentkey)
		{
			if (!_initialized) this.InitializeGroups();

			Node parent = _systemRoot.FlatNodes[parentkey];

			//Xpath for both categories and events		
			string xpathNodeOfCategoriesSystem = null;
			string xpathNodeOfTextSystem = null;

			Node newNode = null;
			
			switch (parent.NodeType)
			{
				case NodeTypes.CategoriesFolder:						
					//Xpaths for adding a new category
					xpathNodeOfCategoriesSystem = "/child::MelveLorProjectFile/child::LoggingSystem";
					xpathNodeOfTextSystem = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='LoggingSystem']";

					//Begin transaction. A User Undo/Redo (Strg_Z/Strg_Y) operation leads to an undesirable consequence.
					_dbConnect.BeginTransaction(xpathNodeOfCategoriesSystem);
					_dbConnect.BeginTransaction(xpathNodeOfTextSystem);

					try
					{
						//Create new category in XML project file - LoggingSystem node
						_dbConnect.GgfCreateNode(xpathNodeOfCategoriesSystem, "Categories");
						// The generated name is made unique among the existing categories; the
						// same name is then used for the text group, which keeps the two trees
						// matched by name.
						string newName = _dbConnect.CreateNewGroupName(_resTexts.GetText("Category.New"), xpathNodeOfCategoriesSystem + "/child::Categories");
							//Return: new node picture - still bound to a temporary XML structure
						XmlElement newElement = _dbConnect.ProjectDB.CreateElement("Category", _dbConnect.NameSpace);
						newElement.SetAttribute("Name", newName);
						_dbConnect.ProjectDB.SelectSingleNode(xpathNodeOfCategoriesSystem + "/child::Categories", _dbConnect.NamespaceManager).AppendChild(newElement);
							//Return: new node picture integrated in the XML project file

						//Create new text group in XML project file - LanguageSwitching/TextSystem node
						_dbConnect.GgfCreateNode(xpathNodeOfTextSystem, "Groups");
						XmlElement newGroupElement = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
						newGroupElement.SetAttribute("Name", newName);
						_dbConnect.ProjectDB.SelectSingleNode(xpathNodeOfTextSystem + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(newGroupElement);

						// Each language database gets its own imported copy of the group, because
						// a node can only be appended to the document that owns it.
						foreach (XmlDocument language in _dbConnect.XmlDBManger.LanguageDataBases.Values)
						{
							//xpathTextGroup must be converted to a Xpath relative to every language database instance
							language.SelectSingleNode(xpathNodeOfTextSystem + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(language.ImportNode(newGroupElement, true));
						}
						// Validation runs after all the XML edits and before the tree nodes are
						// made, so a validation failure rolls back the XML and leaves the tree
						// untouched.
						_dbConnect.XmlDBManger.ValidateSubNode(xpathNodeOfCategoriesSystem, xpathNodeOfTextSystem);

						//Set DefaultLanguageText
						_dbConnect.SetDefaultText(xpathNodeOfTextSystem + "/child::Groups/child::Group[@Name='" + newName + "']", xpathNodeOfTextSystem + "/child::Groups", newName, "");

						//Create new nodes in node tree

						string name = newName;
						string key = "Category" + (_categoryID++).ToString();

						newNode = new Node(this.SystemType, NodeTypes.Category, name, key, "Categories");
						newNode.Symbol = "LoggingCategory";
						newNode.Functions = EditFunctions.Addable | EditFunctions.Changable | EditFunctions.Removable | EditFunctions.PipeClipOperation;
						newNode.DBParameters.TranslationBaseName = "Category.Parameter";

						//Read single category
						XMLHelper.ReadParameters(newNode.DBParameters, newElement.CreateNavigator(), _specialCategoryEventNodeTypes);

						//Add to system literal tree
						_systemRoot.AddSubNode(newNode);

						//Get LanguageText (and DescriptionText)
						string languageTextXPath = GetTextGroupXPath(newNode);

						// Reads the text from the default language database only; if the group or
						// its Text attribute is missing, the exception lands in the catch and the
						// whole add is rolled back.
						string textID = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].SelectSingleNode(languageTextXPath, _dbConnect.NamespaceManager).Attributes["Text"].Value;
						newNode.DBParameters.Add("LanguageText", new DBParameter(textID));

						//Add category to node picture of language system
						LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.LanguageSwitching] as LanguageSystem;
						// The language system's tree is only kept in step once that system has
						// built its own nodes; before that, it reads the new group from the XML
						// later.
						if (languageSystem != null && languageSystem.IsInitialized)
						{										
							string nodeName = name;
							string nodeKey = languageSystem.GetTextGroupKey();
							string nodeParentKey = languageSystem.GetTextGroupNodeFromXPath(xpathNodeOfTextSystem).Key;
							
							Node nodeLogging = new Node(SystemTypes.LanguageSwitching, NodeTypes.TextLogging, nodeName, nodeKey, nodeParentKey);
							nodeLogging.Symbol = "LanguageLogging";
							nodeLogging.Functions = EditFunctions.Addable;

							//Add as parameter
							nodeLogging.DBParameters.Add("Name", new DBParameter(nodeName));
														
							//Add to node picture
							languageSystem.SystemRoot.AddSubNode(nodeLogging);
							this.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.LanguageSwitching, nodeKey));
						}
					}
					catch (Exception)
					{
						//Rollback transaction.
						_dbConnect.EndTransaction(xpathNodeOfCategoriesSystem, false);
						_dbConnect.EndTransaction(xpathNodeOfTextSystem, false);

						return null;
					}

					//Commit transaction
					_dbConnect.EndTransaction(xpathNodeOfCategoriesSystem, true);
					_dbConnect.EndTransaction(xpathNodeOfTextSystem, true);

					break;

				// For an event, both paths are derived from the parent category, so the
				// transaction covers only that category and its text group, not the whole system.
				case NodeTypes.Category:		//Xpaths for adding a new event
					xpathNodeOfCategoriesSystem = this.GetXPath(parent);
					xpathNodeOfTextSystem = this.GetTextGroupXPath(parent);

					//Begin transaction. A User Undo/Redo (Strg_Z/Strg_Y) operation leads to an undesirable consequence.
					_dbConnect.BeginTransaction(xpathNodeOfCategoriesSystem);
					_dbConnect.BeginTransaction(xpathNodeOfTextSystem);

					try
					{
						//Create new event in XML project file - LoggingSystem node
						_dbConnect.GgfCreateNode(xpathNodeOfCategoriesSystem, "Events");
						string newName = _dbConnect.CreateNewGroupName(_resTexts.GetText("Event.New"), xpathNodeOfCategoriesSystem + "/child::Events");
							//Return: new node picture - still bound to a temporary XML structure
						XmlElement newElement = _dbConnect.ProjectDB.CreateElement("Event", _dbConnect.NameSpace);
						newElement.SetAttribute("Name", newName);
						_dbConnect.ProjectDB.SelectSingleNode(xpathNodeOfCategoriesSystem + "/child::Events", _dbConnect.NamespaceManager).AppendChild(newElement);
						//Return: new node picture integrated in the XML project file

						//Create new text group in XML project file - LanguageSwitching/TextSystem node
						_dbConnect.GgfCreateNode(xpathNodeOfTextSystem, "Groups");

						XmlElement newGroupElement = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
						newGroupElement.SetAttribute("Name", newName);
						_dbConnect.ProjectDB.SelectSingleNode(xpathNodeOfTextSystem + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(newGroupElement);

						foreach (XmlDocument language in _dbConnect.XmlDBManger.LanguageDataBases.Values)
						{
							//xpathTextGroup must be converted to a Xpath relative to every language database instance
							language.SelectSingleNode(xpathNodeOfTextSystem + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(language.ImportNode(newGroupElement, true));
						}
						// Validated before the tree node is created, for the same reason as in the
						// category case.
						_dbConnect.XmlDBManger.ValidateSubNode(xpathNodeOfCategoriesSystem, xpathNodeOfTextSystem);

						//Set DefaultLanguageText
						_dbConnect.SetDefaultText(xpathNodeOfTextSystem + "/child::Groups/child::Group[@Name='" + newName + "']", xpathNodeOfTextSystem + "/child::Groups", newName, "");

						//Create new nodes in node tree

						string name = newName;
						// As in the category case, the default text is set above, so the read of
						// the "Text" attribute below finds it on the new group.
						string key = "Event" + (_eventID++).ToString();

						newNode = new Node(this.SystemType, NodeTypes.Event, name, key, parentkey);
						newNode.Symbol = "LoggingEvent";
						newNode.Functions = EditFunctions.Changable | EditFunctions.Removable;
						newNode.DBParameters.TranslationBaseName = "Event.Parameter";

						//Read single event
						XMLHelper.ReadParameters(newNode.DBParameters, newElement.CreateNavigator(), _specialCategoryEventNodeTypes);

						//Add to system literal tree
						_systemRoot.AddSubNode(newNode);

						//Get LanguageText (and DescriptionText)
						string languageTextXPath = GetTextGroupXPath(newNode);

						string textID = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].SelectSingleNode(languageTextXPath, _dbConnect.NamespaceManager).Attributes["Text"].Value;
						newNode.DBParameters.Add("LanguageText", new DBParameter(textID));

						//Add event to node picture of language system
						LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.LanguageSwitching] as LanguageSystem;
						if (languageSystem != null && languageSystem.IsInitialized)
						{
							string nodeName = name;
							string nodeKey = languageSystem.GetTextGroupKey();
							string nodeParentKey = languageSystem.GetTextGroupNodeFromXPath(xpathNodeOfTextSystem).Key;
							
							Node nodeLogging = new Node(SystemTypes.LanguageSwitching, NodeTypes.TextLogging, nodeName, nodeKey, nodeParentKey);
							nodeLogging.Symbol = "LanguageLogging";
							nodeLogging.Functions = EditFunctions.Addable;

							//Add as parameter
							nodeLogging.DBParameters.Add("Name", new DBParameter(nodeName));
														
							//Add to node picture
							languageSystem.SystemRoot.AddSubNode(nodeLogging);
							this.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.LanguageSwitching, nodeKey));
						}
					}
					catch (Exception)
					{
						//Rollback transaction.
						_dbConnect.EndTransaction(xpathNodeOfCategoriesSystem, false);
						_dbConnect.EndTransaction(xpathNodeOfTextSystem, false);

						return null;
					}

					//Commit transaction
					_dbConnect.EndTransaction(xpathNodeOfCategoriesSystem, true);
					_dbConnect.EndTransaction(xpathNodeOfTextSystem, true);
					break;
			}

			return newNode;
		}

		/// <summary>
		/// Removes a category or event from the project file, every language database and both node
		/// trees; other node types return false.
		/// </summary>
		public override bool RemoveNode(string key)
		{
			if (!_initialized) this.InitializeGroups();

			Node node = _systemRoot.FlatNodes[key];

			//Xpath for both categories and events		
			string xpath = null;
			string xpathTextGroup = null;

			//Remove node phase
			switch (node.NodeType)
			{
				case NodeTypes.Category:
				case NodeTypes.Event:
					xpath = GetXPath(node);
					xpathTextGroup = this.GetTextGroupXPath(node);

					//Begin transaction. A User Undo/Redo (Strg_Z/Strg_Y) operation leads to an undesirable consequence.
					_dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LoggingSystem");
					_dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

					try
					{
						//Remove from XML node tree
						XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
						// A missing definition or text group is skipped rather than treated as an
						// error, so a partly missing entry can still be removed.
						if (navigator != null)
						{
							navigator.DeleteSelf();
						}

						//Remove from XML text system node tree
						navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpathTextGroup, _dbConnect.NamespaceManager);
						if (navigator != null)
						{
							navigator.DeleteSelf();
						}

						foreach (XmlDocument language in _dbConnect.XmlDBManger.LanguageDataBases.Values)
						{
							navigator = language.CreateNavigator().SelectSingleNode(xpathTextGroup, _dbConnect.NamespaceManager);
							if (navigator != null)
							{
								navigator.DeleteSelf();
							}
						}
						_dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::LoggingSystem", "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

						//Remove from system literal tree
						_systemRoot.RemoveSubNode(key);

						//Also remove category node picture of language system
						LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.LanguageSwitching] as LanguageSystem;
						if (languageSystem != null && languageSystem.IsInitialized)
						{
							Node nodeText = languageSystem.GetTextGroupNodeFromXPath(xpathTextGroup);

							// Listeners are told before the language node is removed, while its
							// key still resolves.
							this.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.LanguageSwitching, nodeText.Key));
							
							//Remove from node picture
							languageSystem.SystemRoot.RemoveSubNode(nodeText);
						}
					}
					catch (Exception)
					{
						//Rollback transaction.
						_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LoggingSystem", false);
						_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);

						//Recreate the initial state
						node.RejectChanges();
						return false;
					}

					//Commit transaction
					_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LoggingSystem", true);
					_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);

					return true;
			}

			return false;
		}

		/// <summary>
		/// Remove a category or an event.
		/// </summary>
		/// <param name="node">The category or event to be removed.</param>
		/// <param name="withEvent">
		/// true:		Raise the deleted notification for the node before it is removed from the node tree.
		/// false:		Remove the node without raising this notification.
		/// </param>
		/// <returns>true (succeeded) | false (failed)</returns>
		private bool RemoveCategoryOrEvent(Node node, bool withEvent)
		{
			//Remove category/event phase
			if (node != null)
			{
				//Xpath for both categories and events
				string xpath = this.GetXPath(node);
				string xpathTextGroup = this.GetTextGroupXPath(node);

				//Begin transaction. A User Undo/Redo (Strg_Z/Strg_Y) operation leads to an undesirable consequence.
				_dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LoggingSystem");
				_dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

				try
				{
					//Remove from XML node tree
					XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
					if (navigator != null)
					{
						navigator.DeleteSelf();
					}

					//Remove from XML text system node tree
					navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpathTextGroup, _dbConnect.NamespaceManager);
					if (navigator != null)
					{
						navigator.DeleteSelf();
					}

					foreach (XmlDocument language in _dbConnect.XmlDBManger.LanguageDataBases.Values)
					{
						navigator = language.CreateNavigator().SelectSingleNode(xpathTextGroup, _dbConnect.NamespaceManager);
						if (navigator != null)
						{
							navigator.DeleteSelf();
						}
					}
					_dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::LoggingSystem", "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

					//Remove from system literal tree
					if (withEvent) this.OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, node.Key));
					_systemRoot.RemoveSubNode(node.Key);

					//Remove from node picture of language system
					LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.LanguageSwitching] as LanguageSystem;
					if (languageSystem != null && languageSystem.IsInitialized)
					{
						Node nodeText = languageSystem.GetTextGroupNodeFromXPath(xpathTextGroup);

						this.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.LanguageSwitching, nodeText.Key));
						
						//Remove from node picture
						languageSystem.SystemRoot.RemoveSubNode(nodeText);
					}
				}
				catch (Exception)
				{
					//Rollback transaction.
					_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LoggingSystem", false);
					_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);

					//Recreate the initial state
					node.RejectChanges();

					return false;
				}

				//Commit transaction
				_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LoggingSystem", true);
				_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Get parameter entries from a LoggingEvent-node.
		/// </summary>
		/// <param name="evtNode">The logging event node.</param>
		/// <returns>The parameters represented by an EditorTable.</returns>
		private EditorTable GetParams(Node evtNode)
		{
			if (evtNode.NodeType == NodeTypes.Event)
			{
				string xpathParams = GetXPath(evtNode) + "/child::Params/child::Param";
				string xpathTextGroup = GetTextGroupXPath(evtNode) + "/child::Texts/child::Text";

				EditorTable table = _dbConnect.GetFilledEditorTableFromXPath("Param", xpathParams, null, new LoggingParamsEditorTable(), xpathTextGroup);
				// Parameter names and indices must each be unique within one event.
				table.Columns["Name"].Unique = true;
				table.Columns["Idx"].Unique = true;

				return table;
			}
			return null;
		}

		/// <summary>
		/// Returns an xpath that points to the input node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private string GetXPath(Node node)
		{			
			// Builds the XPath of a category or event from its full name, which is split at '.'.
			string keyWithoutSystemType = _dbConnect.GetFullName(this, node);
			string xpath = "/child::MelveLorProjectFile/child::LoggingSystem";

			//0         and      1          and 2
			//Category    or (GroupName + Event)
			string[] partsOfXpath = keyWithoutSystemType.Split('.');
			// Full names have the form Category or Category.Event; a name that splits into more
			// than two parts gives null, and every caller then uses null as the path.
			if (partsOfXpath.Length == 0 || partsOfXpath.Length > 2) return null;

			xpath += "/child::Categories/child::Category[@Name='" + partsOfXpath[0] + "']";
			// The event step is added only for Event nodes, so a two-part name on any other node
			// type still points to its category.
			if (partsOfXpath.Length == 2 && node.NodeType == NodeTypes.Event)
			{
				xpath += "/child::Events/child::Event[@Name='" + partsOfXpath[1] + "']";
			}
			return xpath;						
		}

		/// <summary>
		/// Get the node from a Xpath.
		/// </summary>
		/// <param name="xpath">The XPath that points to a node.</param>
		/// <returns>The node related to the XPath.</returns>
		private Node GetNodeFromXPath(string xpath)
		{
			foreach (Node node in _systemRoot.FlatNodes)
			{
				if (node.NodeType == NodeTypes.Category || node.NodeType == NodeTypes.Event)
				{
					if (xpath == this.GetXPath(node))
					{
						return node;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Create a xpath for a text group node of a category or an event node.
		/// </summary>
		/// <param name="node">The node to read the langage text for.</param>
		/// <returns>The XPath for the text group node.</returns>
		private string GetTextGroupXPath(Node node)
		{
			string fullyQualifiedName = _dbConnect.GetFullName(this, node);
			string xpathLanguageText = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem";

			string[] partsOfXpath = fullyQualifiedName.Split('.');
			if (partsOfXpath.Length == 0 || partsOfXpath.Length > 2) return null;

			// Text groups mirror the logging tree under the fixed LoggingSystem text group; for
			// example, event Start in category Project maps to
			// .../Group[@Name='LoggingSystem']/Groups/Group[@Name='Project']/Groups/Group[@Name='Start'].
			xpathLanguageText += "/child::Group[@Name='LoggingSystem']" + "/child::Groups/child::Group[@Name='" + partsOfXpath[0] + "']";

			// Unlike GetXPath, the second step is added for any two-part name, whatever the node
			// type.
			if (partsOfXpath.Length == 2)
			{
				xpathLanguageText += "/child::Groups/child::Group[@Name='" + partsOfXpath[1] + "']";
			}
			return xpathLanguageText;
		}
		#endregion

		#region Get, Set Parameter
		/// <summary>
		/// Use this function to startup the property page
		/// </summary>
		/// <param name="node">The node where to get the edit table.</param>
		/// <returns></returns>
		protected override EditorTable GetParameter(Node node)
		{
			EditorTable table = null;

			if (node != null)
			{
				ConfigurationDictionary config = GetGroupsConfiguration(node.NodeType);
				
				switch (node.NodeType)
				{
					case NodeTypes.Configuration:
						#region Get configuration node from XML file
						table = new EditorTable();

						string xpath = "/child::MelveLorProjectFile/child::LoggingSystem/child::Settings";

						XPathNavigator definitionNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
						Hashtable configTypes = new Hashtable();
						// Only PageEvent is typed as int here, while InitializeGroups types
						// SaveUsers; each read types only its own key.
						configTypes.Add("PageEvent", typeof(int));

						XMLHelper.ReadParameters(table, definitionNavigator, configTypes);

						//Add configuration entries
						table.Configuration = config;

						table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.LoggingSystemConfigurationNode";
						
						//PropertyPage captions
						table.Symbol = "LoggingConfiguration";
						table.CaptionItems = _resTexts.GetText("Configuration.Caption");
						#endregion
						break;

					case NodeTypes.Category:
					case NodeTypes.Event:
						#region Read from xml node-file
						table = new EditorTable();

						//Read parameter
						xpath = this.GetXPath(node);

						definitionNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
						configTypes = new Hashtable();
						configTypes.Add("On", typeof(bool));

						XMLHelper.ReadParameters(table, definitionNavigator, configTypes);

						#region Get LanguageText and DescriptionText
						string languageTextXPath = this.GetTextGroupXPath(node);
						string textID = null;
						string paramNames = null;

						_dbConnect.GetDefaultText(languageTextXPath, out textID, out paramNames);
						
						// These columns come from the language data, not the definition element,
						// so they are added after ReadParameters and written only into row 0; the
						// table is assumed to hold exactly one row.
						table.Columns.Add("EventKey", typeof(string));
						table.Columns.Add("Text", typeof(string));
						table.Columns.Add("ParamNames", typeof(string));
						table.Rows[0]["EventKey"] = node.Key;
						table.Rows[0]["Text"] = textID;
						table.Rows[0]["ParamNames"] = paramNames;

						// The LogText entry sits in the same text group as the event's main text,
						// under Texts/Text[@Name='LogText'].
						languageTextXPath = languageTextXPath + "/child::Texts/child::Text[@Name='LogText']";
						textID = null;
						paramNames = null;

						_dbConnect.GetDefaultText(languageTextXPath, out textID, out paramNames);
						
						table.Columns.Add("LogText", typeof(string));
						table.Columns.Add("ParamNamesLogText", typeof(string));
						table.Rows[0]["LogText"] = textID;
						table.Rows[0]["ParamNamesLogText"] = paramNames;
						#endregion
						#endregion

						//Add configuration entries
						table.Configuration = config;
						if (node.NodeType == NodeTypes.Event)
						{
							// Events register the system names of their parent category, and
							// categories register the fixed system category names, so the name
							// check can tell these names apart.
							AddEventSystemNamesToConfiguration(node, config);
						}
						else
						{
							AddCategorieSystemNamesToConfiguration(config);
						}

						table.PropertyObjectTypeName = node.NodeType == NodeTypes.Category ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.CategoryNode" : "MelveLor.PDB.Development.PropertyPages.PropertyObjects.EventDataRowObject";

						//PropertyPage captions
						table.Symbol = node.Symbol;
						table.Caption = node.NodeType == NodeTypes.Category ? _resTexts.GetText("Categories.Caption") : _resTexts.GetText("Events.Caption");
						table.CaptionItems = node.NodeType == NodeTypes.Category ? _resTexts.GetText("Category.Caption") : _resTexts.GetText("Event.Caption");
						
						break;
				}
			}
			
			return table;
		}

		/// <summary>
		/// Write PropertyPageControl parameter to xml node.
		/// </summary>
		/// <param name="node">The node with the XML node.</param>
		/// <param name="parameter">The node parameter.</param>
		protected override void SetParameter(Node node, EditorTable parameter)
		{
			if (!_initialized) this.InitializeGroups();

			Node context = node;

			// Nodes without Changable, which includes system events while the flag is off, are
			// reset and nothing is written.
			if ((node.Functions & EditFunctions.Changable) == 0)
			{
				context.RejectChanges();
				return;
			}

			if (node != null && parameter != null)
			{
				switch (node.NodeType)
				{
					case NodeTypes.Configuration:
						#region Logging configuration
						//Select node for settings
						string xpath = "/child::MelveLorProjectFile/child::LoggingSystem/child::Settings";

						//Begin transaction. A User Undo/Redo (Strg_Z/Strg_Y) operation leads to an undesirable consequence.
						_dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LoggingSystem");
						try
						{
							XmlNode definitionNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);
							XMLHelper.WriteParameters(parameter, definitionNode);

							//Validate the 'naked' subnode without any language data.
							_dbConnect.XmlDBManger.ValidateSubNode(xpath, null); //There is no relation for language information at the moment

							//Apply changes in memory
							context.ApplyChanges();
						}
						catch (Exception)
						{
							//Rollback transaction.
							_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LoggingSystem", false);

							//If a rollback has taken, the original state must restored in memory, too.								
							context.RejectChanges();

							return;
						}

						//Commit transaction
						_dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LoggingSystem", true);
						#endregion
						break;

					case NodeTypes.Category:
					case NodeTypes.Event:
						{
							#region Get Path
							//Xpath for both categories and events
							string xpathNode = this.GetXPath(context);
							string xpathTextGroup = this.GetTextGroupXPath(context);
							#endregion

							#region Before start section
							//Xpaths for both categories and events		
							string xpathCategoriesSystem = "/child::MelveLorProjectFile/child::LoggingSystem";
							string xpathTextSystem = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem";
							#endregion

							#region Set category
							//Begin transaction. A User Undo/Redo (Strg_Z/Strg_Y) operation leads to an undesirable consequence.
							_dbConnect.BeginTransaction(xpathCategoriesSystem);
							_dbConnect.BeginTransaction(xpathTextSystem);

							try
							{
								//Convert to ADO.NET column set
								DataRow row = parameter.Rows[0];

								//Read the node definition subset from ProjectDB
								XmlNode definitionNode = _dbConnect.ProjectDB.SelectSingleNode(xpathNode, _dbConnect.NamespaceManager);

								//Take over the new name
								context.DBParameters["Name"].Value = row["Name"];

								//The first check phase: Definition already exist?
								if (context.DBParameters["Name"].IsChanged)
								{
									string name = context.DBParameters["Name"].Value.ToString();
									// Any sibling element with the new name, of any element type,
									// blocks the rename; the exception only serves to reach the
									// rollback.
									XmlNode node2 = definitionNode.ParentNode.SelectSingleNode("child::*[@Name='" + name + "']");
									if (node2 != null)
									{
										throw new Exception("Definition already exists");
									}
								}

								//Read and write parameter back
								XMLHelper.WriteParameters(parameter, definitionNode);

								//Set ParamNames
								XmlNode textNode = _dbConnect.ProjectDB.SelectSingleNode(xpathTextGroup, _dbConnect.NamespaceManager);
								// The Params attribute must already exist on the text group in the
								// project database; if it is missing, the whole edit is rolled
								// back.
								textNode.Attributes["Params"].Value = (string)row["ParamNames"];

								if (node.NodeType == NodeTypes.Event)
								{
									// In the project database the LogText entry carries only
									// Params, taken from the row here; its Text goes into the
									// default language database just below.
									this.SetLogTextDBParameter(textNode, row["ParamNamesLogText"] as string ?? "");
								}

								//Set Text
								textNode = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].SelectSingleNode(xpathTextGroup, _dbConnect.NamespaceManager);
								textNode.Attributes["Text"].Value = (string)row["Text"];

								if (node.NodeType == NodeTypes.Event)
								{
									this.SetLogTextLGParameter(textNode, (string)row["LogText"]);
								}

								// The text groups are renamed last and under the new name, because
								// xpathTextGroup was built from the old name, which must still
								// resolve up to this point.
								if (context.DBParameters["Name"].IsChanged)
								{
									//Rename node in ProjectDB
									_dbConnect.ProjectDB.SelectSingleNode(xpathTextGroup, _dbConnect.NamespaceManager).Attributes["Name"].Value = context.DBParameters["Name"].Value.ToString();
									foreach (XmlDocument language in _dbConnect.XmlDBManger.LanguageDataBases.Values)
									{
										//Rename node in LanguageDataBases
										language.SelectSingleNode(xpathTextGroup, _dbConnect.NamespaceManager).Attributes["Name"].Value = context.DBParameters["Name"].Value.ToString();
									}
								}

								//Validate subnode in ProjectDB context and text system context
								_dbConnect.XmlDBManger.ValidateSubNode(xpathCategoriesSystem, xpathTextSystem);

								//Apply changes in memory
								context.ApplyChanges();

								string name2 = (string)row["Name"];
								// The tree text is compared with the row and not with IsChanged,
								// because ApplyChanges above has already cleared that flag.
								if (node.Text != name2)
								{
									//Set node name in literal node tree
									node.Text = name2;

									this.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
								}

								//Set category node in node picture of language system
								LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.LanguageSwitching] as LanguageSystem;
								if (languageSystem != null && languageSystem.IsInitialized)
								{
									// The language node is found by the old group path, which
									// still matches the node's stored path even though the XML
									// element now has the new name.
									Node nodeText = languageSystem.GetTextGroupNodeFromXPath(xpathTextGroup);
									nodeText.Text = context.DBParameters["Name"].Value.ToString();
									nodeText.ApplyChanges();

									nodeText.DBParameters["Name"].Value = nodeText.Text;
									nodeText.DBParameters["Name"].ApplyChanges();

									this.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.LanguageSwitching, nodeText.Key));
								}
							}
							catch (Exception)
							{
								//Rollback transaction.
								_dbConnect.EndTransaction(xpathCategoriesSystem, false);
								_dbConnect.EndTransaction(xpathTextSystem, false);

								//By a failed transaction the changes what made by the method 'context.DBParameters["..."].Value = value;'
								//must be undone
								context.RejectChanges();

								return;
							}

							//Commit transaction
							_dbConnect.EndTransaction(xpathCategoriesSystem, true);
							_dbConnect.EndTransaction(xpathTextSystem, true);

							#endregion
							//End set category phase
						}
						break;
				}
			}
		}

		/// <summary>
		/// Sets a XmlDB-Parameter in the case of the node category exists.
		/// </summary>
		/// <param name="textNode"></param>
		/// <param name="textParams"></param>
		private void SetLogTextDBParameter(XmlNode textNode, string textParams)
		{
			if (textNode != null)
			{
				//A LogText text definition must be added or created without an existing single text definition.
				XmlNode textsNode = textNode.SelectSingleNode("Texts");
				XmlAttribute attr = null;
				if (textsNode == null)
				{
					// The Texts container is created with an empty namespace URI; the lookups in
					// this method use unprefixed names, which match elements in no namespace.
					textsNode = textNode.AppendChild(textNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Texts", ""));
				}
				//Using or addind a new node
				XmlNode singleTextNode = textsNode.SelectSingleNode("Text[@Name='LogText']");
				if (singleTextNode == null)
				{
					//Add new node
					singleTextNode = textsNode.AppendChild(textsNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Text", ""));
					//Add attributes
					attr = textsNode.OwnerDocument.CreateAttribute("Name");
					attr.Value = "LogText";
					singleTextNode.Attributes.Append(attr);
					attr = textsNode.OwnerDocument.CreateAttribute("Params");
					attr.Value = textParams;
					singleTextNode.Attributes.Append(attr);
					//Insert the new node before the first text node of the 'XML group node'
					if (textsNode.FirstChild != null) textsNode.InsertBefore(singleTextNode, textsNode.FirstChild);
					else textsNode.AppendChild(singleTextNode);
				}
				else
				{
					//Use existing node
					attr = singleTextNode.Attributes["Params"];
					// An existing entry without a Params attribute is left as it is; no attribute
					// is added.
					if (attr != null) attr.Value = textParams;
				}
			}
		}

		/// <summary>
		/// Same steps as SetLogTextDBParameter, but for the language database copy, where the
		/// LogText entry carries the Text attribute instead of Params.
		/// </summary>
		private void SetLogTextLGParameter(XmlNode textNode, string text)
		{
			if (textNode != null)
			{
				//A LogText text definition must be added or created without an existing single text definition.
				XmlNode textsNode = textNode.SelectSingleNode("Texts");
				XmlAttribute attr = null;
				if (textsNode == null)
				{
					textsNode = textNode.AppendChild(textNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Texts", ""));
				}
				//Using or addind a new node
				XmlNode singleTextNode = textsNode.SelectSingleNode("Text[@Name='LogText']");
				if (singleTextNode == null)
				{
					//Add new node
					singleTextNode = textsNode.AppendChild(textsNode.OwnerDocument.CreateNode(XmlNodeType.Element, "Text", ""));
					//Add attributes
					attr = textsNode.OwnerDocument.CreateAttribute("Name");
					attr.Value = "LogText";
					singleTextNode.Attributes.Append(attr);
					attr = textsNode.OwnerDocument.CreateAttribute("Text");
					attr.Value = text;
					singleTextNode.Attributes.Append(attr);
					//Insert the new node before the first text node of the 'XML group node'
					if (textsNode.FirstChild != null) textsNode.InsertBefore(singleTextNode, textsNode.FirstChild);
					else textsNode.AppendChild(singleTextNode);
				}
				else
				{
					//Use existing node
					attr = singleTextNode.Attributes["Text"];
					if (attr != null) attr.Value = text;
				}
			}
		}

		/// <summary>
		/// Get configuration (properties for presentation) from the current node derived by their type.
		/// </summary>
		/// <param name="nodeType">The type of the current node.</param>
		/// <returns>The configuration or meta data for properties.</returns>
		private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
		{
			ConfigurationDictionary config = new ConfigurationDictionary(_resTexts);
			ConfigurationEntry entry;

			switch (nodeType)
			{
				case NodeTypes.Configuration:
					#region Add logging configuration entries
					entry = config.AddVisibleConfigurationEntry("PageEvent", FieldType.EnumBox, "ConfigurationNode.Parameter.FileChangeEvent");
					// PageEvent offers the values 0 to 5, each with a resource text whose key ends
					// in that value.
					for (int i = 0; i < 6; i++)
					{
						entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.FileChangeEvent.EnumValue." + i.ToString())));
					}

					config.AddInvisibleConfigurationEntry("LogPath", "ConfigurationNode.Parameter.LogPath");
					config.AddInvisibleConfigurationEntry("FileName", "ConfigurationNode.Parameter.FileName");
					config.AddInvisibleConfigurationEntry("FlushMaxEntries", "ConfigurationNode.Parameter.FlushMaxEntries");
					config.AddInvisibleConfigurationEntry("FlushTime", "ConfigurationNode.Parameter.FlushTime");
					config.AddInvisibleConfigurationEntry("MaxFiles", "ConfigurationNode.Parameter.MaxFilesCount");
					config.AddInvisibleConfigurationEntry("MaxSizeKb", "ConfigurationNode.Parameter.MaxFilesSize");
					
					// NewFileTrigger is created as a visible Variable entry and then hidden, so it
					// keeps its field type while staying off the page.
					entry = config.AddVisibleConfigurationEntry("NewFileTrigger", FieldType.Variable, "ConfigurationNode.Parameter.TriggerVariable");
					entry.Visible = false;
					
					config.AddInvisibleConfigurationEntry("ParamNames", "ConfigurationNode.Parameter.FileNameParameters");
					config.AddInvisibleConfigurationEntry("MaxEntries", "ConfigurationNode.Parameter.MaxEntries");
					#endregion
					break;

				case NodeTypes.Category:
				case NodeTypes.Event:
					/*
					 * The following two configuration entries won't be displayed in the property page.
					 * Look at the class LoggingSystem::EditorTable.UniqueDataRow.cs.
					 */
					config.AddInvisibleConfigurationEntry("UniqueDataRow");

					//The following entry won't be displayed in the property page.
					config.AddInvisibleConfigurationEntry("ParamNames");

					//The following configuration entry is necessary for the property page handling.
					//It's not visible in the property page.
					config.AddInvisibleConfigurationEntry("EventKey");

					//Add visible entries
					entry = config.AddVisibleConfigurationEntry("Name", FieldType.TextDefine, "Category.Parameter.Name");
					entry.FrozenColumnIndex = 1;
					// The fifth argument false marks this as the name check for categories and
					// events, while GetElementsConfiguration passes true for parameters.
					entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Xml, SystemTypes.Logging, nodeType, false, entry.ClipboardName, -1);
					config.AddVisibleConfigurationEntry("Cmt", FieldType.TextDefine, "Category.Parameter.Comment");
					config.AddVisibleConfigurationEntry("On", FieldType.CheckBox, "Category.Parameter.Enabled");
					config.AddVisibleConfigurationEntry("Text", FieldType.LanguageText, "Category.Parameter.TextID");

					if (nodeType == NodeTypes.Event)
					{
						// Only events have a LogText, so its columns are configured for events
						// only, matching GetParameter and GetSubGroups.
						config.AddInvisibleConfigurationEntry("ParamNamesLogText");
						config.AddVisibleConfigurationEntry("LogText", FieldType.LanguageTextLogging, "Category.Parameter.LogText");
					}
					break;
			}

			return config;
		}
		#endregion

		#region Get, Set SubGroups
		/// <summary>
		/// Returns the subgroups or null.
		/// </summary>
		/// <param name="node">The current node.</param>
		protected override EditorTable GetSubGroups(Node node)
		{
			Hashtable columnTypes = null;
			EditorTable table = null;

			switch (node.NodeType)
			{
				case NodeTypes.CategoriesFolder:
					#region Read categories

					columnTypes = new Hashtable();
					columnTypes.Add("On", typeof(bool));

					string xpath = "/child::MelveLorProjectFile/child::LoggingSystem/child::Categories/child::Category";
					string xpathTextGroup = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='LoggingSystem']/child::Groups/child::Group";

					table = _dbConnect.GetFilledEditorTableFromXPath("Category", xpath, columnTypes, null, xpathTextGroup);
					table.Columns["Name"].Unique = true;

					table.Configuration = GetGroupsConfiguration(NodeTypes.Category);
					AddCategorieSystemNamesToConfiguration(table.Configuration);
					table.Functions = EditFunctions.Addable | EditFunctions.Changable | EditFunctions.Removable | EditFunctions.PipeClipOperation;

					//PropertyPage captions
					table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.CategoryNode";

					table.Symbol = "LoggingCategory";
					table.Caption = _resTexts.GetText("Categories.Caption");
					table.CaptionItems = _resTexts.GetText("Category.Caption");

					//Create additional service for the property page
					table.CreateAddRowService(_resTexts.GetText("Category.New"), "Name");
					#endregion
					break;

				case NodeTypes.Category:
					#region Read events
					columnTypes = new Hashtable();
					columnTypes.Add("On", typeof(bool));

					string xpathEvents = this.GetXPath(node) + "/child::Events/child::Event";
					string xpathEventsText = GetTextGroupXPath(node) + "/child::Groups/child::Group";

					table = _dbConnect.GetFilledEditorTableFromXPath("Event", xpathEvents, columnTypes, null, xpathEventsText);
					table.Columns["Name"].Unique = true;
					// EventKey ties each grid row to its tree node by name; rows with no matching
					// child keep the empty default.
					table.Columns.Add("EventKey", typeof(string)).DefaultValue = "";
					table.Columns.Add("LogText", typeof(string)).DefaultValue = "";
					table.Columns.Add("ParamNamesLogText", typeof(string)).DefaultValue = "";

					foreach (DataRow evtTbl in table.Rows)
					{
						// Each row's LogText is read from its own event group, chosen by the row's
						// Name.
						string xpathEventTextLogText = xpathEventsText + string.Format("[@Name='{0}']/child::Texts/child::Text[@Name='LogText']", (string)evtTbl["Name"]);
						string textEventTextLogText = null;
						string paramsEventTextLogText = null;

						_dbConnect.GetDefaultText(xpathEventTextLogText, out textEventTextLogText, out paramsEventTextLogText);
						evtTbl["LogText"] = textEventTextLogText;
						evtTbl["ParamNamesLogText"] = paramsEventTextLogText;

						foreach (Node evtNode in node.Children)
						{
							if ((string)evtTbl["Name"] == evtNode.Text)
							{
								evtTbl["EventKey"] = evtNode.Key;
								break;
							}
						}
					}

					table.Configuration = GetGroupsConfiguration(NodeTypes.Event);
					AddEventSystemNamesToConfiguration(node, table.Configuration);
					table.Functions = EditFunctions.Addable | EditFunctions.Changable | EditFunctions.Removable | EditFunctions.PipeClipOperation;

					//PropertyPage captions
					table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.EventDataRowObject";
				
					table.Symbol = "LoggingEvent";
					table.Caption = _resTexts.GetText("Events.Caption");
					table.CaptionItems = _resTexts.GetText("Event.Caption");

					//Create additional service for the property page
					table.CreateAddRowService(_resTexts.GetText("Event.New"), "Name");
					#endregion
					break;
			}

			if (table != null)
			{
				table.ParentNode = node;
			}
			return table;
		}

		/// <summary>
		/// Set edit table to subgroups.
		/// </summary>
		/// <param name="node">The parent node.</param>
		/// <param name="groups">The groups to write.</param>
		protected override void SetSubGroups(Node node, EditorTable groups)
		{
			if (groups != null)
			{
				switch (node.NodeType)
				{
					case NodeTypes.CategoriesFolder:
					case NodeTypes.Category:
						DataTable changes = groups.GetChanges();
						if (changes != null)
						{
							//Changes row by row
							foreach (DataRow changeRow in changes.Rows)
							{
								switch (changeRow.RowState)
								{
									case DataRowState.Deleted:
										#region Remove category/event
										//Check ownership
										Node removeNode = _dbConnect.FindChildNodeByName(node, (string)changeRow["Name", DataRowVersion.Original]);
										this.RemoveCategoryOrEvent(removeNode, true);
										#endregion
										break;

									case DataRowState.Modified:
										#region Update category/event
										//Check ownership
										Node updateNode = _dbConnect.FindChildNodeByName(node, (string)changeRow["Name", DataRowVersion.Original]);
										EditorTable editTable = GetParameter(updateNode);
										DataRow row = editTable.Rows[0];

										foreach (DataColumn column in changes.Columns)
										{
											string columnName = column.ColumnName;
											ConfigurationEntry entry = editTable.Configuration[columnName];
											// Only visible columns, ParamNames, clipboard-bound
											// columns and columns without an entry are copied;
											// other hidden columns keep the values read from the
											// file.
											if (entry == null || entry.Visible || columnName == "ParamNames" || entry.ClipboardName != null)
											{
												//Add update column changes only
												row[columnName] = changeRow[column];
											}
										}
				
										SetParameter(updateNode, editTable);
										this.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, updateNode.Key));
										#endregion
										break;
									case DataRowState.Added:
										#region Add category/event
										//Add category/event
										Node addNode = AddNode(node.Key);
										if (addNode == null)
											break;
									
										//Set name to default name
										EditorTable addTable = GetParameter(addNode);
										row = addTable.Rows[0];

										foreach (DataColumn column in changes.Columns)
										{
											string columnName = column.ColumnName;
											ConfigurationEntry entry = addTable.Configuration[columnName];
											if (entry == null || entry.Visible || columnName == "ParamNames" || entry.ClipboardName != null)
											{
												//Add update column changes only
												row[columnName] = changeRow[column];
											}
										}

										SetParameter(addNode, addTable);
										this.OnAfterNodeAdded(new NodeEventArgs(this.SystemType, addNode.Key));
										#endregion
										break;
								}
							}
						}
						//Accept but the update process doesn't know the original and updated values of an table cell
						groups.AcceptChanges();
						break;
				}

			}
		}
		#endregion

		#region Get, Set Elements
		/// <summary>
		/// Get the configuration (properties for presentation) for the elements of a node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns>The configuration or meta data for columns.</returns>
		private ConfigurationDictionary GetElementsConfiguration(Node node)
		{
			ConfigurationDictionary config = new ConfigurationDictionary(_resTexts);
			if (node.NodeType == NodeTypes.Event)
			{
				// The following two configuration entries won't be displayed in the property page.
				// They needed to check changes in the method 'ConfigurationDictionary.HasChanges()',
				// see class 'LoggingSystem::EditorTable.UniqueDataRow.cs'.
				config.AddInvisibleConfigurationEntry("UniqueDataRow");
				config.AddInvisibleConfigurationEntry("ParamNames");
				//Added visible entries
				ConfigurationEntry entry = config.AddVisibleConfigurationEntry("Name", FieldType.TextDefine, "Event.Column.Name");
				entry.FrozenColumnIndex = 1;
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Xml, node.SystemType, node.NodeType, true, entry.ClipboardName, -1);
				config.AddVisibleConfigurationEntry("Source", FieldType.DynamicVariable, "Event.Column.Source");
				entry = config.AddVisibleConfigurationEntry("Type", FieldType.EnumBox, "Event.Column.Type");
				// Parameter Type offers the values 0 to 3, each with a resource text whose key
				// ends in that value.
				for (int i = 0; i <= 3; i++)
				{
					entry.EnumerationValues.Add(i, _resTexts.GetText("Event.Column.Type.EnumValue." + i.ToString()));
				}

				config.AddVisibleConfigurationEntry("Comment", FieldType.TextDefine, "Event.Column.Comment");
				config.AddVisibleConfigurationEntry("LanguageText", FieldType.LanguageText, "Event.Column.TextID");
				config.AddVisibleConfigurationEntry("Idx", FieldType.Number, "Event.Column.Idx");
			}
			return config;
		}

		/// <summary>
		/// Use this function to startup the InputElements() method of the PropertyPageControl.
		/// </summary>
		/// <param name="node">The node where to get the edit table.</param>
		/// <returns>The elements represented by an EditorTable.</returns>
		protected override EditorTable GetElements(Node node)
		{
			EditorTable table = null;
			switch (node.NodeType)
			{
				case NodeTypes.Event:
					//Show parameters
					table = this.GetParams(node);
					table.Configuration = GetElementsConfiguration(node);
					AddParamSystemNamesToConfiguration(node, table.Configuration);
					table.Functions = EditFunctions.Addable | EditFunctions.Changable | EditFunctions.Removable | EditFunctions.PipeClipOperation;
					table.TranslationBaseName = "Event.Column";

					// Column names are changed from the XML form to the form used in the editor,
					// and then back by the data writer on save.
					XMLHelper.RenameColumns(table, DatabaseTypes.Xml, DatabaseTypes.Cs);
					
					//PropertyPage captions
					table.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ParamDataRowObject";
				
					//Create additional service for the property page
					table.CreateAddRowService(_resTexts.GetText("Parameter.New"), "Name");

					table.CaptionItems = _resTexts.GetText("Parameter.Caption");
					table.Caption = _resTexts.GetText("Parameters.Caption");
					break;
			}

			if (table != null)
			{
				table.ParentNode = node;
			}
			return table;
		}

		/// <summary>
		/// Use this function to make all changes in the hierarchy below node permanently.
		/// </summary>
		/// <param name="node">The node where all changes must apply.</param>
		/// <param name="elements">Data changed by no special way in the node editor table</param>
		protected override void SetElements(Node node, EditorTable elements)
		{
			if (elements != null)
			{
				//Set Params
				switch (node.NodeType)
				{
					case NodeTypes.Event:
						//Xpath for both categories and events
						string xpath = this.GetXPath(node) + "/child::Params/child::Param";
						string xpathTextGroup = this.GetTextGroupXPath(node) + "/child::Texts/child::Text";

						//Save changes to the parameter trigger event
						_dbConnect.SetDataTable(elements, xpath, xpathTextGroup);
						break;
				}
			}
		}
		#endregion
		
		#region Initialize System Names
		/// <summary>
		/// Fixed names of the built-in entries: system categories, the system events of each, and
		/// the system parameters of each event, keyed as Category.Event.
		/// </summary>
		private void InitializeSystemNames()
		{
			//Categories
			List<string> list_Evt = null;
			List<string> list_Par = null;
			_listOfCategorieSystemNames.Add("Project");
			_listOfCategorieSystemNames.Add("UserSystem");

			//CategoryName=Project
			list_Evt = new List<string>();
			_listOfEventSystemNames.Add("Project", list_Evt);
			list_Evt.Add("Start");
			list_Evt.Add("Stop");

			//CategoryName=UserSystem
			list_Evt = new List<string>();
			_listOfEventSystemNames.Add("UserSystem", list_Evt);
			list_Evt.Add("LogOn");
			list_Evt.Add("LogOff");
			list_Evt.Add("AutoLogOff");
			list_Evt.Add("VerifyUser");
			list_Evt.Add("AddUser");
			list_Evt.Add("RemoveUser");
			list_Evt.Add("ChangeUser");
			list_Evt.Add("ChangeUserState");
			list_Evt.Add("ChangeUserPolicy");
			list_Evt.Add("ChangePassword");
			list_Evt.Add("ChangePasswordPolicy");
			list_Evt.Add("AddGroup");
			list_Evt.Add("ChangeGroup");
			list_Evt.Add("RemoveGroup");
			list_Evt.Add("AddRight");
			list_Evt.Add("RemoveRight");
			list_Evt.Add("ActivateRight");
			list_Evt.Add("DeactivateRight");

			//CategoryName.EventName=Project.Start
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("Project.Start", list_Par);
			list_Par.Add("ProjectName");
			list_Par.Add("Success");

			//CategoryName.EventName=Project.Stop
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("Project.Stop", list_Par);
			list_Par.Add("ProjectName");

			//CategoryName.EventName=UserSystem.LogOn
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.LogOn", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");
			list_Par.Add("GroupName");
			list_Par.Add("GroupText");

			//CategoryName.EventName=UserSystem.LogOff
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.LogOff", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");

			//CategoryName.EventName=UserSystem.AutoLogOff
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.AutoLogOff", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");
			
			//CategoryName.EventName=UserSystem.VerifyUser
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.VerifyUser", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");
			list_Par.Add("GroupName");
			list_Par.Add("GroupText");
			
			//CategoryName.EventName=UserSystem.AddUser
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.AddUser", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");
			list_Par.Add("GroupName");
			list_Par.Add("GroupText");
			
			//CategoryName.EventName=UserSystem.RemoveUser
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.RemoveUser", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");
			list_Par.Add("GroupName");
			list_Par.Add("GroupText");
			
			//CategoryName.EventName=UserSystem.ChangeUser
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.ChangeUser", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");
			list_Par.Add("PrevGroupName");
			list_Par.Add("PrevGroupText");
			list_Par.Add("NewGroupName");
			list_Par.Add("NewGroupText");
			
			//CategoryName.EventName=UserSystem.ChangeUserState
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.ChangeUserState", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");
			list_Par.Add("PreviousState");
			list_Par.Add("NewState");
			list_Par.Add("PreviousStateText");
			list_Par.Add("NewStateText");
			
			//CategoryName.EventName=UserSystem.ChangeUserPolicy
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.ChangeUserPolicy", list_Par);
			list_Par.Add("PrevMinimumLength");
			list_Par.Add("NewMinimumLength");
			list_Par.Add("PrevMaximumLength");
			list_Par.Add("NewMaximumLength");
			
			//CategoryName.EventName=UserSystem.ChangePassword
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.ChangePassword", list_Par);
			list_Par.Add("User");
			list_Par.Add("FullName");
			
			//CategoryName.EventName=UserSystem.ChangePasswordPolicy
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.ChangePasswordPolicy", list_Par);
			list_Par.Add("PrevMinimumLength");
			list_Par.Add("NewMinimumLength");
			list_Par.Add("PrevMaximumLength");
			list_Par.Add("NewMaximumLength");
			list_Par.Add("NewMustContainLetters");
			list_Par.Add("NewMustContainDigits");
			list_Par.Add("NewMustContainSpecialCharacters");
			list_Par.Add("NewMustContainUpperandLowerCase");
			list_Par.Add("PrevMaximumSubsequentEqualChars");
			list_Par.Add("NewMaximumSubsequentEqualChars");
			list_Par.Add("PrevMinimumDifferentChars");
			list_Par.Add("NewMinimumDifferentChars");
			list_Par.Add("PrevMinimumDiffCharsToPriorPW");
			list_Par.Add("NewMinimumDiffCharsToPriorPW");
			list_Par.Add("PrevPasswordAgingCount");
			list_Par.Add("NewPasswordAgingCount");
			list_Par.Add("PrevPasswordAgingTime");
			list_Par.Add("NewPasswordAgingTime");
			list_Par.Add("PrevForbiddenPasswords");
			list_Par.Add("NewForbiddenPasswords");
			list_Par.Add("NewUserNameUnequalPassword");
			
			//CategoryName.EventName=UserSystem.AddGroup
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.AddGroup", list_Par);
			list_Par.Add("GroupName");
			list_Par.Add("GroupText");
			list_Par.Add("Rights");
			list_Par.Add("UsersRemovable");
			list_Par.Add("AutoLogOffTime");
			list_Par.Add("RenewPasswordInterval");
			list_Par.Add("RenewPasswordHintTime");
			list_Par.Add("MaxFailedLogOns");
			list_Par.Add("UserExclusionTime");
			list_Par.Add("ExcludeInactiveUserTime");
			list_Par.Add("ProposeLastUserTime");
			list_Par.Add("MinimumPasswordAge");

			//CategoryName.EventName=UserSystem.ChangeGroup
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.ChangeGroup", list_Par);
			list_Par.Add("GroupName");
			list_Par.Add("GroupText");
			list_Par.Add("PrevRights");
			list_Par.Add("NewRights");
			list_Par.Add("NewUsersRemovable");
			list_Par.Add("PrevAutoLogOffTime");
			list_Par.Add("NewAutoLogOffTime");
			list_Par.Add("PrevRenewPasswordInterval");
			list_Par.Add("NewRenewPasswordInterval");
			list_Par.Add("PrevRenewPasswordHintTime");
			list_Par.Add("NewRenewPasswordHintTime");
			list_Par.Add("PrevMaxFailedLogOns");
			list_Par.Add("NewMaxFailedLogOns");
			list_Par.Add("PrevUserExclusionTime");
			list_Par.Add("NewUserExclusionTime");
			list_Par.Add("PrevExcludeInactiveUserTime");
			list_Par.Add("NewExcludeInactiveUserTime");
			list_Par.Add("PrevProposeLastUserTime");
			list_Par.Add("NewProposeLastUserTime");
			list_Par.Add("PrevMinimumPasswordAge");
			list_Par.Add("NewMinimumPasswordAge");

			//CategoryName.EventName=UserSystem.RemoveGroup
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.RemoveGroup", list_Par);
			list_Par.Add("GroupName");
			list_Par.Add("GroupText");
			
			//CategoryName.EventName=UserSystem.AddRight
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.AddRight", list_Par);
			list_Par.Add("RightName");
			list_Par.Add("RightText");
			
			//CategoryName.EventName=UserSystem.RemoveRight
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.RemoveRight", list_Par);
			list_Par.Add("RightName");
			list_Par.Add("RightText");
			
			//CategoryName.EventName=UserSystem.ActivateRight
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.ActivateRight", list_Par);
			list_Par.Add("RightName");
			list_Par.Add("RightText");
			
			//CategoryName.EventName=UserSystem.DeactivateRight
			list_Par = new List<string>();
			_listOfParamSystemNames.Add("UserSystem.DeactivateRight", list_Par);
			list_Par.Add("RightName");
			list_Par.Add("RightText");
		}

		//Category
		private void AddCategorieSystemNamesToConfiguration(ConfigurationDictionary config)
		{
				//Add categories systems
				if (!_quadatoFlag && config != null)
				{
					foreach (string systemName in _listOfCategorieSystemNames)
					{
						config["Name"].AddSystemName(systemName);
					}
				}
		}

		//Event
		private void AddEventSystemNamesToConfiguration(Node nd, ConfigurationDictionary config)
		{
			//Add event systems based on the current category node
			if (!_quadatoFlag && config != null)
			{
				if (nd.NodeType == NodeTypes.Category)
				{
					// For a category node, its own name selects the list; for an event, its parent
					// category's name does.
					if (_listOfEventSystemNames.ContainsKey(nd.Text))
					{
						foreach (string systemName in _listOfEventSystemNames[nd.Text])
						{
							config["Name"].AddSystemName(systemName);
						}
					}
				}
				else if (nd.NodeType == NodeTypes.Event)
				{
					//Get category node name
					if (_listOfEventSystemNames.ContainsKey(_systemRoot.FlatNodes[nd.ParentKey].Text))
					{
						foreach (string systemName in _listOfEventSystemNames[_systemRoot.FlatNodes[nd.ParentKey].Text])
						{
							config["Name"].AddSystemName(systemName);
						}
					}
				}
			}
		}

		//Parameter
		private void AddParamSystemNamesToConfiguration(Node nd, ConfigurationDictionary config)
		{
			//Add parameter systems based on the current events node
			if (!_quadatoFlag && config != null)
			{
				// Parameters are looked up only by event name, combined with each system category
				// in turn, so an event in a user category whose name matches a system event gets
				// no system names, and a name found under two categories registers the names of
				// both.
				foreach (string categorySystemName in _listOfCategorieSystemNames)
				{
					if (_listOfParamSystemNames.ContainsKey(categorySystemName + "." + nd.Text))
					{
						foreach (string systemName in _listOfParamSystemNames[categorySystemName + "." + nd.Text])
						{
							config["Name"].AddSystemName(systemName);
						}
					}
				}
			}
		}
		#endregion
	}
}
