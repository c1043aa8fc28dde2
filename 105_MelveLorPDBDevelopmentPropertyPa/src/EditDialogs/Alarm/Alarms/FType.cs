/*
 * Lets the user pick an alarm type of one of three kinds: Bit, BitBlock or Numeric. For BitBlock
 * and Numeric, the user also picks a name from a combo box filled from the enumeration values of
 * two configuration entries. The Value property links the string form and the controls: setting it
 * parses the string through AlarmEditorTable and checks the matching radio button and combo item,
 * and reading it rebuilds the string from the current selection. Radio button changes run
 * TypeChanged, which shows the combo box for the chosen kind and swaps the label text. The
 * constructors build the controls, load the texts, attach handlers and fill the combos, in that
 * order, so Value should be set only after construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms
{
	/// <summary>
	/// Dialog for selecting an alarm type.
	/// </summary>
	public class FType : Form
	{
		/// <summary>
		/// These three combo boxes share one location, and TypeChanged shows only one of them at a
		/// time.
		/// </summary>
		private System.Windows.Forms.ComboBox cboBitNames;
		private System.Windows.Forms.ComboBox cboValueNames;
        private System.Windows.Forms.RadioButton rdbBit;
        private System.Windows.Forms.RadioButton rdbValue;
        private System.Windows.Forms.ComboBox cboBitBlockNames;
        private System.Windows.Forms.Label lblAlarmTypeNames;
        private System.Windows.Forms.RadioButton rdbBitBlock;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Resource key used both for loading the dialog texts and for the label texts that
		/// TypeChanged swaps in.
		/// </summary>
		private const string mcsResourceName = "EditDialogs.Alarm.Alarms.FType.Texts";

		public FType()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			GTH.LoadDialogTexts(mcsResourceName, this, true);
			// Handlers are attached after InitializeComponent, so the designer's initial
			// rdbBit.Checked = true does not run TypeChanged.
			AttachEvents();
		}

        /// <summary>
        /// Backing field for Value; it stays null until it is set or until it is read while a
        /// complete selection exists.
        /// </summary>
        private string _value;

        public FType(ConfigurationEntry columnConfigurationBitBlock, ConfigurationEntry columnConfigurationValue)
            : this()
        {
            // The combos are filled here, before a caller sets Value, so SelectComboBoxItem can
            // find the names.
            InitMe(columnConfigurationBitBlock, columnConfigurationValue);
        }

        #region Public properties
        
        // Property Value
        public string Value
        {
            get
            {
                // The getter recomputes from the controls; if BitBlock or Numeric is checked with
                // no item selected, the previous _value is returned unchanged.
                SetValue();
                return _value;
            }
            set
            {
                _value = value;
                // Checking a radio button here raises CheckedChanged, so TypeChanged updates
                // visibility and label as a side effect.
                InitControlsFromValue();
            }
        }
        #endregion

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
            if (disposing)
            {
                DetachEvents();
            }
		}

        private void AttachEvents()
        {
            rdbBit.CheckedChanged += new EventHandler(TypeChanged);
            rdbBitBlock.CheckedChanged += new EventHandler(TypeChanged);
            rdbValue.CheckedChanged += new EventHandler(TypeChanged);
        }

        private void DetachEvents()
        {
            // Removing a freshly created delegate works because delegates compare equal when
            // target and method match.
            rdbBit.CheckedChanged -= new EventHandler(TypeChanged);
            rdbBitBlock.CheckedChanged -= new EventHandler(TypeChanged);
            rdbValue.CheckedChanged -= new EventHandler(TypeChanged);
        }

        private void InitMe(ConfigurationEntry columnConfigurationBitBlock, ConfigurationEntry columnConfigurationValue)
        {
            // Init combos for bit block types
            cboBitNames.Items.Clear();
            cboBitBlockNames.Items.Clear();
            foreach (EnumerationValue ev in columnConfigurationBitBlock.EnumerationValues)
            {
                // Null entries and entries without a display value are skipped.
                if ((null != ev) && (null != ev.DisplayValue))
                {
                    // Concatenating with "" stores a string, which SelectComboBoxItem later
                    // matches through ToString.
                    cboBitBlockNames.Items.Add("" + ev.DisplayValue);
                }
            }
            // Init combo for value types
            cboValueNames.Items.Clear();
            foreach (EnumerationValue ev in columnConfigurationValue.EnumerationValues)
            {
                if ((null != ev) && (null != ev.DisplayValue))
                {
                    cboValueNames.Items.Add("" + ev.DisplayValue);
                }
            }
        }

        private void SetValue()
        {
            if (rdbBit.Checked) 
            {
                // A Bit alarm carries no name, so an empty name is passed.
                _value = AlarmEditorTable.GetAlarmType("Bit","");
            }
            else if (rdbBitBlock.Checked && (null != cboBitBlockNames.SelectedItem))
            {
                _value = AlarmEditorTable.GetAlarmType("BitBlock", cboBitBlockNames.SelectedItem.ToString());
            }
            else if (rdbValue.Checked && (null != cboValueNames.SelectedItem))
            {
                _value = AlarmEditorTable.GetAlarmType("Numeric", cboValueNames.SelectedItem.ToString());
            }
        }

        private void InitControlsFromValue()
        {
            // A null value, or an AType other than the three handled kinds, leaves the controls
            // unchanged.
            if (null != _value)
            {
                AlarmTypes alarmType = AlarmEditorTable.GetAlarmType(_value);
                if ("Bit" == alarmType.AType)
                {
                    cboBitBlockNames.SelectedItem = null;
                    cboValueNames.SelectedItem = null;
                    rdbBit.Checked = true;
                }
                else if ("BitBlock" == alarmType.AType)
                {
                    // The radio button is checked first so that TypeChanged has made this combo
                    // visible before an item is selected.
                    rdbBitBlock.Checked = true;
                    cboValueNames.SelectedItem = null;
                    if (null != alarmType.ATypeName)
                    {
                        SelectComboBoxItem(cboBitBlockNames, alarmType.ATypeName);
                    }
                }
                else if ("Numeric" == alarmType.AType)
                {
                    rdbValue.Checked = true;
                    cboBitBlockNames.SelectedItem = null;
                    if (null != (object)alarmType)
                    {
                        SelectComboBoxItem(cboValueNames, alarmType.ATypeName);
                    }
                }
            }
        }
        private void SelectComboBoxItem(ComboBox cbo, string sItem)
        {
            object oItem;
            // A linear search selects the first item whose text equals sItem; for example, with
            // items "XXX", "YYY" and "ZZZ", "YYY" gives SelectedIndex 1, and no match leaves the
            // selection as it was.
            for (int i = 0; i < cbo.Items.Count; i++)
            {
                oItem = cbo.Items[i];
                if ((null != oItem) && (oItem.ToString() == sItem))
                {
                    cbo.SelectedIndex = i;
                    cbo.Focus();
                    return;
                }
            }
        }

        private void TypeChanged(object sender, System.EventArgs e)
        {
            // All three combos are hidden, then only the one belonging to the sender is shown.
            cboBitBlockNames.Visible = false;
            cboBitNames.Visible = false;
            cboValueNames.Visible = false;
            if (rdbBit == sender)
            {
                cboBitNames.Visible = true;
                lblAlarmTypeNames.Text = GTH.GetMyText(mcsResourceName, "lblAlarmTypeNames");
            }
            else if (rdbBitBlock == sender)
            {
                cboBitBlockNames.Visible = true;
                lblAlarmTypeNames.Text = GTH.GetMyText(mcsResourceName, "lblBitBlockTypes");
            }
            else if (rdbValue == sender)
            {
                cboValueNames.Visible = true;
                lblAlarmTypeNames.Text = GTH.GetMyText(mcsResourceName, "lblValueTypes");
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs before base.Dispose, so the radio buttons still exist when their handlers are
			// removed.
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.cboBitNames = new System.Windows.Forms.ComboBox();
            this.cboValueNames = new System.Windows.Forms.ComboBox();
            this.rdbBit = new System.Windows.Forms.RadioButton();
            this.rdbValue = new System.Windows.Forms.RadioButton();
            this.cboBitBlockNames = new System.Windows.Forms.ComboBox();
            this.lblAlarmTypeNames = new System.Windows.Forms.Label();
            this.rdbBitBlock = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboBitNames
            // 
            this.cboBitNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBitNames.Enabled = false;
            this.cboBitNames.FormattingEnabled = true;
            this.cboBitNames.Items.AddRange(new object[] {
            "AAAA",
            "BBBB",
            "CCCC"});
            this.cboBitNames.Location = new System.Drawing.Point(15, 104);
            this.cboBitNames.Name = "cboBitNames";
            this.cboBitNames.Size = new System.Drawing.Size(297, 21);
            this.cboBitNames.TabIndex = 8;
            // 
            // cboValueNames
            // 
            this.cboValueNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValueNames.FormattingEnabled = true;
            this.cboValueNames.Items.AddRange(new object[] {
            "aaa",
            "bbb",
            "cccc"});
            this.cboValueNames.Location = new System.Drawing.Point(15, 104);
            this.cboValueNames.Name = "cboValueNames";
            this.cboValueNames.Size = new System.Drawing.Size(297, 21);
            this.cboValueNames.TabIndex = 7;
            // 
            // rdbBit
            // 
            this.rdbBit.AutoSize = true;
            this.rdbBit.Checked = true;
            this.rdbBit.Location = new System.Drawing.Point(15, 14);
            this.rdbBit.Name = "rdbBit";
            this.rdbBit.Size = new System.Drawing.Size(37, 17);
            this.rdbBit.TabIndex = 9;
            this.rdbBit.TabStop = true;
            this.rdbBit.Text = "Bit";
            this.rdbBit.UseVisualStyleBackColor = true;
            // 
            // rdbValue
            // 
            this.rdbValue.AutoSize = true;
            this.rdbValue.Location = new System.Drawing.Point(15, 60);
            this.rdbValue.Name = "rdbValue";
            this.rdbValue.Size = new System.Drawing.Size(75, 17);
            this.rdbValue.TabIndex = 12;
            this.rdbValue.Text = "Numerisch";
            this.rdbValue.UseVisualStyleBackColor = true;
            // 
            // cboBitBlockNames
            // 
            this.cboBitBlockNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBitBlockNames.FormattingEnabled = true;
            this.cboBitBlockNames.Items.AddRange(new object[] {
            "XXX",
            "YYY",
            "ZZZ"});
            this.cboBitBlockNames.Location = new System.Drawing.Point(15, 104);
            this.cboBitBlockNames.Name = "cboBitBlockNames";
            this.cboBitBlockNames.Size = new System.Drawing.Size(297, 21);
            this.cboBitBlockNames.TabIndex = 6;
            // 
            // lblAlarmTypeNames
            // 
            this.lblAlarmTypeNames.AutoSize = true;
            this.lblAlarmTypeNames.Location = new System.Drawing.Point(15, 88);
            this.lblAlarmTypeNames.Name = "lblAlarmTypeNames";
            this.lblAlarmTypeNames.Size = new System.Drawing.Size(37, 13);
            this.lblAlarmTypeNames.TabIndex = 11;
            this.lblAlarmTypeNames.Text = "Typen";
            // 
            // rdbBitBlock
            // 
            this.rdbBitBlock.AutoSize = true;
            this.rdbBitBlock.Location = new System.Drawing.Point(15, 37);
            this.rdbBitBlock.Name = "rdbBitBlock";
            this.rdbBitBlock.Size = new System.Drawing.Size(63, 17);
            this.rdbBitBlock.TabIndex = 10;
            this.rdbBitBlock.Text = "Bitblock";
            this.rdbBitBlock.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbBitBlock);
            this.groupBox1.Controls.Add(this.cboBitNames);
            this.groupBox1.Controls.Add(this.lblAlarmTypeNames);
            this.groupBox1.Controls.Add(this.cboValueNames);
            this.groupBox1.Controls.Add(this.cboBitBlockNames);
            this.groupBox1.Controls.Add(this.rdbBit);
            this.groupBox1.Controls.Add(this.rdbValue);
            this.groupBox1.Location = new System.Drawing.Point(7, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(318, 135);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnHelp);
            this.panel1.Location = new System.Drawing.Point(139, 147);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(186, 27);
            this.panel1.TabIndex = 14;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(1, 1);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(89, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "_OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(96, 1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(89, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "_Cancel";
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(196, 1);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(89, 25);
            this.btnHelp.TabIndex = 18;
            this.btnHelp.Text = "_Hilfe";
            // 
            // FType
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(332, 180);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FType";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
