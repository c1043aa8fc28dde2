/*
 * Edits a RecipeNode's initial recipe name and description plus four boolean options. DataSource
 * copies the node's values into the controls and only then attaches the change handlers. Those
 * handlers write each edit straight back to the matching node property. Re-assigning DataSource
 * first detaches them, so each handler stays subscribed at most once. SaveData commits the node
 * through ApplyChanges and also runs whenever the page loses focus, and disposal detaches the
 * handlers through DisposeObjects.
 */
using System;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
    public partial class Transfer : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// The change handlers are attached only while this holds a RecipeNode, so they use it
        /// without a null check.
        /// </summary>
        RecipeNode _recipeNode = null;

        public Transfer()
        {
            InitializeComponent();

            CreateEvents();
        }

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            // CreateEvents attaches nothing; the only subscriptions to undo are the value handlers
            // that DataSource adds.
            DeleteGridRefreshEvents();
        }
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
        }



        #region IPropertyDialog-Member

        public string Caption
        {
            get
            {
                return this.GetMyText("grpTransfer");
            }
        }

        public object DataSource
        {
            set
            {
                // Only a RecipeNode is accepted; any other value, or null, leaves the controls
                // showing their previous contents.
                // Handlers are detached while the controls are filled, so loading values does
                // not write them straight back into the node as if the user had changed them.
                DeleteGridRefreshEvents();
                _recipeNode = value as RecipeNode;
                if (_recipeNode != null)
                {
                    txtInitialRecipeName.Value = MelveLor.Development.CGlobal.GetStringValue(_recipeNode.InitialRecipeName);
                    txtInitialRecipeDescription.Value = MelveLor.Development.CGlobal.GetStringValue(_recipeNode.InitialRecipeDescription);
                    chkSaveDirekt.Checked = _recipeNode.SaveChangedValuesDirect;
                    chkWriteDirekt.Checked = _recipeNode.WriteChangedValuesDirect;
                    chkKernSaveDirekt.Checked = _recipeNode.SaveChangedVariablesKernelValuesDirect;
                    chkLoadLastRecipeFileOnStartup.Checked = _recipeNode.LoadLastRecipeFileOnStartup;

                    // Reached only for a RecipeNode, so after a null or foreign value the handlers
                    // stay detached and control edits are not stored anywhere.
                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            // With no node set, saving does nothing.
            if (_recipeNode != null)
            {
                _recipeNode.ApplyChanges();
            }
        }
        #endregion

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }
        #region Leaving
        protected override void OnLeave(EventArgs e)
        {
            // Committing on leave applies this page's edits to the node when focus moves
            // elsewhere, even if SaveData is never called separately.
            this.SaveData();
            base.OnLeave(e);
        }

        #endregion

        #region Events
        private void CreateGridRefreshEvents()
        {
            // Both edit controls share one handler and all four check boxes share another. The
            // handlers tell the senders apart by comparing them with each field.
            txtInitialRecipeName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtInitialRecipeDescription.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            chkSaveDirekt.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkWriteDirekt.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkKernSaveDirekt.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkLoadLastRecipeFileOnStartup.CheckedChanged += new EventHandler(CheckBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            // A newly built delegate with the same target and method equals the one added earlier,
            // so these lines remove the existing subscriptions. Removing one that is not attached
            // leaves the event unchanged.
            txtInitialRecipeName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtInitialRecipeDescription.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            chkSaveDirekt.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkWriteDirekt.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkKernSaveDirekt.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkLoadLastRecipeFileOnStartup.CheckedChanged -= new EventHandler(CheckBoxChanged);
        }
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl textBox = sender as MelveLor.Development.EditControl.EditControl;
            if (textBox != null)
            {
                if (textBox == txtInitialRecipeName)
                {
                    _recipeNode.InitialRecipeName = (string)textBox.Value;
                }
                else if (textBox == txtInitialRecipeDescription)
                {
                    _recipeNode.InitialRecipeDescription = (string)textBox.Value;
                }
            }
        }
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                // Each box maps to exactly one node property, and a sender matching none of the
                // four is ignored.
                if (checkBox == chkSaveDirekt)
                {
                    _recipeNode.SaveChangedValuesDirect = checkBox.Checked;
                }
                else if (checkBox == chkWriteDirekt)
                {
                    _recipeNode.WriteChangedValuesDirect = checkBox.Checked;
                }
                else if (checkBox == chkKernSaveDirekt)
                {
                    _recipeNode.SaveChangedVariablesKernelValuesDirect = checkBox.Checked;
                }
                else if (checkBox == chkLoadLastRecipeFileOnStartup)
                {
                    _recipeNode.LoadLastRecipeFileOnStartup = checkBox.Checked;
                }
            }
        }
        #endregion
    }
}
