/*
 * Edits the transfer and file options of a RecipeNode on a WinForms property page through five
 * check boxes. Setting DataSource detaches the shared CheckBoxChanged handler, copies five boolean
 * node properties into the boxes and then reattaches the handler, so filling the page never writes
 * back into the node. From then on, each click is mirrored directly into the matching node
 * property. SaveData, also called when focus leaves the page, asks the node to ApplyChanges. Host
 * code can disable or hide four of the boxes by string key; the sub-recipe box has no key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes
{   
    public class Extended2 : PropertyDialogBase, IPropertyDialog
   
    {
        /// <summary>
        /// Bound recipe node. It is null until DataSource gets a RecipeNode, and any other value
        /// resets it to null, in which case SaveData does nothing.
        /// </summary>
        RecipeNode _recipeNode = null;

        private IContainer components = null;
        private CheckBox chkKernSaveDirekt;
        private CheckBox chkSaveDirekt;
        private CheckBox chkWriteDirekt;
        private Seperator sepTransfer;
        private CheckBox chkSaveChanges;
        private CheckBox chkSaveSubRecipes;
        private Seperator sepFileOptions;


        #region C'tor
        public Extended2()
        {
            InitializeComponent();
            CreateEvents();
            InitTagProperties();
        }

        #endregion C'tor

        #region Init Part

        private void CreateEvents()
        {           
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        /// <summary>
        /// Keys are compared exactly and unknown keys are ignored. WriteDirekt, SaveDirekt,
        /// KernSaveDirekt and SaveChanges map to the boxes with the same suffix, while
        /// chkSaveSubRecipes cannot be reached. A null array throws at the foreach.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    case "WriteDirekt":
                        chkWriteDirekt.Enabled = false;
                        break;
                    case "SaveDirekt":
                        chkSaveDirekt.Enabled = false;
                        break;
                    case "KernSaveDirekt":
                        chkKernSaveDirekt.Enabled = false;
                        break;
                    case "SaveChanges":
                        chkSaveChanges.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same four keys as SetControlsDisabled; the separator headings stay visible when
        /// boxes beneath them are hidden.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string s in InvisibleControls)
            {
                switch (s)
                {
                    case "WriteDirekt":
                        chkWriteDirekt.Visible = false;
                        break;
                    case "SaveDirekt":
                        chkSaveDirekt.Visible = false;
                        break;
                    case "KernSaveDirekt":
                        chkKernSaveDirekt.Visible = false;
                        break;
                    case "SaveChanges":
                        chkSaveChanges.Visible = false;
                        break;
                }
            }
        }
        #endregion Init Part

        #region IPropertyDialog
        /// <summary>
        /// The caption is looked up through GetMyText with the key grpTransfer.
        /// </summary>
        public string Caption
        {
            get
            {
                return GetMyText("grpTransfer");
            }
        }

        public object DataSource
        {
            set
            {
                _recipeNode = value as RecipeNode;
                // Detaching first keeps the Checked assignments below from raising CheckBoxChanged
                // and storing the values just read. Removing a handler that is not attached is a
                // no-op, so the first binding is unaffected.
                DeleteGridRefreshEvents();
                // A null or non-RecipeNode value leaves the boxes showing the previous node's
                // values with no handler attached, so later clicks are not recorded anywhere.
                if (_recipeNode != null)
                {
                    // Each box maps one-to-one to a node property, without inversion; for example,
                    // ActivateChangeLogging true leaves chkSaveChanges checked.
                    chkWriteDirekt.Checked = _recipeNode.WriteChangedValuesDirect;
                    chkSaveDirekt.Checked = _recipeNode.SaveChangedValuesDirect;
                    chkKernSaveDirekt.Checked = _recipeNode.SaveChangedVariablesKernelValuesDirect;
                    chkSaveSubRecipes.Checked = _recipeNode.SaveSubRecipes;
                    chkSaveChanges.Checked = _recipeNode.ActivateChangeLogging;

                    // The handler is reattached only here, after the unconditional removal, so
                    // each box holds at most one subscription to CheckBoxChanged.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// ApplyChanges is the only commit step; the click handler just assigns node properties.
        /// </summary>
        public void SaveData()
        {
            if (_recipeNode != null)
            {
                _recipeNode.ApplyChanges();
            }
        }

        #endregion IPropertyDialog

        #region Tools

        private void InitMe()
        {
        }

        private void InitTagProperties()
        {
        }

        /// <summary>
        /// Thin wrapper that routes this page's captions through the base class text lookup.
        /// </summary>
        private string GetMyText(string name)
        {
            return base.GetText(name);
        }


        #endregion Tools

        #region Control Events

        /// <summary>
        /// Leaving the page commits whatever was clicked, so the host need not call SaveData itself
        /// when focus moves on.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #endregion Control Events

        /// <summary>
        /// All five boxes share one handler. This list must stay paired with
        /// DeleteGridRefreshEvents, which removes the same five; a box left out there would gain a
        /// second subscription on the next bind.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            chkKernSaveDirekt.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkSaveChanges.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkSaveDirekt.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkSaveSubRecipes.CheckedChanged += new EventHandler(CheckBoxChanged);
            chkWriteDirekt.CheckedChanged += new EventHandler(CheckBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            chkKernSaveDirekt.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkSaveChanges.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkSaveDirekt.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkSaveSubRecipes.CheckedChanged -= new EventHandler(CheckBoxChanged);
            chkWriteDirekt.CheckedChanged -= new EventHandler(CheckBoxChanged);
        }

        /// <summary>
        /// The box is identified by reference and its Checked state is copied. The if chain is not
        /// else-linked, but only one test can match a given sender. _recipeNode is dereferenced
        /// without a null check, which holds because the handler is attached only after a node was
        /// bound.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            if (cb != null)
            {
                if (cb == chkKernSaveDirekt)
                {
                    _recipeNode.SaveChangedVariablesKernelValuesDirect = cb.Checked;
                }
                if (cb == chkSaveChanges)
                {
                    _recipeNode.ActivateChangeLogging = cb.Checked;
                }
                if (cb == chkSaveDirekt)
                {
                    _recipeNode.SaveChangedValuesDirect = cb.Checked;
                }
                if (cb == chkSaveSubRecipes)
                {
                    _recipeNode.SaveSubRecipes = cb.Checked;
                }
                if (cb == chkWriteDirekt)
                {
                    _recipeNode.WriteChangedValuesDirect = cb.Checked;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout puts the three transfer boxes under sepTransfer at y 19, 39 and 59, and
        /// the two file-option boxes under sepFileOptions at y 103 and 122. Tab order follows that
        /// vertical order from 0 to 6.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkKernSaveDirekt = new CheckBox();
            this.chkSaveDirekt = new CheckBox();
            this.chkWriteDirekt = new CheckBox();
            this.sepTransfer = new Seperator();
            this.chkSaveChanges = new CheckBox();
            this.chkSaveSubRecipes = new CheckBox();
            this.sepFileOptions = new Seperator();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkKernSaveDirekt
            // 
            this.chkKernSaveDirekt.AutoSize = true;
            this.chkKernSaveDirekt.ForeColor = SystemColors.ControlText;
            this.chkKernSaveDirekt.Location = new Point(1, 59);
            this.chkKernSaveDirekt.Name = "chkKernSaveDirekt";
            this.chkKernSaveDirekt.Size = new Size(252, 17);
            this.chkKernSaveDirekt.TabIndex = 3;
            this.chkKernSaveDirekt.Text = "_geänderte Variablenkernwerte direkt speichern";
            this.chkKernSaveDirekt.UseVisualStyleBackColor = true;
            // 
            // chkSaveDirekt
            // 
            this.chkSaveDirekt.AutoSize = true;
            this.chkSaveDirekt.ForeColor = SystemColors.ControlText;
            this.chkSaveDirekt.Location = new Point(1, 39);
            this.chkSaveDirekt.Name = "chkSaveDirekt";
            this.chkSaveDirekt.Size = new Size(190, 17);
            this.chkSaveDirekt.TabIndex = 2;
            this.chkSaveDirekt.Text = "_geänderte Werte direkt speichern";
            this.chkSaveDirekt.UseVisualStyleBackColor = true;
            // 
            // chkWriteDirekt
            // 
            this.chkWriteDirekt.AutoSize = true;
            this.chkWriteDirekt.ForeColor = SystemColors.ControlText;
            this.chkWriteDirekt.Location = new Point(1, 19);
            this.chkWriteDirekt.Name = "chkWriteDirekt";
            this.chkWriteDirekt.Size = new Size(190, 17);
            this.chkWriteDirekt.TabIndex = 1;
            this.chkWriteDirekt.Text = "_geänderte Werte direkt schreiben";
            this.chkWriteDirekt.UseVisualStyleBackColor = true;
            // 
            // sepTransfer
            // 
            this.sepTransfer.Text = "_Transfarverhalten";
            this.sepTransfer.Location = new Point(1, 0);
            this.sepTransfer.Name = "sepTransfer";
            this.sepTransfer.Size = new Size(331, 13);
            this.sepTransfer.TabIndex = 0;
            this.sepTransfer.TabStop = false;
            // 
            // chkSaveChanges
            // 
            this.chkSaveChanges.AutoSize = true;
            this.chkSaveChanges.ForeColor = SystemColors.ControlText;
            this.chkSaveChanges.Location = new Point(1, 122);
            this.chkSaveChanges.Name = "chkSaveChanges";
            this.chkSaveChanges.Size = new Size(165, 17);
            this.chkSaveChanges.TabIndex = 6;
            this.chkSaveChanges.Text = "_Änderungshistorie aktivieren";
            this.chkSaveChanges.UseVisualStyleBackColor = true;
            // 
            // chkSaveSubRecipes
            // 
            this.chkSaveSubRecipes.AutoSize = true;
            this.chkSaveSubRecipes.ForeColor = SystemColors.ControlText;
            this.chkSaveSubRecipes.Location = new Point(1, 103);
            this.chkSaveSubRecipes.Name = "chkSaveSubRecipes";
            this.chkSaveSubRecipes.Size = new Size(182, 17);
            this.chkSaveSubRecipes.TabIndex = 5;
            this.chkSaveSubRecipes.Text = "_Unterrezeptwerte hier speichern";
            this.chkSaveSubRecipes.UseVisualStyleBackColor = true;
            // 
            // sepFileOptions
            // 
            this.sepFileOptions.Text = "_Dateioptionen";
            this.sepFileOptions.Location = new Point(1, 85);
            this.sepFileOptions.Name = "sepFileOptions";
            this.sepFileOptions.Size = new Size(331, 13);
            this.sepFileOptions.TabIndex = 4;
            this.sepFileOptions.TabStop = false;
            // 
            // Extended2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.sepFileOptions);
            this.Controls.Add(this.chkSaveChanges);
            this.Controls.Add(this.chkSaveSubRecipes);
            this.Controls.Add(this.sepTransfer);
            this.Controls.Add(this.chkKernSaveDirekt);
            this.Controls.Add(this.chkSaveDirekt);
            this.Controls.Add(this.chkWriteDirekt);
            this.Name = "Extended2";
            this.Size = new Size(333, 138);
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
