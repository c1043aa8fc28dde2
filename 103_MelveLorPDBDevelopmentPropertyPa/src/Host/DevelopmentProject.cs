using System;
using MelveLor.PDB;

namespace MelveLor.Development
{
    /// <summary>
    /// The project that is open in the studio, as the property objects see it: its information and
    /// the communicator their data pages come from and go back to. The studio sets Current when it
    /// opens a project.
    /// </summary>
    public class DevelopmentProject
    {
        public DevelopmentProject(ICommunicator communicator)
        {
            Communicator = communicator;
        }

        public static DevelopmentProject Current { get; set; }

        public ICommunicator Communicator { get; }

        public IProjectInfo ProjectInfo
        {
            get { return Communicator?.ProjectInfo; }
        }

        /// <summary>
        /// Raised when a page asks to show the definition of a variable, a text or another
        /// definition (F12); the studio opens it.
        /// </summary>
        public event EventHandler<GoToEventArgs> GoToRequested;

        public void GoToVariable(GoToSourceInfoPropertyPage source, string variableName)
        {
            GoToRequested?.Invoke(this, new GoToEventArgs(source, SystemTypes.DataAccess, NodeTypes.None, null, variableName));
        }

        public void GoToText(GoToSourceInfoPropertyPage source, string textFullName)
        {
            GoToRequested?.Invoke(this, new GoToEventArgs(source, SystemTypes.Language, NodeTypes.None, null, textFullName));
        }

        /// <summary>
        /// Asks to show the text of a definition of the node (parameter or item row when
        /// isItemOrParameter is set, else a subgroup).
        /// </summary>
        public void GoToText(GoToSourceInfoPropertyPage source, Node parentNode, string definitionName, string definitionText, bool isItemOrParameter, string paramNames)
        {
            GoToRequested?.Invoke(this, new GoToEventArgs(source, SystemTypes.Language, parentNode?.NodeType ?? NodeTypes.None, parentNode?.Text, definitionText ?? definitionName));
        }

        public void GoToDefinition(GoToSourceInfoPropertyPage source, SystemTypes systemType, NodeTypes nodeType, string definitionGroupName, string definitionItemName)
        {
            GoToRequested?.Invoke(this, new GoToEventArgs(source, systemType, nodeType, definitionGroupName, definitionItemName));
        }

        /// <summary>
        /// true when the project keeps its recipes in XML files: the recipe system's configuration
        /// (node "RecipeSystemConfiguration") has the file mode RecipeFileModes.XML.
        /// </summary>
        public bool IsRecipeSystemConfigurationFileModeXML()
        {
            if (Communicator == null)
            {
                return false;
            }
            using (IDataPage dataPage = Communicator.GetDataPage(SystemTypes.Recipe, "RecipeSystemConfiguration", EditorTableTypes.Default, Guid.NewGuid()))
            {
                System.Data.DataTable parameter = dataPage?.Parameter;
                if (parameter == null || parameter.Rows.Count == 0 || !parameter.Columns.Contains("filemode") || parameter.Rows[0]["filemode"] is DBNull)
                {
                    return false;
                }
                return (int)parameter.Rows[0]["filemode"] == (int)MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeFileModes.XML;
            }
        }
    }

    public class GoToEventArgs : EventArgs
    {
        public GoToEventArgs(GoToSourceInfoPropertyPage source, SystemTypes systemType, NodeTypes nodeType, string groupName, string name)
        {
            Source = source;
            SystemType = systemType;
            NodeType = nodeType;
            GroupName = groupName;
            Name = name;
        }

        public GoToSourceInfoPropertyPage Source { get; }

        public SystemTypes SystemType { get; }

        public NodeTypes NodeType { get; }

        public string GroupName { get; }

        public string Name { get; }
    }
}
