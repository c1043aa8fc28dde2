/*
 * Provides the design system as a root node only: the constructor keeps the database connection
 * and creates a root node keyed by ROOTNODE_KEY, typed by the SystemType override. Unlike the
 * alarm, recipe and right selection systems, it loads no resource texts. Every group, node and
 * editor table member throws NotSupportedException.
 */
using System;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX
{
    public class DesignSystem : SystemBase, ISystem
    {
        #region const

        const string ROOTNODE_KEY = "MainDesign";

        #endregion

        #region filds

        DBConnectTORTABEX dbConnect;

        #endregion

        #region Constructor

        public DesignSystem(DBConnectTORTABEX dbConnect)
        {
            // The connection is stored, but nothing in the constructor dereferences it, so a null
            // value is accepted here without an exception.
            this.dbConnect = dbConnect;

            _systemRoot = new RootNode(this.SystemType, "DesignSystem", ROOTNODE_KEY);
        }
        #endregion

        #region public functions

        public override SystemTypes SystemType
        {
            get { return SystemTypes.Design; }
        }

        public override void InitializeGroups()
        {
            // Throws on every call, including repeated ones, because there is no initialized state
            // to check.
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
