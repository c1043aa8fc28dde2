/*
 * Sets up the data-access selection system: the constructor keeps the connection, loads resource
 * texts for the project's LCID and creates the root node under ROOTNODE_KEY.
 */
using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess
{
    public class DataAccessSelectionSystem : SystemBase, ISystem
    {
        private const string ROOTNODE_KEY = "MainDataAccessSelection";

        private DBConnectTORTABEX dbConnect;

        public DataAccessSelectionSystem(DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;
            // Must follow the assignment above, since it reads the LCID through this.dbConnect.
            this._resTexts = new ResourceHelper("Resources.DataAccess", this.dbConnect.ProjectInfo.LCID);
            this._systemRoot = new RootNode(this.SystemType, "DataAccessSelectionSystem", ROOTNODE_KEY);
        }

        public override SystemTypes SystemType => SystemTypes.DataAccess;
    }
}
