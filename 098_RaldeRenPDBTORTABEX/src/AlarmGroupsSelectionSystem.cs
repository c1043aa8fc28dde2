/*
 * Provides the alarm group selection system as a bare root node. The constructor keeps the
 * database connection, loads the alarm resource texts in the project's language and creates a root
 * node whose type comes from the SystemType override. Every tree and editor table operation throws
 * NotSupportedException, so callers can read the root and its texts but cannot initialize, add,
 * remove, read or write groups here.
 */
using System;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX
{
    public class AlarmGroupsSelectionSystem : SystemBase, ISystem
    {
        #region const

        const string ROOTNODE_KEY = "MainAlarmGroupsSelection";

        #endregion

        #region filds

        DBConnectTORTABEX dbConnect;

        #endregion

        #region Constructor

        public AlarmGroupsSelectionSystem(DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;

            // Reads dbConnect.ProjectInfo, so both must be non-null when this system is
            // constructed or a NullReferenceException is thrown.
            _resTexts = new ResourceHelper("Resources.Alarm", this.dbConnect.ProjectInfo.LCID);
            // The display text is this fixed string rather than a resource lookup, unlike the
            // project system's root, which takes its text from the resources.
            _systemRoot = new RootNode(this.SystemType, "AlarmGroupsSelectionSystem", ROOTNODE_KEY);
        }
        #endregion

        #region public functions



        public override SystemTypes SystemType
        {
            get { return SystemTypes.AlarmGroupSelection; }
        }

        public override void InitializeGroups()
        {
            throw new NotSupportedException();
        }

        public override Node AddNode(string parentkey)
        {
            throw new NotSupportedException();
        }

        public override bool RemoveNode(string key)
        {
            throw new NotSupportedException();
        }

        protected override EditorTable GetElements(Node node)
        {
            throw new NotSupportedException();
        }

        protected override EditorTable GetParameter(Node node)
        {
            throw new NotSupportedException();
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            throw new NotSupportedException();
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            throw new NotSupportedException();
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            throw new NotSupportedException();
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
