/*
 * Sets up a selection system with root key "MainLanguageTextSelection". The constructor loads
 * resource texts for the project's LCID and creates the root with a fixed caption.
 */
using MelveLor.PDB.Helper;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX.Systems.Language
{
    public class LanguageTextSelectionSystem : SystemBase
    {
        private DBConnectTORTABEX dbConnect;

        const string cNodeKeyMainLanguageTextSelection = "MainLanguageTextSelection";

        TextTypes textType;

        public LanguageTextSelectionSystem(DBConnectTORTABEX dbConnect)
		{
            this.dbConnect = dbConnect;

			_resTexts = new ResourceHelper("Resources.Language", this.dbConnect.ProjectInfo.LCID);

			// Right after creation, the root receives a "TextTypes" DB parameter set to
			// TextTypes.NONE.
			_systemRoot = new RootNode(SystemType,
				"LanguageTextSelectionSystem",
				cNodeKeyMainLanguageTextSelection);

            ((Node)_systemRoot).DBParameters.Add("TextTypes", new DBParameter(TextTypes.NONE));
        }

        #region ISystem Members

		public override SystemTypes SystemType
		{
			get { return SystemTypes.LanguageTextSelectionSystem; }
		}

        #endregion
	}
}
