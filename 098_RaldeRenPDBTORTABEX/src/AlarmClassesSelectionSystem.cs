/*
 * Sets up the alarm class selection system by keeping the project connection, loading alarm
 * resource texts for the project's language and creating its root node.
 */
using MelveLor.PDB;

namespace RaldeRen.PDB.TORTABEX
{
	public class AlarmClassesSelectionSystem : SystemBase, ISystem
	{
		const string ROOTNODE_KEY = "MainAlarmClassesSelection";

		private DBConnectTORTABEX dbConnect;

		public AlarmClassesSelectionSystem(DBConnectTORTABEX dbConnect)
		{
			this.dbConnect = dbConnect;
			// ProjectInfo must be set on the connection, and its LCID chooses the language of the
			// loaded texts.
			this._resTexts = new MelveLor.PDB.Helper.ResourceHelper("Resources.Alarm", this.dbConnect.ProjectInfo.LCID);
			this._systemRoot = new RootNode(this.SystemType, "AlarmClassesSelectionSystem", ROOTNODE_KEY);
		}

		public override MelveLor.PDB.SystemTypes SystemType
		{
			get { return MelveLor.PDB.SystemTypes.AlarmClassesSelectionSystem; }
		}
	}
}
