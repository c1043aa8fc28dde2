/*
 * Builds a tree of language text groups from the TidxGroups table and serves the text rows under
 * each group as an editable table. InitializeGroups picks one of two queries by the current text
 * type. Each query walks up to eight ancestor levels per group to build a dotted path. One node is
 * added per result row under a root node, keyed by the group's ID. Each node keeps its row's
 * columns, and GetElements later reads the stored ID to load that group's TidxTexts rows with the
 * development-language column. The text type changes only through SetParameter on the root node,
 * so a new value shows in the tree only after InitializeGroups runs again.
 */
using System;
using System.Data;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Access;
using MelveLor.PDB.Helper;

using MelveLor.PDB.Shared;

namespace MelveLor.PDB.Access
{
    /// <summary>
    /// Nodes cannot be added or removed through AddNode and RemoveNode; the tree comes only from
    /// the database query, and its group names are editable only as node captions.
    /// </summary>
    class LanguageTextSelectionSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key of the root node; top-level groups (ParentID 0) pass it as their parent key, so they
        /// hang directly under the root.
        /// </summary>
        private const string cNodeKeyMainLanguageTextSelection = "MainLanguageTextSelection";

        private ScriptEngineADONET _parentScriptEngine;

        public override SystemTypes SystemType
        {
            get { return SystemTypes.LanguageTextSelection; }
        }

        public override bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Chooses which query InitializeGroups runs and which symbol each group node gets; starts
        /// as Application and changes only when SetParameter is called for the root node.
        /// </summary>
        private TextTypes _textType = TextTypes.Application;

        public LanguageTextSelectionSystem(ScriptEngineADONET parentScriptEngine)
        {
            _parentScriptEngine = parentScriptEngine;

            // Captions come from the Resources.Language set for the project's LCID;
            // TranslateGroupNameFromDBToExplorer and GetElementsConfiguration both read from this
            // helper.
            _resTexts = new ResourceHelper("Resources.Language", _parentScriptEngine.ProjectInfo.LCID);
            
            _systemRoot = new RootNode(this.SystemType, "LanguageTextSelectionSystem", cNodeKeyMainLanguageTextSelection);
        }

