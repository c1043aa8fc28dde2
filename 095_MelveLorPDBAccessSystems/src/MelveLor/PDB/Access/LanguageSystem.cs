/*
 * Exposes the project's language configuration as one tree system, with a root node keyed
 * "MainLanguage" and texts from "Resources.Language" in the project's LCID. The constructor also
 * reads the SystemTextsEditable setting under Development/LanguageSystem into a field. It then
 * creates a LanguageSystemHelper, which receives this instance and the texts. Node changes and all
 * editor table reads and writes are passed to that helper. InitializeGroups runs its setup only
 * once per instance.
 */
using MelveLor.PDB.Access;
using MelveLor.PDB.Access.Systems.Language;
using MelveLor.PDB.Helper;
using MelveLor.Development.Services;

namespace MelveLor.PDB.Access
{
    /// <summary>
    /// Class to handle the Language-System
    /// </summary>
    internal class LanguageSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key given to the root node built in the constructor.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainLanguage";

        public override SystemTypes SystemType
        {
            get { return SystemTypes.LanguageSystem; }
        }

        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }

        #region private Fields

        ProjectEngine projectEngine;
        /// <summary>
        /// Holds the SystemTextsEditable setting as read once in the constructor; it is not read
        /// again for the life of this instance.
        /// </summary>
        bool _quadatoFlag;
        /// <summary>
        /// Receives every call below; this class keeps no language data of its own.
        /// </summary>
        LanguageSystemHelper languageSystemHelper;

        #endregion

        public LanguageSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // Has to come before the root node and the helper, which both use _resTexts.
            _resTexts = new ResourceHelper("Resources.Language", this.projectEngine.ProjectInfo.LCID);
            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY)
            {
                Symbol = "LanguageSystem closed",
                SymbolSelected = "LanguageSystem open"
            };
            // Same global setting as ProjectEngine.QuadatoFlag, but read separately, so both
            // values come from the setting at their own read time.
            _quadatoFlag = MelveLor.Development.Services.Settings.GlobalSettings.GetValue("Development/LanguageSystem", "SystemTextsEditable", false, true);
            // Built last, after the texts and the flag are in place.
            languageSystemHelper = new LanguageSystemHelper(this, _resTexts);
        }

        public override void InitializeGroups()
        {
            if (_initialized)
                return;

            // The flag is set only after a successful Initialize, so a failure leads to a retry on
            // the next call.
            languageSystemHelper.Initialize();
            _initialized = true;
        }

        public override Node AddNode(string Parentkey)
        {
            // Whatever node the helper creates for that parent key is returned unchanged.
            return languageSystemHelper.AddNode(Parentkey);
        }

        public override bool RemoveNode(string Key)
        {
            // The helper's result is passed straight through.
            return languageSystemHelper.RemoveNode(Key);
        }

        protected override EditorTable GetParameter(Node node)
        {
            return languageSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            languageSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return languageSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }
        protected override EditorTable GetElements(Node node)
        {
            return languageSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            languageSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            languageSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }
    }
}
