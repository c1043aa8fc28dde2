/*
 * Edits the password-policy numbers of a SecuritySystemConfigurationNode in a panel of seven
 * numeric edit controls. Assigning DataSource detaches the change handlers, copies the node's
 * seven values into the controls and then reattaches the handlers, so loading does not write back
 * into the node. After that, each ValueChanged event writes the edited value straight into the
 * matching node property. Leaving the panel calls SaveData, which asks the node to apply its
 * changes. Callers can disable or hide the two aging controls by name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using PDB = MelveLor.PDB;
using EditControl = MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
    /// <summary>
    /// EditDialog for SecuritySystemConfigurationNode I.
    /// </summary>
    public class PasswordPolicies1 : PropertyDialogBase, IPropertyDialog
    {
        #region Private members
        /// <summary>
        /// The node being edited. It stays null until DataSource receives a
        /// SecuritySystemConfigurationNode, and the writes in TextBoxChanged and SaveData target
        /// it.
        /// </summary>
        SecuritySystemConfigurationNode _config=null;

        #endregion Private members
        #region Constructor/Destructor

        public PasswordPolicies1()
        {
            InitializeComponent();
            // CreateEvents has an empty body, so no value-change handlers exist until DataSource
            // attaches them.
            CreateEvents();
        }

        // Ressourcen bereinigen
        private void DisposeObjects(bool disposing)
        {
            // Only a true disposing argument detaches the value-change handlers; false leaves them
            // in place.
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #endregion Constructor/Desctructor
        #region Methods

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Disables controls by name. Only the strings "PwdAgingDays" and "PwdAgingEntries" are
        /// matched, and any other entry is skipped without error. Duplicates just repeat the same
        /// assignment, an empty array changes nothing, and a null array throws in the foreach.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach(string con in disableControls)
            {
                switch (con)
                {
                    case "PwdAgingDays":
                        numPwdAgingDays.Enabled = false;
                        break;
                    case "PwdAgingEntries":
                        numPwdAgingEntries.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same name matching as SetControlsDisabled but hides the edit control instead.
        /// Its label and unit label keep their visibility.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach(string con in disableControls)
            {
                switch (con)
                {
                    case "PwdAgingDays":
                        numPwdAgingDays.Visible = false;
                        break;
                    case "PwdAgingEntries":
                        numPwdAgingEntries.Visible = false;
                        break;
                }
            }
        }
        #endregion Methods
        #region Properties

        /// <summary>
        /// Returns the caption string of the EdtiDialog
        /// </summary>
        public string Caption
        {
            // The caption is the resource text stored under "grpExtended", fetched through the
            // base class's GetText.
            get
            {
                // Get the name of the used control using GetMyText
                return GetMyText("grpExtended");
            }
        }

        public object DataSource
        {
            set
            {
                // A value of any other type becomes null, which leaves the controls showing their
                // previous values with the handlers detached.
                _config = value as SecuritySystemConfigurationNode;
                // Detach first. Otherwise the assignments below would fire TextBoxChanged and
                // write each loaded value back into the node, and repeated DataSource assignments
                // would stack duplicate handlers.
                DeleteGridRefreshEvents();

                if (_config != null)
                {
                    // InitMe only calls FillSystems, whose body is empty, so nothing is filled
                    // here.
                    InitMe();

                    numMinPwdLength.Value = _config.PasswordMinimumLength;
                    numMaxPwdLength.Value = _config.PasswordMaximumLength;

                    numPwdAgingDays.Value = _config.PasswordAgingDays;
                    numPwdAgingEntries.Value = _config.PasswordAgingEntries;
                    numMaximumSubsequentEqualChars.Value = _config.PasswordMaximumSubsequentEqualChars;
                    numMinimumDiffCharsToPriorPW.Value = _config.PasswordMinimumDiffCharsToPriorPW;
                    numMinimumDifferentChars.Value = _config.PasswordMinimumDifferentChars;

                    // Handlers are reattached only after all seven values are loaded, so from here
                    // on each edit updates the node at once.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// TextBoxChanged has already written the edits into the node; this only asks the node to
        /// apply them, and does nothing while no node is set.
        /// </summary>
        public void SaveData()
        {
            if (_config != null)
            {
                _config.ApplyChanges();
            }
        }

        /// <summary>
        /// Init my controls
        /// </summary>
        private void InitMe()
        {
            FillSystems();
        }

        /// <summary>
        /// Returns the Window-Text from Resources
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetMyText(string name)
        {
            // Use base.GetText(string Name)
            return base.GetText(name);
        }

        private void FillSystems()
        {
        }

        protected override void OnLeave(EventArgs e)
        {
            // Leaving the panel commits the node's changes before the base class handles the
            // event.
            SaveData();
            base.OnLeave(e);
        }

        #region Eventhandling

        /// <summary>
        /// All seven controls share one handler, which tells them apart by the sender.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            numPwdAgingDays.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numPwdAgingEntries.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numMaximumSubsequentEqualChars.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numMinimumDiffCharsToPriorPW.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numMinimumDifferentChars.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numMinPwdLength.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numMaxPwdLength.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Delegates built from the same instance method compare equal, so these removals detach
        /// the handlers that CreateGridRefreshEvents added.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            numPwdAgingDays.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numPwdAgingEntries.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numMaximumSubsequentEqualChars.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numMinimumDiffCharsToPriorPW.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numMinimumDifferentChars.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numMinPwdLength.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numMaxPwdLength.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            // Senders that are not an EditControl are ignored.
            EditControl.EditControl TBox = sender as EditControl.EditControl;

            if (TBox != null)
            {
                // Each branch compares the sender with one field and returns after its write, so
                // one node property changes per event. For example, an edit in numMinPwdLength
                // sets PasswordMinimumLength to what CGlobal.GetNumericValue returns for the
                // control's Value.
                if (TBox == this.numMinPwdLength)
                {
                    _config.PasswordMinimumLength = CGlobal.GetNumericValue(TBox.Value, 0);
                    return;
                }
                if (TBox == this.numMaxPwdLength)
                {
                    _config.PasswordMaximumLength = CGlobal.GetNumericValue(TBox.Value, 0);
                    return;
                }

                if (TBox == this.numPwdAgingDays)
                {
                    _config.PasswordAgingDays = CGlobal.GetNumericValue(TBox.Value, 0);
                    return;
                }
                if (TBox == this.numPwdAgingEntries)
                {
                    _config.PasswordAgingEntries = CGlobal.GetNumericValue(TBox.Value, 0);
                    return;
                }
                if (TBox == this.numMaximumSubsequentEqualChars)
                {
                    _config.PasswordMaximumSubsequentEqualChars = CGlobal.GetNumericValue(TBox.Value, 0);
                    return;
                }
                if (TBox == this.numMinimumDiffCharsToPriorPW)
                {
                    _config.PasswordMinimumDiffCharsToPriorPW = CGlobal.GetNumericValue(TBox.Value, 0);
                    return;
                }
                if (TBox == this.numMinimumDifferentChars)
                {
                    _config.PasswordMinimumDifferentChars = CGlobal.GetNumericValue(TBox.Value, 0);
                    return;
                }
            }
        }

        #endregion Eventhandling

        #endregion Properties

        #region Component Designer generated code

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Minimum and maximum length inputs. Like the other numeric controls, they are set up as
        /// cIntegerNegativ with hard limits and a LimitMax of int.MaxValue.
        /// </summary>
        private EditControl.EditControl numMaxPwdLength;
        private Label lblMaxPwdLength;
        private EditControl.EditControl numMinPwdLength;
        private Label lblMinPwdLength;
        /// <summary>
        /// Unit labels for three of the numeric rows; the designer sets no text on these three.
        /// </summary>
        private Label lblMinimumDiffCharsToPriorPWUnit;
        private Label lblMaximumSubsequentEqualCharsUnit;
        private Label lblMinimumDifferentCharsUnit;
        private EditControl.EditControl numMaximumSubsequentEqualChars;
        private Label lblMaximumSubsequentEqualChars;
        private EditControl.EditControl numMinimumDiffCharsToPriorPW;
        private Label lblMinimumDiffCharsToPriorPW;
        private EditControl.EditControl numMinimumDifferentChars;
        private Label lblMinimumDifferentChars;
        /// <summary>
        /// The aging inputs are the only controls that SetControlsDisabled and SetControlsInvisible
        /// can change.
        /// </summary>
        private EditControl.EditControl numPwdAgingEntries;
        private EditControl.EditControl numPwdAgingDays;
        private Label lblPwdAgingEntriesUnit;
        private Label lblPwdAgingDaysUnit;
        private Label lblPwdAgingEntries;
        private Label lblPwdAgingDays;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container when disposing, then lets the base class release the
            // rest.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.numMaxPwdLength = new EditControl.EditControl();
            this.lblMaxPwdLength = new Label();
            this.numMinPwdLength = new EditControl.EditControl();
            this.lblMinPwdLength = new Label();
            this.lblMinimumDiffCharsToPriorPWUnit = new Label();
            this.lblMaximumSubsequentEqualCharsUnit = new Label();
            this.lblMinimumDifferentCharsUnit = new Label();
            this.numMaximumSubsequentEqualChars = new EditControl.EditControl();
            this.lblMaximumSubsequentEqualChars = new Label();
            this.numMinimumDiffCharsToPriorPW = new EditControl.EditControl();
            this.lblMinimumDiffCharsToPriorPW = new Label();
            this.numMinimumDifferentChars = new EditControl.EditControl();
            this.lblMinimumDifferentChars = new Label();
            this.numPwdAgingEntries = new EditControl.EditControl();
            this.numPwdAgingDays = new EditControl.EditControl();
            this.lblPwdAgingEntriesUnit = new Label();
            this.lblPwdAgingDaysUnit = new Label();
            this.lblPwdAgingEntries = new Label();
            this.lblPwdAgingDays = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxPwdLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinPwdLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumSubsequentEqualChars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinimumDiffCharsToPriorPW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinimumDifferentChars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPwdAgingEntries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPwdAgingDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // numMaxPwdLength
            // 
            this.numMaxPwdLength.DataType = EditControl.DataTypes.cIntegerNegativ;
            this.numMaxPwdLength.LimitCheck = EditControl.LimitCheckMode.HardLimits;
            this.numMaxPwdLength.LimitMax = 2147483647;
            this.numMaxPwdLength.Location = new System.Drawing.Point(274, 26);
            this.numMaxPwdLength.Name = "numMaxPwdLength";
            this.numMaxPwdLength.Size = new System.Drawing.Size(84, 20);
            this.numMaxPwdLength.TabIndex = 3;
            this.numMaxPwdLength.Text = "numMaxPwdLength";
            // 
            // lblMaxPwdLength
            // 
            this.lblMaxPwdLength.ForeColor = SystemColors.WindowText;
            this.lblMaxPwdLength.Location = new System.Drawing.Point(-1, 26);
            this.lblMaxPwdLength.Name = "lblMaxPwdLength";
            this.lblMaxPwdLength.Size = new System.Drawing.Size(274, 16);
            this.lblMaxPwdLength.TabIndex = 2;
            this.lblMaxPwdLength.Text = "_Maximale Passwortlänge";
            this.lblMaxPwdLength.TextAlign = ContentAlignment.MiddleRight;
            this.numMinPwdLength.DataType = EditControl.DataTypes.cIntegerNegativ;
            this.numMinPwdLength.LimitCheck = EditControl.LimitCheckMode.HardLimits;
            this.numMinPwdLength.LimitMax = 2147483647;
            this.numMinPwdLength.Location = new System.Drawing.Point(275, 1);
            this.numMinPwdLength.Name = "numMinPwdLength";
            this.numMinPwdLength.Size = new System.Drawing.Size(83, 20);
            this.numMinPwdLength.TabIndex = 1;
            this.numMinPwdLength.Text = "numMinPwdLength";
            // 
            // lblMinPwdLength
            // 
            this.lblMinPwdLength.ForeColor = SystemColors.WindowText;
            this.lblMinPwdLength.Location = new System.Drawing.Point(-1, 1);
            this.lblMinPwdLength.Name = "lblMinPwdLength";
            this.lblMinPwdLength.Size = new System.Drawing.Size(274, 16);
            this.lblMinPwdLength.TabIndex = 0;
            this.lblMinPwdLength.Text = "_Minimale Passwortlänge";
            this.lblMinPwdLength.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMinimumDiffCharsToPriorPWUnit
            // 
            this.lblMinimumDiffCharsToPriorPWUnit.ForeColor = SystemColors.WindowText;
            this.lblMinimumDiffCharsToPriorPWUnit.Location = new System.Drawing.Point(359, 155);
            this.lblMinimumDiffCharsToPriorPWUnit.Name = "lblMinimumDiffCharsToPriorPWUnit";
            this.lblMinimumDiffCharsToPriorPWUnit.Size = new System.Drawing.Size(108, 16);
            this.lblMinimumDiffCharsToPriorPWUnit.TabIndex = 18;
            // 
            // lblMaximumSubsequentEqualCharsUnit
            // 
            this.lblMaximumSubsequentEqualCharsUnit.ForeColor = SystemColors.WindowText;
            this.lblMaximumSubsequentEqualCharsUnit.Location = new System.Drawing.Point(359, 129);
            this.lblMaximumSubsequentEqualCharsUnit.Name = "lblMaximumSubsequentEqualCharsUnit";
            this.lblMaximumSubsequentEqualCharsUnit.Size = new System.Drawing.Size(108, 16);
            this.lblMaximumSubsequentEqualCharsUnit.TabIndex = 15;
            // 
            // lblMinimumDifferentCharsUnit
            // 
            this.lblMinimumDifferentCharsUnit.ForeColor = SystemColors.WindowText;
            this.lblMinimumDifferentCharsUnit.Location = new System.Drawing.Point(359, 104);
            this.lblMinimumDifferentCharsUnit.Name = "lblMinimumDifferentCharsUnit";
            this.lblMinimumDifferentCharsUnit.Size = new System.Drawing.Size(108, 16);
            this.lblMinimumDifferentCharsUnit.TabIndex = 12;
            // 
            // numMaximumSubsequentEqualChars
            // 
            this.numMaximumSubsequentEqualChars.DataType = EditControl.DataTypes.cIntegerNegativ;
            this.numMaximumSubsequentEqualChars.LimitCheck = EditControl.LimitCheckMode.HardLimits;
            this.numMaximumSubsequentEqualChars.LimitMax = 2147483647;
            this.numMaximumSubsequentEqualChars.Location = new System.Drawing.Point(274, 126);
            this.numMaximumSubsequentEqualChars.Name = "numMaximumSubsequentEqualChars";
            this.numMaximumSubsequentEqualChars.Size = new System.Drawing.Size(84, 20);
            this.numMaximumSubsequentEqualChars.TabIndex = 14;
            this.numMaximumSubsequentEqualChars.Text = "numMaximumSubsequentEqualChars";
            // 
            // lblMaximumSubsequentEqualChars
            // 
            this.lblMaximumSubsequentEqualChars.ForeColor = SystemColors.ControlText;
            this.lblMaximumSubsequentEqualChars.Location = new System.Drawing.Point(-1, 127);
            this.lblMaximumSubsequentEqualChars.Name = "lblMaximumSubsequentEqualChars";
            this.lblMaximumSubsequentEqualChars.Size = new System.Drawing.Size(274, 16);
            this.lblMaximumSubsequentEqualChars.TabIndex = 13;
            this.lblMaximumSubsequentEqualChars.Text = "_MaximumSubsequentEqualChars";
            this.lblMaximumSubsequentEqualChars.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numMinimumDiffCharsToPriorPW
            // 
            this.numMinimumDiffCharsToPriorPW.DataType = EditControl.DataTypes.cIntegerNegativ;
            this.numMinimumDiffCharsToPriorPW.LimitCheck = EditControl.LimitCheckMode.HardLimits;
            this.numMinimumDiffCharsToPriorPW.LimitMax = 2147483647;
            this.numMinimumDiffCharsToPriorPW.Location = new System.Drawing.Point(274, 151);
            this.numMinimumDiffCharsToPriorPW.Name = "numMinimumDiffCharsToPriorPW";
            this.numMinimumDiffCharsToPriorPW.Size = new System.Drawing.Size(84, 20);
            this.numMinimumDiffCharsToPriorPW.TabIndex = 17;
            this.numMinimumDiffCharsToPriorPW.Text = "numMinimumDiffCharsToPriorPW";
            // 
            // lblMinimumDiffCharsToPriorPW
            // 
            this.lblMinimumDiffCharsToPriorPW.ForeColor = SystemColors.WindowText;
            this.lblMinimumDiffCharsToPriorPW.Location = new System.Drawing.Point(-1, 153);
            this.lblMinimumDiffCharsToPriorPW.Name = "lblMinimumDiffCharsToPriorPW";
            this.lblMinimumDiffCharsToPriorPW.Size = new System.Drawing.Size(274, 16);
            this.lblMinimumDiffCharsToPriorPW.TabIndex = 16;
            this.lblMinimumDiffCharsToPriorPW.Text = "_MinimumDiffCharsToPriorPW";
            this.lblMinimumDiffCharsToPriorPW.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numMinimumDifferentChars
            // 
            this.numMinimumDifferentChars.DataType = EditControl.DataTypes.cIntegerNegativ;
            this.numMinimumDifferentChars.LimitCheck = EditControl.LimitCheckMode.HardLimits;
            this.numMinimumDifferentChars.LimitMax = 2147483647;
            this.numMinimumDifferentChars.Location = new System.Drawing.Point(274, 101);
            this.numMinimumDifferentChars.Name = "numMinimumDifferentChars";
            this.numMinimumDifferentChars.Size = new System.Drawing.Size(84, 20);
            this.numMinimumDifferentChars.TabIndex = 11;
            this.numMinimumDifferentChars.Text = "numMinimumDifferentChars";
            // 
            // lblMinimumDifferentChars
            // 
            this.lblMinimumDifferentChars.ForeColor = SystemColors.WindowText;
            this.lblMinimumDifferentChars.Location = new System.Drawing.Point(-1, 102);
            this.lblMinimumDifferentChars.Name = "lblMinimumDifferentChars";
            this.lblMinimumDifferentChars.Size = new System.Drawing.Size(274, 16);
            this.lblMinimumDifferentChars.TabIndex = 10;
            this.lblMinimumDifferentChars.Text = "_MinimumDifferentChars";
            this.lblMinimumDifferentChars.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numPwdAgingEntries
            // 
            this.numPwdAgingEntries.DataType = EditControl.DataTypes.cIntegerNegativ;
            this.numPwdAgingEntries.LimitCheck = EditControl.LimitCheckMode.HardLimits;
            this.numPwdAgingEntries.LimitMax = 2147483647;
            this.numPwdAgingEntries.Location = new System.Drawing.Point(274, 76);
            this.numPwdAgingEntries.Name = "numPwdAgingEntries";
            this.numPwdAgingEntries.Size = new System.Drawing.Size(84, 20);
            this.numPwdAgingEntries.TabIndex = 8;
            this.numPwdAgingEntries.Text = "numPwdAgingEntries";
            // 
            // numPwdAgingDays
            // 
            this.numPwdAgingDays.DataType = EditControl.DataTypes.cIntegerNegativ;
            this.numPwdAgingDays.LimitCheck = EditControl.LimitCheckMode.HardLimits;
            this.numPwdAgingDays.LimitMax = 2147483647;
            this.numPwdAgingDays.Location = new System.Drawing.Point(274, 51);
            this.numPwdAgingDays.Name = "numPwdAgingDays";
            this.numPwdAgingDays.Size = new System.Drawing.Size(84, 20);
            this.numPwdAgingDays.TabIndex = 5;
            this.numPwdAgingDays.Text = "numPwdAgingDays";
            // 
            // lblPwdAgingEntriesUnit
            // 
            this.lblPwdAgingEntriesUnit.ForeColor = SystemColors.WindowText;
            this.lblPwdAgingEntriesUnit.Location = new System.Drawing.Point(359, 80);
            this.lblPwdAgingEntriesUnit.Name = "lblPwdAgingEntriesUnit";
            this.lblPwdAgingEntriesUnit.Size = new System.Drawing.Size(108, 16);
            this.lblPwdAgingEntriesUnit.TabIndex = 9;
            this.lblPwdAgingEntriesUnit.Text = "_Passwortwechseln";
            // 
            // lblPwdAgingDaysUnit
            // 
            this.lblPwdAgingDaysUnit.ForeColor = SystemColors.WindowText;
            this.lblPwdAgingDaysUnit.Location = new System.Drawing.Point(359, 55);
            this.lblPwdAgingDaysUnit.Name = "lblPwdAgingDaysUnit";
            this.lblPwdAgingDaysUnit.Size = new System.Drawing.Size(108, 16);
            this.lblPwdAgingDaysUnit.TabIndex = 6;
            this.lblPwdAgingDaysUnit.Text = "_Tagen";
            // 
            // lblPwdAgingEntries
            // 
            this.lblPwdAgingEntries.ForeColor = SystemColors.WindowText;
            this.lblPwdAgingEntries.Location = new System.Drawing.Point(-1, 77);
            this.lblPwdAgingEntries.Name = "lblPwdAgingEntries";
            this.lblPwdAgingEntries.Size = new System.Drawing.Size(274, 16);
            this.lblPwdAgingEntries.TabIndex = 7;
            this.lblPwdAgingEntries.Text = "_Passwort wieder verwendbar nach";
            this.lblPwdAgingEntries.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPwdAgingDays
            // 
            this.lblPwdAgingDays.ForeColor = SystemColors.WindowText;
            this.lblPwdAgingDays.Location = new System.Drawing.Point(-1, 52);
            this.lblPwdAgingDays.Name = "lblPwdAgingDays";
            this.lblPwdAgingDays.Size = new System.Drawing.Size(274, 16);
            this.lblPwdAgingDays.TabIndex = 4;
            this.lblPwdAgingDays.Text = "_Passwort wieder verwendbar nach";
            this.lblPwdAgingDays.TextAlign = ContentAlignment.MiddleRight;
            // 
            // PasswordPolicies1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblMinimumDiffCharsToPriorPWUnit);
            this.Controls.Add(this.lblMaximumSubsequentEqualCharsUnit);
            this.Controls.Add(this.lblMinimumDifferentCharsUnit);
            this.Controls.Add(this.numMaximumSubsequentEqualChars);
            this.Controls.Add(this.lblMaximumSubsequentEqualChars);
            this.Controls.Add(this.numMinimumDiffCharsToPriorPW);
            this.Controls.Add(this.lblMinimumDiffCharsToPriorPW);
            this.Controls.Add(this.numMinimumDifferentChars);
            this.Controls.Add(this.lblMinimumDifferentChars);
            this.Controls.Add(this.numPwdAgingEntries);
            this.Controls.Add(this.numPwdAgingDays);
            this.Controls.Add(this.lblPwdAgingEntriesUnit);
            this.Controls.Add(this.lblPwdAgingDaysUnit);
            this.Controls.Add(this.lblPwdAgingEntries);
            this.Controls.Add(this.lblPwdAgingDays);
            this.Controls.Add(this.numMaxPwdLength);
            this.Controls.Add(this.lblMaxPwdLength);
            this.Controls.Add(this.numMinPwdLength);
            this.Controls.Add(this.lblMinPwdLength);
            this.Name = "PasswordPolicies1";
            this.Size = new System.Drawing.Size(480, 172);
            ((System.ComponentModel.ISupportInitialize)(this.numMaxPwdLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinPwdLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumSubsequentEqualChars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinimumDiffCharsToPriorPW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinimumDifferentChars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPwdAgingEntries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPwdAgingDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
