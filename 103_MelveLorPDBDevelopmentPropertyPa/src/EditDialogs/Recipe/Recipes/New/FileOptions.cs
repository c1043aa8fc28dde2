/*
 * Lets a user edit a recipe node's file settings and factor settings. Setting DataSource copies
 * the node's values into the controls, and change handlers attached afterwards write each later
 * edit straight back to the node. The two browse buttons carry their target edit control in Tag,
 * so each button's click handler knows which field to fill. The relative/absolute radio pair
 * enables or disables the factor controls; absolute resets the factor to 0, and relative turns a 0
 * factor into 1. Leaving the control calls SaveData, and disposing it detaches every handler.
 */
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using System;
using System.Resources;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
    public partial class FileOptions : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited. It is null until a RecipeNode is assigned through DataSource. The
        /// model-sync handlers that write to it are attached only after a non-null node is
        /// assigned.
        /// </summary>
        private RecipeNode _recipeNode;

        public FileOptions()
            : base()
        {
            InitializeComponent();
            // Both calls touch controls that exist only after InitializeComponent has run, so they
            // must follow it.
            CreateEvents();
            InitTagProperties();
        }

        /// <summary>
        /// These handlers drive UI behaviour for the control's whole lifetime. The handlers that
        /// write to the node are wired separately by CreateGridRefreshEvents, so DataSource can
        /// switch them off while it loads.
        /// </summary>
        private void CreateEvents()
        {
            btnFilePath.Click += new EventHandler(SelectPath);
            btnFactorSetItem.Click += new EventHandler(SelectIntegerItem);
            rdbAbsolute.CheckedChanged += new EventHandler(this.rdbAbsolute_CheckedChanged);
            rdbRelativ.CheckedChanged += new EventHandler(this.rdbRelativ_CheckedChanged);
        }

        /// <summary>
        /// Mirrors CreateEvents and also removes the model-sync handlers. Removing a delegate that
        /// was never added has no effect, so this works whether or not a node was ever assigned.
        /// </summary>
        private void DeleteEvents()
        {
            btnFilePath.Click -= new EventHandler(SelectPath);
            btnFactorSetItem.Click -= new EventHandler(SelectIntegerItem);
            rdbAbsolute.CheckedChanged -= new EventHandler(this.rdbAbsolute_CheckedChanged);
            rdbRelativ.CheckedChanged -= new EventHandler(this.rdbRelativ_CheckedChanged);
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Called from the designer's Dispose. Handlers are removed only when disposing is true,
        /// not during finalization.
        /// </summary>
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

        public string Caption
        {
            // The caption is looked up by resource name through the base class's GetText.
            get { return GetMyText("grpFileOptions"); }
        }

        public Object DataSource
        {
            set
            {
                // A DataSource that is not a RecipeNode clears the node and leaves the controls
                // unchanged. SaveData then does nothing.
                // Model-sync handlers come off first, so filling the controls from a new node
                // never writes back into it. They go back on only after every control is
                // filled.
                DeleteGridRefreshEvents();
                _recipeNode = value as RecipeNode;
                if (_recipeNode != null)
                {
                    txtFilePath.Value = CGlobal.GetStringValue(_recipeNode.FilePath);
                    txtFileExtension.Value = CGlobal.GetStringValue(_recipeNode.FileExtension);
                    chkSaveSubRecipes.Checked = _recipeNode.SaveSubRecipes;
                    chkSaveChanges.Checked = _recipeNode.ActivateChangeLogging;
                    txtFactorSetItem.Value = CGlobal.GetStringValue(_recipeNode.ScheduledFactorVariable);
                    txtNormFaktor.Value = _recipeNode.StandardFactor;
                    // A nonzero standard factor means relative mode. For example, 2.5 checks
                    // Relativ and unchecks Absolute, while 0 checks Absolute.
                    if (_recipeNode.StandardFactor != 0)
                    {
                        rdbRelativ.Checked = true;
                    }
                    else
                    {
                        rdbRelativ.Checked = false;
                    }
                    // The CheckedChanged handlers from CreateEvents stay attached while loading,
                    // so these assignments may already run EnableNormFactorControls. The explicit
                    // call below covers the case where neither box changes state.
                    rdbAbsolute.Checked = !rdbRelativ.Checked;

                    this.EnableNormFactorControls();

                    // The box is set before EnableProtectRecipeManipulation, which may then
                    // disable it if the project's recipe configuration file mode is not XML.
                    chkProtectRecipeManipulation.Checked = _recipeNode.ProtectRecipeManipulation;
                    this.EnableProtectRecipeManipulation();

                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Edits already reached the node through the change handlers; this only asks the node to
        /// apply them. It does nothing when no node is assigned.
        /// </summary>
        public void SaveData()
        {
            if (_recipeNode != null)
            {
                _recipeNode.ApplyChanges();
            }
        }

        private void InitTagProperties()
        {
            // Overwrites the designer's "NO" Tag with the edit control that each browse button
            // fills. SelectPath and SelectIntegerItem read it back.
            btnFilePath.Tag = txtFilePath;
            btnFactorSetItem.Tag = txtFactorSetItem;
        }

        private string GetMyText(string name)
        {
            return base.GetText(name);
        }

        /// <summary>
        /// Relative mode enables the factor controls and replaces a "0" factor with "1". Absolute
        /// mode disables them and sets the factor to "0". Once the model-sync handlers are
        /// attached, that value also reaches the node. For example, switching to Absolute with a
        /// factor of 3 stores 0 in StandardFactor.
        /// </summary>
        private void EnableNormFactorControls()
        {
            if (rdbRelativ.Checked)
            {
                txtNormFaktor.Enabled = true;
                btnFactorSetItem.Enabled = true;
                txtFactorSetItem.Enabled = true;
                if (Convert.ToString(txtNormFaktor.Value) == "0")
                {
                    txtNormFaktor.Value = "1";
                }
            }
            else
            {
                txtNormFaktor.Enabled = false;
                btnFactorSetItem.Enabled = false;
                txtFactorSetItem.Enabled = false;
                txtNormFaktor.Value = "0";
            }
        }

        /// <summary>
        /// Shows information, if recipe manipulation protection is not supported.
        /// </summary>
        private void EnableProtectRecipeManipulation()
        {
            // Once this disables the box, nothing here enables it again. Later calls skip the
            // block, so the note is appended to the text at most once.
            if (chkProtectRecipeManipulation.Enabled)
            {
                chkProtectRecipeManipulation.Enabled = _recipeNode.Project.IsRecipeSystemConfigurationFileModeXML();
                if (chkProtectRecipeManipulation.Enabled == false)
                {
                    chkProtectRecipeManipulation.Text = chkProtectRecipeManipulation.Text + " " + GetMyText("ProtectRecipeManipulationSupported");
                }
            }
        }

        /// <summary>
        /// Only the factor-variable button has a clipboard name; any other button gets an empty
        /// string.
        /// </summary>
        private string GetClipboardName(Button btn)
        {
            string strClipboardName = "";

            if (btn == btnFactorSetItem)
            {
                strClipboardName = PDBNamesHelper.Instance.RecipeSystem.Recipe.ItemFactor.ClipboardName;
            }
            return strClipboardName;
        }

        /// <summary>
        /// The folder dialog opens at the field's current value. A null result leaves the field
        /// unchanged.
        /// </summary>
        private void SelectPath(Object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null && btn.Tag != null)
            {
                EditControl ctl = (EditControl)btn.Tag;
                string s = CEditDialogs.ShowSelectFolderDialog((string)ctl.Value);
                if (s != null)
                {
                    ctl.Value = s;
                }
            }
        }

        /// <summary>
        /// Builds a variable-selection filter from the project type and the node's system and node
        /// types, then preselects the field's current text. A null result from SelectItem leaves
        /// the field unchanged.
        /// </summary>
        private void SelectIntegerItem(Object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn != null && btn.Tag != null)
            {
                EditControl ctl = (EditControl)btn.Tag;

                ItemSelectionDialogSettings filter = ItemSelectionDialogFilter.GetFilter(
                        _recipeNode.Project.ProjectInfo.ProjectType,
                        ItemSelectionDialogFilter.ProviderType.Variable,
                        _recipeNode.SystemType,
                        _recipeNode.NodeType,
                        false,
                        this.GetClipboardName(btn));
                filter.Item = (string)ctl.Value;
                ItemSelectionDialogSettings settings = CommonDialogs.SelectItem(_recipeNode.Project.Communicator, filter);
                if (settings != null)
                {
                    ctl.Value = settings.Item;
                }
            }
        }

        private void rdbRelativ_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableNormFactorControls();
        }

        private void rdbAbsolute_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableNormFactorControls();
        }

        /// <summary>
        /// Leaving the page commits the node's changes before normal leave handling.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }


        #region Refresh Data Source

        /// <summary>
        /// These handlers copy every control edit into _recipeNode at once. They are attached only
        /// at the end of DataSource, once the controls hold the node's values.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            txtFilePath.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtFileExtension.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtFactorSetItem.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
            txtNormFaktor.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);

            chkSaveChanges.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            chkSaveSubRecipes.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            chkProtectRecipeManipulation.CheckedChanged += new EventHandler(this.CheckBoxChanged);

            rdbAbsolute.CheckedChanged += new EventHandler(this.RadioButtonChanged);
            rdbRelativ.CheckedChanged += new EventHandler(this.RadioButtonChanged);
        }

        /// <summary>
        /// Called before each reload and on dispose, so writing values into the controls does not
        /// echo back into the node.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            txtFilePath.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtFileExtension.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtFactorSetItem.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
            txtNormFaktor.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);

            chkSaveChanges.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            chkSaveSubRecipes.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            chkProtectRecipeManipulation.CheckedChanged -= new EventHandler(this.CheckBoxChanged);

            rdbAbsolute.CheckedChanged -= new EventHandler(this.RadioButtonChanged);
            rdbRelativ.CheckedChanged -= new EventHandler(this.RadioButtonChanged);
        }

        private void RadioButtonChanged(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Routes by sender identity: each edit control maps to exactly one node property.
        /// </summary>
        private void TextBoxChanged(Object sender, ValueChangedEventArgs e)
        {
            EditControl ctl = sender as EditControl;
            if (ctl != null)
            {
                if (ctl == txtFileExtension)
                {
                    _recipeNode.FileExtension = (string)ctl.Value;
                }
                else if (ctl == txtFilePath)
                {
                    _recipeNode.FilePath = (string)ctl.Value;
                }
                else if (ctl == txtFactorSetItem)
                {
                    // The factor variable must pass IsInputAllowed. Rejected input puts the
                    // previous value back into the field, so the node keeps its last accepted
                    // variable.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.RecipeSystem.Recipe.ItemFactor.ClipboardName, _recipeNode.Table, ctl.Value, true))
                    {
                        _recipeNode.ScheduledFactorVariable = (string)ctl.Value;
                    }
                    else
                    {
                        //Input not allowed
                        ctl.Value = (string)e.PreviousValue;
                    }
                }
                else if (ctl == txtNormFaktor)
                {
                    // A stored 0 here makes the next DataSource load choose absolute mode.
                    _recipeNode.StandardFactor = CGlobal.GetNumericValue(ctl.Value, 0d);
                }
            }
        }

        /// <summary>
        /// Each checkbox maps to one boolean on the node, and the method returns after the first
        /// match.
        /// </summary>
        private void CheckBoxChanged(Object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                if (cb == this.chkSaveChanges)
                {
                    _recipeNode.ActivateChangeLogging = cb.Checked;
                    return;
                }
                else if (cb == this.chkSaveSubRecipes)
                {
                    _recipeNode.SaveSubRecipes = cb.Checked;
                    return;
                }
                else if (cb == this.chkProtectRecipeManipulation)
                {
                    _recipeNode.ProtectRecipeManipulation = cb.Checked;
                    return;
                }
            }
        }

        #endregion Refresh Data Source
    }
}