        /// <summary>
        /// Rebuilds the whole group tree from the database for the current text type; call it again
        /// after SetParameter changes the type.
        /// </summary>
        public override void InitializeGroups()
        {
            _parentScriptEngine.Reset();

            if (_systemRoot != null)
            {
                // Clearing both collections and then re-adding the root to FlatNodes rebuilds the
                // tree from scratch on each call, so groups from an earlier text type don't
                // linger.
                _systemRoot.FlatNodes.Clear();
                _systemRoot.Children.Clear();
                _systemRoot.FlatNodes.Add(_systemRoot);
            }

            string sqlExpression = null;

            switch (_textType)
            {
                case TextTypes.Application:
                    // TidxGroups_8 is the group returned, TidxGroups_7 its parent, and so on up to
                    // TidxGroups, its eighth ancestor, each joined on ParentID = ID. LEFT JOIN
                    // keeps groups with shorter ancestor chains, leaving the missing levels Null.
                    // FullName concatenates the nine Name columns outermost first, with IIf adding
                    // a '.' after a level; a Null level adds nothing, since & treats Null as empty
                    // and IIf on Null takes the '' branch. WHERE keeps groups whose chain, the
                    // group itself included, reaches a top-level group named Application. Groups
                    // nested deeper than eight ancestors below it are not returned.
                    sqlExpression = "SELECT " +
                                       "TidxGroups_8.Name, " +
                                       "TidxGroups_8.ID, " +
                                       "TidxGroups_8.ParentID, " +
                                       "TidxGroups.Name & IIf(TidxGroups.Name,'.','') & TidxGroups_1.Name & IIf(TidxGroups_1.Name,'.','') & TidxGroups_2.Name & " +
                                       "IIf(TidxGroups_2.Name,'.','') & TidxGroups_3.Name & IIf(TidxGroups_3.Name,'.','') & TidxGroups_4.Name & " +
                                       "IIf(TidxGroups_4.Name,'.','') & TidxGroups_5.Name & IIf(TidxGroups_5.Name,'.','') & TidxGroups_6.Name & " +
                                       "IIf(TidxGroups_6.Name,'.','') & TidxGroups_7.Name & IIf(TidxGroups_7.Name,'.','') & TidxGroups_8.Name AS FullName " +
                                    "FROM TidxGroups AS TidxGroups_8 " +
                                    "LEFT JOIN ( " +
                                            "TidxGroups AS TidxGroups_7 " + 
                                            "LEFT JOIN ( " +
                                                      "TidxGroups AS TidxGroups_6 " +
                                                      "LEFT JOIN ( " +
                                                                "TidxGroups AS TidxGroups_5 " +
                                                                "LEFT JOIN ( " +
                                                                          "TidxGroups AS TidxGroups_4 " +
                                                                          "LEFT JOIN ( " +
                                                                                    "TidxGroups AS TidxGroups_3 " +
                                                                                    "LEFT JOIN ( " +
                                                                                              "TidxGroups AS TidxGroups_2 " +
                                                                                              "LEFT JOIN ( " +
                                                                                                        "TidxGroups AS TidxGroups_1 " +
                                                                                                        "LEFT JOIN TidxGroups ON TidxGroups_1.ParentID = TidxGroups.ID " +
                                                                                                       ") ON TidxGroups_2.ParentID = TidxGroups_1.ID " +
                                                                                             ") ON TidxGroups_3.ParentID = TidxGroups_2.ID " +
                                                                                   ") ON TidxGroups_4.ParentID = TidxGroups_3.ID " +
                                                                        ") ON TidxGroups_5.ParentID = TidxGroups_4.ID " +
                                                              ") ON TidxGroups_6.ParentID = TidxGroups_5.ID " +
                                                     ") ON TidxGroups_7.ParentID = TidxGroups_6.ID " +
                                          ") ON TidxGroups_8.ParentID = TidxGroups_7.ID " +
                                    "WHERE " +
                                       "(TidxGroups.ParentID = 0 AND TidxGroups.Name = 'Application') OR " +
                                       "(TidxGroups_1.ParentID  = 0 AND TidxGroups_1.Name = 'Application' ) OR " +
                                       "(TidxGroups_2.ParentID  = 0 AND TidxGroups_2.Name = 'Application' ) OR " +
                                       "(TidxGroups_3.ParentID = 0 AND TidxGroups_3.Name = 'Application' ) OR " +
                                       "(TidxGroups_4.ParentID = 0 AND TidxGroups_4.Name = 'Application' ) OR " +
                                       "(TidxGroups_5.ParentID = 0 AND TidxGroups_5.Name = 'Application' ) OR " +
                                       "(TidxGroups_6.ParentID = 0 AND TidxGroups_6.Name = 'Application' ) OR " +
                                       "(TidxGroups_7.ParentID = 0 AND TidxGroups_7.Name = 'Application' ) OR " +
                                       "(TidxGroups_8.ParentID = 0 AND TidxGroups_8.Name = 'Application' ) " +
                                    "ORDER BY " +
                                       "(TidxGroups.Name & " +
                                       "IIf(TidxGroups.Name,'.','') & " +
                                       "TidxGroups_1.Name & " +
                                       "IIf(TidxGroups_1.Name,'.','') & " +
                                       "TidxGroups_2.Name & " +
                                       "IIf(TidxGroups_2.Name,'.','') & " +
                                       "TidxGroups_3.Name & " +
                                       "IIf(TidxGroups_3.Name,'.','') & " +
                                       "TidxGroups_4.Name & " +
                                       "IIf(TidxGroups_4.Name,'.','') & " +
                                       "TidxGroups_5.Name & " +
                                       "IIf(TidxGroups_5.Name,'.','') & " +
                                       "TidxGroups_6.Name & " +
                                       "IIf(TidxGroups_6.Name,'.','') & " +
                                       "TidxGroups_7.Name & " +
                                       "IIf(TidxGroups_7.Name,'.','') & " +
                                       "TidxGroups_8.Name)";
                    break;

                case TextTypes.Dialogs_or_Components:
                    // Same self-join, FullName path and ordering as the Application query. Only
                    // WHERE differs: it accepts chains whose top-level group is named Dialogs or
                    // Components, so both trees come back in one result.
                    sqlExpression = "SELECT " +
                                       "TidxGroups_8.Name, " +
                                       "TidxGroups_8.ID, " +
                                       "TidxGroups_8.ParentID, " +
                                       "TidxGroups.Name & IIf(TidxGroups.Name,'.','') & TidxGroups_1.Name & IIf(TidxGroups_1.Name,'.','') & TidxGroups_2.Name & " +
                                       "IIf(TidxGroups_2.Name,'.','') & TidxGroups_3.Name & IIf(TidxGroups_3.Name,'.','') & TidxGroups_4.Name & " +
                                       "IIf(TidxGroups_4.Name,'.','') & TidxGroups_5.Name & IIf(TidxGroups_5.Name,'.','') & TidxGroups_6.Name & " +
                                       "IIf(TidxGroups_6.Name,'.','') & TidxGroups_7.Name & IIf(TidxGroups_7.Name,'.','') & TidxGroups_8.Name AS FullName " +
                                    "FROM TidxGroups AS TidxGroups_8 " +
                                    "LEFT JOIN ( " +
                                            "TidxGroups AS TidxGroups_7 " + 
                                            "LEFT JOIN ( " +
                                                      "TidxGroups AS TidxGroups_6 " +
                                                      "LEFT JOIN ( " +
                                                                "TidxGroups AS TidxGroups_5 " +
                                                                "LEFT JOIN ( " +
                                                                          "TidxGroups AS TidxGroups_4 " +
                                                                          "LEFT JOIN ( " +
                                                                                    "TidxGroups AS TidxGroups_3 " +
                                                                                    "LEFT JOIN ( " +
                                                                                              "TidxGroups AS TidxGroups_2 " +
                                                                                              "LEFT JOIN ( " +
                                                                                                        "TidxGroups AS TidxGroups_1 " +
                                                                                                        "LEFT JOIN TidxGroups ON TidxGroups_1.ParentID = TidxGroups.ID " +
                                                                                                       ") ON TidxGroups_2.ParentID = TidxGroups_1.ID " +
                                                                                             ") ON TidxGroups_3.ParentID = TidxGroups_2.ID " +
                                                                                   ") ON TidxGroups_4.ParentID = TidxGroups_3.ID " +
                                                                        ") ON TidxGroups_5.ParentID = TidxGroups_4.ID " +
                                                              ") ON TidxGroups_6.ParentID = TidxGroups_5.ID " +
                                                     ") ON TidxGroups_7.ParentID = TidxGroups_6.ID " +
                                          ") ON TidxGroups_8.ParentID = TidxGroups_7.ID " +
                                    "WHERE " +
                                       "(TidxGroups.ParentID = 0 AND TidxGroups.Name = 'Dialogs') OR " +
                                       "(TidxGroups_1.ParentID  = 0 AND TidxGroups_1.Name = 'Dialogs' ) OR " +
                                       "(TidxGroups_2.ParentID  = 0 AND TidxGroups_2.Name = 'Dialogs' ) OR " +
                                       "(TidxGroups_3.ParentID = 0 AND TidxGroups_3.Name = 'Dialogs' ) OR " +
                                       "(TidxGroups_4.ParentID = 0 AND TidxGroups_4.Name = 'Dialogs' ) OR " +
                                       "(TidxGroups_5.ParentID = 0 AND TidxGroups_5.Name = 'Dialogs' ) OR " +
                                       "(TidxGroups_6.ParentID = 0 AND TidxGroups_6.Name = 'Dialogs' ) OR " +
                                       "(TidxGroups_7.ParentID = 0 AND TidxGroups_7.Name = 'Dialogs' ) OR " +
                                       "(TidxGroups_8.ParentID = 0 AND TidxGroups_8.Name = 'Dialogs' ) " +
                                      "OR " +
                                       "(TidxGroups.ParentID = 0 AND TidxGroups.Name = 'Components') OR " +
                                       "(TidxGroups_1.ParentID  = 0 AND TidxGroups_1.Name = 'Components' ) OR " +
                                       "(TidxGroups_2.ParentID  = 0 AND TidxGroups_2.Name = 'Components' ) OR " +
                                       "(TidxGroups_3.ParentID = 0 AND TidxGroups_3.Name = 'Components' ) OR " +
                                       "(TidxGroups_4.ParentID = 0 AND TidxGroups_4.Name = 'Components' ) OR " +
                                       "(TidxGroups_5.ParentID = 0 AND TidxGroups_5.Name = 'Components' ) OR " +
                                       "(TidxGroups_6.ParentID = 0 AND TidxGroups_6.Name = 'Components' ) OR " +
                                       "(TidxGroups_7.ParentID = 0 AND TidxGroups_7.Name = 'Components' ) OR " +
                                       "(TidxGroups_8.ParentID = 0 AND TidxGroups_8.Name = 'Components' ) " +
                                    "ORDER BY " +
                                       "(TidxGroups.Name & " +
                                       "IIf(TidxGroups.Name,'.','') & " +
                                       "TidxGroups_1.Name & " +
                                       "IIf(TidxGroups_1.Name,'.','') & " +
                                       "TidxGroups_2.Name & " +
                                       "IIf(TidxGroups_2.Name,'.','') & " +
                                       "TidxGroups_3.Name & " +
                                       "IIf(TidxGroups_3.Name,'.','') & " +
                                       "TidxGroups_4.Name & " +
                                       "IIf(TidxGroups_4.Name,'.','') & " +
                                       "TidxGroups_5.Name & " +
                                       "IIf(TidxGroups_5.Name,'.','') & " +
                                       "TidxGroups_6.Name & " +
                                       "IIf(TidxGroups_6.Name,'.','') & " +
                                       "TidxGroups_7.Name & " +
                                       "IIf(TidxGroups_7.Name,'.','') & " +
                                       "TidxGroups_8.Name)";
                    break;
            }

            // The fields are the verb, the SQL, and the parameter names the results are stored
            // under; only @Data is read back below.
            string[] sc = { "DATAREADER | " + sqlExpression + " | @Data | @DataStructure" };
            _parentScriptEngine.Command(sc);
            // The result table is disposed when the loop ends, after every node has been built
            // from its rows.
            using (DataTable table = (DataTable)(_parentScriptEngine.GetParameterValue("@Data")))
            {
                // Every group node gets the same Edit function set.
                EditFunctions AllowedStandardFunctions = EditFunctions.Edit;

                Node subNode;
                foreach (DataRow aRow in table.Rows)
                {
                    // Direct casts: a Null Name or ParentID in TidxGroups throws
                    // InvalidCastException here, and ParentID must come back as a 32-bit integer.
                    string Name = (string)aRow["Name"];
                    int parentID = (int)aRow["ParentID"];

                    // Only the exact paths listed in TranslateGroupNameFromDBToExplorer get a
                    // localized caption; every other group keeps its database name.
                    TranslateGroupNameFromDBToExplorer((string)aRow["FullName"], ref Name);

                    string symbolFileName = null;
                    // In Application mode, top-level groups (ParentID 0) get the application
                    // symbol and deeper ones the text-group symbol; in the other mode every node
                    // gets the components symbol.
                    if (_textType == TextTypes.Application)
                    {
                        if (parentID == 0)
                        {
                            symbolFileName = "LanguageApplication";
                        }
                        else
                        {
                            symbolFileName = "LanguageTextGroup";
                        }
                    }
                    else
                    {
                        symbolFileName = "LanguageComponents";
                    }

                    // Keys are derived from database IDs. A row with ID 42 and ParentID 7 gets key
                    // "LanguageTextSelection42" and parent key "LanguageTextSelection7". A row
                    // with ParentID 0 instead gets the root key as its parent key.
                    subNode = new Node(this.SystemType, NodeTypes.LanguageTextSelection, Name, "LanguageTextSelection" + aRow["ID"].ToString(), parentID == 0 ? cNodeKeyMainLanguageTextSelection : "LanguageTextSelection" + parentID.ToString());
                    subNode.Symbol = symbolFileName;
                    subNode.Functions = AllowedStandardFunctions;

                    // Copies every result column except FullName into DBParameters; GetElements
                    // relies on the "ID" entry stored here to find the group's texts.
                    foreach (DataColumn aColumn in table.Columns)
                    {
                        if (aColumn.ColumnName != "FullName")
                        {
                            subNode.DBParameters.Add(aColumn.ColumnName, (new MelveLor.PDB.Collections.DBParameter(aRow[aColumn.ColumnName])));
                        }
                    }

                    // Rows arrive sorted by FullName, which puts each group before its own
                    // descendants, because a path sorts ahead of any longer path it prefixes.
                    _systemRoot.AddSubNode(subNode);
                }
            }
        }

