/*
 * Creates the trend selection system's root node, captioned with the fixed text
 * "TrendSelectionSystem" instead of a resource lookup, and reports the TrendSelection system type;
 * the resource helper still loads the trend texts for the project's locale.
 */
using RaldeRen.PDB;
using RaldeRen.PDB.TORTABEX;
using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX
{
    /// <summary>
    /// Trend selection system.
    /// </summary>
    public class TrendSelectionSystem : SystemBase, ISystem
    {
        const string ROOTNODE_KEY = "MainTrendSelection";

        private DBConnectTORTABEX dbConnect;

        public TrendSelectionSystem(DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;

            this._resTexts = new ResourceHelper("Resources.Trend", this.dbConnect.ProjectInfo.LCID);

            _systemRoot = new RootNode(SystemType, "TrendSelectionSystem", ROOTNODE_KEY);
        }

        #region SystemBase methods

        public override SystemTypes SystemType
        {
            get { return SystemTypes.TrendSelection; }
        }

        #endregion
    }
}
