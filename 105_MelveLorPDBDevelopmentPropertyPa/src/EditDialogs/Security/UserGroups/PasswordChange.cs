/*
 * Edits three integer password settings of a user-group node on a property page: minimum password
 * age, renewal period and the hint time before expiry. Setting DataSource loads the node's values
 * into the controls while the change handlers are detached, then attaches them. From then on each
 * edit is converted to Int32 and written to the node at once. SaveData, which also runs when the
 * page loses focus, calls ApplyChanges on the node.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
    using MelveLor.Development;
    using MelveLor.Development.EditControl;
    using PDB.Development.PropertyPages.PropertyObjects;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class PasswordChange : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Holds any UserGroupBaseNode passed to DataSource, and null for any other value.
        /// TextBoxChanged writes into it.
        /// </summary>
        private UserGroupBaseNode _userGroup;

        private IContainer components;
        private EditControl numRenewPassword;
        private Label lblRenewPasswordUnit;
        private Label lblRenewPassword;
        private Label lblRenewPasswordHintTimeUnit;
        private Label lblMinimumPasswordAgeUnit;
        private EditControl numRenewPasswordHintTime;
        private Label lblRenewPasswordHintTime;
        private EditControl numMinimumPasswordAge;
        private Label lblMinimumPasswordAge;

        public PasswordChange()
        {
            InitializeComponent();
            CreateEvents();

            InitTagProperties();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        #region Implementation of Property Dialog

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string s in disableControls)
            {
                switch (s)
                {
                    default:
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string s in InvisibleControls)
            {
                switch (s)
                {
                    default:
                        break;
                }
            }
        }

        public string Caption
        {
            get { return GetMyText(@"grpPasswordChange"); }
        }

        /// <summary>
        /// Handlers are removed first so that filling the three controls does not write the same
        /// values straight back into the node. They are attached again only when a node is bound.
        /// </summary>
        public object DataSource
        {
            set
            {
                _userGroup = value as UserGroupBaseNode;
                DeleteGridRefreshEvents();

                if (_userGroup != null)
                {
                    InitMe();

                    numMinimumPasswordAge.Value = _userGroup.MinimumPasswordAge;
                    numRenewPasswordHintTime.Value = _userGroup.RenewPasswordHintTime;
                    numRenewPassword.Value = _userGroup.RenewPassword;

                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (_userGroup != null)
            {
                _userGroup.ApplyChanges();
            }
        }

        #endregion

        #region Overridden event handler methods

        /// <summary>
        /// Commits the values the handlers have already put into the node before the focus moves
        /// on.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #endregion

        private void InitTagProperties()
        {
        }

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        private void CreateGridRefreshEvents()
        {
            numMinimumPasswordAge.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numRenewPasswordHintTime.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            numRenewPassword.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so DataSource can call this on
        /// every assignment.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            numMinimumPasswordAge.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numRenewPasswordHintTime.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            numRenewPassword.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
        }

        /// <summary>
        /// Each control maps to one node property. Convert.ToInt32 turns a null Value into 0. The
        /// designer limit of 2147483647 keeps entered values within the Int32 range.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl edcSender = sender as EditControl;
            if (edcSender != null)
                if (edcSender == numMinimumPasswordAge)
                    _userGroup.MinimumPasswordAge = Convert.ToInt32(edcSender.Value);
                else if (edcSender == numRenewPasswordHintTime)
                    _userGroup.RenewPasswordHintTime = Convert.ToInt32(edcSender.Value);
                else if (edcSender == numRenewPassword)
                    _userGroup.RenewPassword = Convert.ToInt32(edcSender.Value);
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
        /// All three numeric controls are integer-only with a MinMax check up to the Int32 maximum.
        /// The unit labels sit to the right of the fields, on the same rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.numRenewPassword = new EditControl();
            this.lblRenewPasswordUnit = new Label();
            this.lblRenewPassword = new Label();
            this.lblRenewPasswordHintTimeUnit = new Label();
            this.lblMinimumPasswordAgeUnit = new Label();
            this.numRenewPasswordHintTime = new EditControl();
            this.lblRenewPasswordHintTime = new Label();
            this.numMinimumPasswordAge = new EditControl();
            this.lblMinimumPasswordAge = new Label();
            ((ISupportInitialize)(this.numRenewPassword)).BeginInit();
            ((ISupportInitialize)(this.numRenewPasswordHintTime)).BeginInit();
            ((ISupportInitialize)(this.numMinimumPasswordAge)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // numRenewPassword
            // 
            this.numRenewPassword.DataType = DataTypes.Integer;
            this.numRenewPassword.LimitCheck = LimitCheckMode.MinMax;
            this.numRenewPassword.LimitMax = 2147483647D;
            this.numRenewPassword.Location = new Point(243, 1);
            this.numRenewPassword.Name = "numRenewPassword";
            this.numRenewPassword.Size = new Size(84, 20);
            this.numRenewPassword.TabIndex = 1;
            this.numRenewPassword.Text = "numRenewPassword";
            // 
            // lblRenewPasswordUnit
            // 
            this.lblRenewPasswordUnit.ForeColor = SystemColors.ControlText;
            this.lblRenewPasswordUnit.Location = new Point(328, 4);
            this.lblRenewPasswordUnit.Name = "lblRenewPasswordUnit";
            this.lblRenewPasswordUnit.Size = new Size(103, 16);
            this.lblRenewPasswordUnit.TabIndex = 2;
            this.lblRenewPasswordUnit.Text = "_tagen";
            // 
            // lblRenewPassword
            // 
            this.lblRenewPassword.ForeColor = SystemColors.ControlText;
            this.lblRenewPassword.Location = new Point(1, 2);
            this.lblRenewPassword.Name = "lblRenewPassword";
            this.lblRenewPassword.Size = new Size(242, 16);
            this.lblRenewPassword.TabIndex = 0;
            this.lblRenewPassword.Text = "_Ablauf nach";
            this.lblRenewPassword.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblRenewPasswordHintTimeUnit
            // 
            this.lblRenewPasswordHintTimeUnit.ForeColor = SystemColors.ControlText;
            this.lblRenewPasswordHintTimeUnit.Location = new Point(328, 56);
            this.lblRenewPasswordHintTimeUnit.Name = "lblRenewPasswordHintTimeUnit";
            this.lblRenewPasswordHintTimeUnit.Size = new Size(103, 16);
            this.lblRenewPasswordHintTimeUnit.TabIndex = 8;
            this.lblRenewPasswordHintTimeUnit.Text = "_tage vor Ablauf";
            // 
            // lblMinimumPasswordAgeUnit
            // 
            this.lblMinimumPasswordAgeUnit.ForeColor = SystemColors.ControlText;
            this.lblMinimumPasswordAgeUnit.Location = new Point(328, 30);
            this.lblMinimumPasswordAgeUnit.Name = "lblMinimumPasswordAgeUnit";
            this.lblMinimumPasswordAgeUnit.Size = new Size(103, 16);
            this.lblMinimumPasswordAgeUnit.TabIndex = 5;
            this.lblMinimumPasswordAgeUnit.Text = "_tage";
            // 
            // numRenewPasswordHintTime
            // 
            this.numRenewPasswordHintTime.DataType = DataTypes.Integer;
            this.numRenewPasswordHintTime.LimitCheck = LimitCheckMode.MinMax;
            this.numRenewPasswordHintTime.LimitMax = 2147483647D;
            this.numRenewPasswordHintTime.Location = new Point(243, 53);
            this.numRenewPasswordHintTime.Name = "numRenewPasswordHintTime";
            this.numRenewPasswordHintTime.Size = new Size(84, 20);
            this.numRenewPasswordHintTime.TabIndex = 7;
            this.numRenewPasswordHintTime.Text = "numRenewPasswordHintTime";
            // 
            // lblRenewPasswordHintTime
            // 
            this.lblRenewPasswordHintTime.ForeColor = SystemColors.ControlText;
            this.lblRenewPasswordHintTime.Location = new Point(1, 55);
            this.lblRenewPasswordHintTime.Name = "lblRenewPasswordHintTime";
            this.lblRenewPasswordHintTime.Size = new Size(242, 16);
            this.lblRenewPasswordHintTime.TabIndex = 6;
            this.lblRenewPasswordHintTime.Text = "_hinweis";
            this.lblRenewPasswordHintTime.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numMinimumPasswordAge
            // 
            this.numMinimumPasswordAge.DataType = DataTypes.Integer;
            this.numMinimumPasswordAge.LimitCheck = LimitCheckMode.MinMax;
            this.numMinimumPasswordAge.LimitMax = 2147483647D;
            this.numMinimumPasswordAge.Location = new Point(243, 27);
            this.numMinimumPasswordAge.Name = "numMinimumPasswordAge";
            this.numMinimumPasswordAge.Size = new Size(84, 20);
            this.numMinimumPasswordAge.TabIndex = 4;
            this.numMinimumPasswordAge.Text = "numMinimumPasswordAge";
            // 
            // lblMinimumPasswordAge
            // 
            this.lblMinimumPasswordAge.ForeColor = SystemColors.ControlText;
            this.lblMinimumPasswordAge.Location = new Point(1, 29);
            this.lblMinimumPasswordAge.Name = "lblMinimumPasswordAge";
            this.lblMinimumPasswordAge.Size = new Size(242, 16);
            this.lblMinimumPasswordAge.TabIndex = 3;
            this.lblMinimumPasswordAge.Text = "_min.";
            this.lblMinimumPasswordAge.TextAlign = ContentAlignment.MiddleRight;
            // 
            // PasswordChange
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblRenewPasswordHintTimeUnit);
            this.Controls.Add(this.lblMinimumPasswordAgeUnit);
            this.Controls.Add(this.numRenewPasswordHintTime);
            this.Controls.Add(this.lblRenewPasswordHintTime);
            this.Controls.Add(this.numMinimumPasswordAge);
            this.Controls.Add(this.lblMinimumPasswordAge);
            this.Controls.Add(this.numRenewPassword);
            this.Controls.Add(this.lblRenewPasswordUnit);
            this.Controls.Add(this.lblRenewPassword);
            this.Name = "PasswordChange";
            this.Size = new Size(435, 75);
            ((ISupportInitialize)(this.numRenewPassword)).EndInit();
            ((ISupportInitialize)(this.numRenewPasswordHintTime)).EndInit();
            ((ISupportInitialize)(this.numMinimumPasswordAge)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
