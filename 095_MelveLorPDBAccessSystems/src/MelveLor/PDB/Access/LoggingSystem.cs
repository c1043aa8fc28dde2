/*
 * Builds the logging branch of the project tree. The constructor loads texts for the project's
 * language, creates the root node under the key MainLogging, and then creates a
 * LoggingSystemHelper that gets this instance and those texts. InitializeGroups has the helper
 * build the groups once. The node and table overrides pass their arguments unchanged to that same
 * helper, which reads and writes the project file, so the helper has to exist before any of them
 * runs.
 */
using MelveLor.Development;

using MelveLor.PDB.Access.Systems.Logging;

namespace MelveLor.PDB.Access
{
    internal class LoggingSystem : SystemBase, ISystem
    {
        #region Constants
        /// <summary>
        /// Key of the logging root node, passed to RootNode in the constructor; it is internal so
        /// other code in the assembly can find the logging root by this key.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainLogging";
        #endregion

        #region Fields
        private ProjectEngine projectEngine;
        private bool _meyerFlag;
        private MelveLor.PDB.Access.Systems.Logging.LoggingSystemHelper loggingSystemHelper;
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the LoggingSystem class
        /// </summary>
        /// <param name="projectEngine"></param>
        public LoggingSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // Texts are chosen by the project's LCID, so node captions follow the project
            // language; _resTexts has to be set here because the next statement reads MainNode
            // from it.
            _resTexts = new MelveLor.PDB.Helper.ResourceHelper(@"Resources.Logging", this.projectEngine.ProjectInfo.LCID);

            // SystemType is a virtual call made during construction; it is safe here because the
            // override returns a constant and reads no field.
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = @"LoggingSystem closed";
            _systemRoot.SymbolSelected = @"LoggingSystem open";

            // Reads the boolean global setting SystemTextsEditable from Development/LanguageSystem
            // once, when the system is built.
            _meyerFlag = MelveLor.Development.Services.Settings.GlobalSettings.GetValue<bool>("Development/LanguageSystem", "SystemTextsEditable", false, true);

            // Created last because it receives _resTexts and this instance; creating it earlier
            // would hand it an unset _resTexts.
            loggingSystemHelper = new Systems.Logging.LoggingSystemHelper(this, _resTexts);
        }
        #endregion

        #region Properties
        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }
        #endregion


        #region ISystem Members

        public override SystemTypes SystemType
        {
            get { return SystemTypes.Logging; }
        }

        #endregion

        #region Functions


        public override void InitializeGroups()
        {
            // Makes repeated calls no-ops; the flag is set only after Initialize returns, so if
            // Initialize throws, a later call tries again.
            if (_initialized)
                return;

            loggingSystemHelper.Initialize();


            _initialized = true;
        } // InitializeGroups



        #region Node Add / Remove
        public override Node AddNode(string parentKey)
        {
            return loggingSystemHelper.AddNode( parentKey);
        } // AddNode

        public override bool RemoveNode(string key)
        {
            return loggingSystemHelper.RemoveNode( key);
        } // RemoveNode

        #endregion

        #region Tables
        protected override EditorTable GetParameter(Node node)
        {
            return loggingSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            loggingSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return loggingSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }


        protected override EditorTable GetElements(Node node)
        {
            return loggingSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            loggingSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            loggingSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }
        #endregion
        #endregion
    } // LoggingSystem

}
