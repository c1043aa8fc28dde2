/*
 * Sets up a selection system whose only content is a root node keyed "MainFontClassesSelection".
 * The constructor loads resource texts for the project's LCID before creating that root.
 */
using MelveLor.PDB.Helper;
using MelveLor.PDB;
using MelveLor.PDB.Collections;


namespace RaldeRen.PDB.TORTABEX.Systems.Language
{
    public class FontClassesSelectionSystem : SystemBase
	{
		const string ROOTNODE_KEY = "MainFontClassesSelection";

        private DBConnectTORTABEX dbConnect;

		public FontClassesSelectionSystem(DBConnectTORTABEX dbConnect) 
		{
            this.dbConnect = dbConnect;

			_resTexts = new ResourceHelper("Resources.Language", this.dbConnect.ProjectInfo.LCID);
            // The root caption is a fixed string rather than a localized text.
            _systemRoot = new RootNode(SystemType, "FontClassesSelectionSystem", ROOTNODE_KEY);
		}

        #region ISystem Members

		public override SystemTypes SystemType
		{
			get { return SystemTypes.FontClassesSelectionSystem; }
		}

        #endregion
	}
}
