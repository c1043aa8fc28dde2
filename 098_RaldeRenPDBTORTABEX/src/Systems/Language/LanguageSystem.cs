/*
 * Owns the tree root "MainLanguage" and hands all tree building and editor table reads and writes
 * to a LanguageSystemHelper. The constructor loads resource texts for the project's LCID and
 * creates the root with a localized caption. It builds the helper last, because the helper's
 * constructor reads this system's DBConnect. InitializeGroups runs the helper's setup once,
 * guarded by _initialized. AddNode and RemoveNode call InitializeGroups first, so the fixed nodes
 * exist before any key lookup.
 */
using MelveLor.PDB.Helper;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper;


namespace RaldeRen.PDB.TORTABEX.Systems.Language
{
	public class LanguageSystem : SystemBase
	{
		internal const string ROOTNODE_KEY = "MainLanguage";

        private DBConnectTORTABEX dbConnect;

		private LanguageSystemHelper languageSystemHelper;

        public LanguageSystem(DBConnectTORTABEX dbConnect)
		{
            this.dbConnect = dbConnect;

			_resTexts = new ResourceHelper("Resources.Language", this.dbConnect.ProjectInfo.LCID);
            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = @"LanguageSystem closed";
            _systemRoot.SymbolSelected = @"LanguageSystem open";

            languageSystemHelper = new LanguageSystemHelper(this, _resTexts);
        }

		internal DBConnectTORTABEX DBConnect
		{
            get { return dbConnect; }
		}

		internal LanguageSystemHelper LanguageSystemHelper
		{
			get { return languageSystemHelper; }
		}

		#region ISystem Member
		public override SystemTypes SystemType
		{
			get { return SystemTypes.LanguageSystem; }
		}

		/// <summary>
		/// Initialisiert das Projekt mit den vom System benötigten Elementen.
		/// </summary>
		public override void InitializeGroups()
		{
			// _initialized is set before the helper runs, so a re-entrant call during setup
			// returns at once instead of building the nodes twice.
			if (_initialized)
				return;
			_initialized = true;

			languageSystemHelper.Initialize();
		}

		public override Node AddNode(string parentkey)
		{
			this.InitializeGroups();

			return languageSystemHelper.AddNode(parentkey);
		}

		public override bool RemoveNode(string key)
		{
			this.InitializeGroups();

			return languageSystemHelper.RemoveNode(key);
		}

		/// <summary>
		/// The six editor table overrides forward unchanged to the helper, which picks the handler
		/// by node type and returns null for unhandled types.
		/// </summary>
		protected override EditorTable GetElements(Node node)
		{
			return this.languageSystemHelper.GetItemEditorTableFromProjectFile(node);
		}

		protected override EditorTable GetParameter(Node node)
		{
			return this.languageSystemHelper.GetParameterEditorTableFromProjectFile(node);
		}

		protected override EditorTable GetSubGroups(Node node)
		{
			return this.languageSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
		}

		protected override void SetElements(Node node, EditorTable elements)
		{
			this.languageSystemHelper.SetItemEditorTableToProjectFile(node, elements);
		}

		protected override void SetParameter(Node node, EditorTable parameter)
		{
            this.languageSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
		}

		protected override void SetSubGroups(Node node, EditorTable groups)
		{
            this.languageSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
		}
		#endregion
	}
}
