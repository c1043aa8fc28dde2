/*
 * Exposes the project's alarm configuration as one system in the project tree. The constructor
 * loads the localized alarm texts and builds a root node keyed "MainAlarm". It then gives this
 * instance and those texts to an AlarmSystemHelper, and every add, remove, get and set call is
 * passed straight to that helper. InitializeGroups runs the helper's setup once, guarded by the
 * inherited _initialized flag.
 */
using MelveLor.PDB.Access.Systems.Alarm;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access
{
    internal class AlarmSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Used as the root node's key in the constructor.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainAlarm";

        public override SystemTypes SystemType => SystemTypes.AlarmSystem;

        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }

        /// <summary>
        /// Does all of the system's real work; each override below is a single forwarding call to
        /// it.
        /// </summary>
        AlarmSystemHelper alarmSystemHelper;
        private readonly ProjectEngine projectEngine;

        public AlarmSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // Texts come from the "Resources.Alarm" set in the project's LCID. This must come
            // first, because the root node caption and the helper both read _resTexts.
            _resTexts = new ResourceHelper("Resources.Alarm", this.projectEngine.ProjectInfo.LCID);
            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY)
            {
                Symbol = "AlarmSystem closed",
                SymbolSelected = "AlarmSystem open"
            };
            // Created last because it receives this instance and the texts set above.
            alarmSystemHelper = new AlarmSystemHelper(this, _resTexts);
        }
        public override void InitializeGroups()
        {
            if (_initialized)
            {
                return;
            }
            // The flag is set only after Initialize returns, so an exception leaves it false and
            // the next call runs the setup again.
            alarmSystemHelper.Initialize();
            _initialized = true;
        }
        public override Node AddNode(string parentkey)
        {
            // The new node's kind and key are decided entirely by the helper.
            return alarmSystemHelper.AddNode(parentkey);
        }

        public override bool RemoveNode(string key)
        {
            return alarmSystemHelper.RemoveNode(key);
        }

        protected override EditorTable GetParameter(Node node)
        {
            return alarmSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }
        protected override EditorTable GetSubGroups(Node node)
        {
            return alarmSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }
        protected override EditorTable GetElements(Node node)
        {
            return alarmSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            alarmSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            alarmSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }
        protected override void SetElements(Node node, EditorTable elements)
        {
            alarmSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }
    }
}
