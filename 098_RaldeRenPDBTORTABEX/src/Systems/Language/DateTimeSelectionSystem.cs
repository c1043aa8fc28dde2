/*
 * Sets up a selection system whose only content is a root node keyed "MainDateTimeSelection". The
 * constructor loads resource texts for the project's LCID, then creates that root.
 */
using MelveLor.PDB.Helper;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX.Systems.Language
{
	public class DateTimeSelectionSystem : SystemBase
	{
		const string ROOTNODE_KEY = "MainDateTimeSelection";
		DBConnectTORTABEX dbConnect;

		public DateTimeSelectionSystem(DBConnectTORTABEX dbConnect)
		{
            this.dbConnect = dbConnect;

			_resTexts = new ResourceHelper("Resources.Language", this.dbConnect.ProjectInfo.LCID);
            // The caption is a fixed string, not a resource lookup as in LanguageSystem.
            _systemRoot = new RootNode(SystemType, "DateTimeSelectionSystem", ROOTNODE_KEY);
		}

        #region ISystem Members

		public override SystemTypes SystemType
		{
			get { return SystemTypes.DateTimeSelectionSystem; }
		}

		#endregion
	}
}