        /// <summary>
        /// True only when the table is TidxTexts, TidxFontClasses or TalaMessageOuts (compared
        /// case-insensitively) and the column name starts with "L". For any other table it returns
        /// false without looking at the column name.
        /// </summary>
        private bool IsLanguageColumn(string BaseTableName, string BaseColumnNAme)
        {
            if (string.Compare(BaseTableName, "TidxTexts", true) == 0 || 
                string.Compare(BaseTableName, "TidxFontClasses", true) == 0 ||
                string.Compare(BaseTableName, "TalaMessageOuts", true) == 0)
            {
                // StartsWith is case-sensitive here, so a column starting with a lowercase "l" is
                // not matched; a null column name on a matching table throws.
                if (BaseColumnNAme.StartsWith("L"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces GroupName with a localized caption only when the full dotted path matches one
        /// of the listed cases exactly and case-sensitively; otherwise GroupName keeps the value
        /// passed in.
        /// </summary>
        private void TranslateGroupNameFromDBToExplorer(string FullName, ref string GroupName)
        {
            switch (FullName)
            {
                case "Application":
                case "ArchiveSystem":
                case "UserSystem":
                case "UserSystem.UserGroups":
                case "UserSystem.Rights":
                case "Dialogs":
                case "Components":
                case "AlarmSystem":
                case "AlarmSystem.Groups":
                case "AlarmSystem.Classes":
                case "LoggingSystem":
                case "ItemSystem":
                    // The resource key is the path with a "MainGroup." prefix; for example,
                    // "AlarmSystem.Groups" is looked up as "MainGroup.AlarmSystem.Groups".
                    GroupName = _resTexts.GetText("MainGroup." + FullName);
                    break;
            }
        }

        /// <summary>
        /// Always returns null, so no node can be added through this system.
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            return null;
        }

        /// <summary>
        /// Always returns false, so no node can be removed through this system.
        /// </summary>
        public override bool RemoveNode(string key)
        {
            return false;
        }

      
        /// <summary>
        /// Only the root node has parameters: a one-row table whose single TextTypes column holds
        /// the current text type. Every other node type yields null.
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            _parentScriptEngine.Reset();
            EditorTable parameters = null;
            switch (node.NodeType)
            {
                case NodeTypes.SystemRoot:
                    {
                        parameters = new EditorTable();
                        // The column default is Application, while the row below is filled with
                        // the current _textType, which may differ.
                        parameters.Columns.Add("TextTypes", typeof(TextTypes)).DefaultValue = TextTypes.Application;
                        DataRow newRow = parameters.NewRow();
                        newRow["TextTypes"] = _textType;
                        parameters.Rows.Add(newRow);

                        parameters.Configuration = new ConfigurationDictionary((ResourceHelper)null);
                        break;
                    }
            }

            return parameters;
        }

        /// <summary>
        /// For the root node, stores the chosen text type. The tree itself is not rebuilt here; the
        /// new type takes effect on the next InitializeGroups call. Other node types and null
        /// arguments change nothing.
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            _parentScriptEngine.Reset();
            if (node != null && parameter != null)
            {
                // Expects at least one row; an empty table makes Rows[0] throw before the node
                // type is checked.
                DataRow theRow = parameter.Rows[0];

                switch (node.NodeType)
                {
                    case NodeTypes.SystemRoot:
                        {
                            // The cell must hold a TextTypes value, or a value that unboxes to it;
                            // anything else throws InvalidCastException.
                            _textType = (TextTypes)theRow["TextTypes"];
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Column settings for the element table of a group node: Name is shown as an editable
        /// field with the "Text.Column.Name" caption, and UniqueDataRow is registered as hidden.
        /// Other node types get an empty configuration.
        /// </summary>
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            ConfigurationDictionary result = new ConfigurationDictionary(_resTexts);

            switch (node.NodeType)
            {
                case NodeTypes.LanguageTextSelection:
                    {
                        result.AddVisibleConfigurationEntry("Name", PDB.Collections.FieldType.Edit, "Text.Column.Name");
                        result.AddInvisibleConfigurationEntry(("UniqueDataRow"));
                        break;
                    }

            }

            return result;
        }

        /// <summary>
        /// The switch has no cases, so every node type returns null and no sub-group table is
        /// offered.
        /// </summary>
        protected override EditorTable GetSubGroups(Node node)
        {
            _parentScriptEngine.Reset();
            switch (node.NodeType)
            {
            }

            return null;
        }

        /// <summary>
        /// Loads the text rows of a group node and returns them with the element configuration and
        /// Edit functions attached. Other node types, including the root, return null.
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            _parentScriptEngine.Reset();
            EditorTable table = null;
            switch (node.NodeType)
            {
                case NodeTypes.LanguageTextSelection:
                    {
                        // The development LCID is inserted into the SQL as the second column name,
                        // and the group's ID from DBParameters becomes the filter. For a node with
                        // ID 42 the filter reads "WHERE ParentID = 42".
                        string sqlExpression = "SELECT Name, " + _parentScriptEngine.DevelopmentLCID + " FROM TidxTexts WHERE ParentID = " + node.DBParameters["ID"].Value?.ToString();
                        string[] sc = { "DATAREADER | " + sqlExpression + " | @Data " };
                        _parentScriptEngine.Command(sc);

                        // Unlike InitializeGroups, this cast expects the engine to return an
                        // EditorTable for @Data.
                        EditorTable dt = (EditorTable)(_parentScriptEngine.GetParameterValue("@Data"));
                        // Makes the table reject a second row with the same Name. If the loaded
                        // rows already share a name, setting this fails.
                        dt.Columns["Name"].Unique = true;

                        ConfigurationDictionary config = GetElementsConfiguration(node);
                        // Adds a configuration entry for the development-language column selected
                        // by the query above.
                        config.AddLanguageConfigurationEntry(_parentScriptEngine.DevelopmentLCID);

                        table = dt;
                        table.Configuration = config;
                        table.Functions = EditFunctions.Edit;

                        break;
                    }
            }
            return table;
        }

        /// <summary>
        /// The switch has no cases, so nothing is written for any node type, even when groups is
        /// non-null.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            if (groups != null)
            {
                switch (node.NodeType)
                {
                }
            }
        }

        /// <summary>
        /// The body is empty, so an edited element table passed here leaves the database unchanged.
        /// </summary>
        protected override void SetElements(Node node, EditorTable elements)
        {
        }
    }
}
