/*
 * Provides the recipe selection system as a root node only. The constructor keeps the database
 * connection, loads the recipe resource texts for the project's LCID and creates the root node
 * under ROOTNODE_KEY, typed as RezeptGroupSelection through the override. Every group, node and
 * editor table member throws NotSupportedException.
 */
using System;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX
{
    public class RecipeSelectionSystem : SystemBase, ISystem
    {
        #region const

        const string ROOTNODE_KEY = "MainRecipeSelection";

        #endregion

        #region filds

        DBConnectTORTABEX dbConnect;

        #endregion

        #region Constructor

        public RecipeSelectionSystem(DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;

            // Needs a non-null dbConnect with a ProjectInfo, whose LCID chooses the language of
            // the recipe texts.
            _resTexts = new ResourceHelper("Resources.Recipe", this.dbConnect.ProjectInfo.LCID);
            // The root's display text is this fixed string rather than one of the loaded texts.
            _systemRoot = new RootNode(this.SystemType, "RecipeSelectionSystem", ROOTNODE_KEY);
        }
        #endregion

        #region public functions

        public override SystemTypes SystemType
        {
            get { return SystemTypes.RezeptGroupSelection; }
        }

        public override void InitializeGroups()
        {
            // Throws on every call, so this system cannot hold groups below its root.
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
