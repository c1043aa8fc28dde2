/*
 * Builds the supervision system's tree root, captioned with the "MainNode" text from the
 * "Supervision" resources in the project's locale and marked with open and closed symbols, and
 * reports its system type as Supervision; node handling beyond that is inherited from SystemBase.
 */
using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX
{
    /// <summary>
    /// Ralderen supervision system
    /// </summary>
    public class SupervisionSystem : SystemBase, ISystem
    {
        const string ROOTNODE_KEY = "MainSupervision";

        private DBConnectTORTABEX dbConnect;

        public SupervisionSystem(DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;

            // The resource helper must exist before the root node is built, because the root's
            // caption is read from it.
            this._resTexts = new ResourceHelper("Resources.Supervision", this.dbConnect.ProjectInfo.LCID);

            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);

            _systemRoot.Symbol = "SupervisionSystem closed";
            _systemRoot.SymbolSelected = "SupervisionSystem open";
        }

        #region SystemBase methods

        public override SystemTypes SystemType
        {
            get { return SystemTypes.Supervision; }
        }

        #endregion
    }
}
