/*
 * A WinForms property page shows and edits the extended and structure-access options of one OPC
 * channel node. Assigning DataSource loads the node's values into the check boxes and combo box.
 * Change handlers then write each edit straight back to that node. Leaving the control calls the
 * node's ApplyChanges. The change handlers are detached while values are loaded so that filling
 * the controls does not write back. The structure-access combo box also enables or disables the
 * byte, word, float and boolean check boxes: they are enabled only while the selected access value
 * is 0.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MelveLor.Development;
    using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

	public class Extended : PropertyDialogBase,
                                        IPropertyDialog                         
	{

        #region Defines and member variables

        /// <summary>
        /// The node being edited, set by DataSource. While it is null, the write-back handlers are
        /// not attached and SaveData does nothing.
        /// </summary>
        private OPCChannelNode _opc = null;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkCreateItems;
        private System.Windows.Forms.CheckBox chkRepeatInitConnect;
        private System.Windows.Forms.CheckBox chkWriteSingleFieldElements;
        private System.Windows.Forms.CheckBox chkSaveConfigInServerProject;
        private Seperator sepStructrure;
        private System.Windows.Forms.CheckBox chkSwapFloat;
        private System.Windows.Forms.CheckBox chkConvertFloat;
        private System.Windows.Forms.CheckBox chkSwapByte;
        private System.Windows.Forms.CheckBox chkSwapInteger;
        private System.Windows.Forms.ComboBox cboAccessStruct;
        private System.Windows.Forms.Label lblAccessStruct;
        private Seperator sepExtended;
        private System.Windows.Forms.CheckBox chkIgnorBadQualityValues;
        private System.Windows.Forms.CheckBox chkBooleanSizeOneByte;
        #endregion Defines and member variables

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because the later steps use the controls it creates.
        /// Only the enable/disable handler is attached here; the write-back handlers wait until a
        /// node is assigned.
        /// </summary>
        public Extended()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitTagProperties();
            CreateEvents();
		}

        /// <summary>
        /// This handler stays attached for the control's whole life, independent of DataSource. It
        /// keeps the structure check boxes' Enabled state in step with the combo box selection.
        /// </summary>
        private void CreateEvents()
        {
            this.cboAccessStruct.SelectedIndexChanged += new System.EventHandler(this.cboAccessStruct_SelectedIndexChanged);
        }

        /// <summary>
        /// Called only on disposal. It also detaches the write-back handlers; removing a delegate
        /// that was never added leaves the event unchanged.
        /// </summary>
        private void DeleteEvents()
        {
            this.cboAccessStruct.SelectedIndexChanged -= new System.EventHandler(this.cboAccessStruct_SelectedIndexChanged);
            this.DeleteGridRefreshEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Each entry in the array is matched against fixed option keys, and any key it does not
        /// know is ignored. chkIgnorBadQualityValues and chkBooleanSizeOneByte have no key. A later
        /// EnableAccessStructControls(true) sets Enabled back to true for SwapByte, SwapInteger,
        /// SwapFloat and ConvertFloat, even if they were disabled here.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "CreateItems":
                        this.chkCreateItems.Enabled = false;
                        break;
                    case "RepeatInitConnect":
                        this.chkRepeatInitConnect.Enabled = false;
                        break;
                    case "SaveConfigInServerProject":
                        this.chkSaveConfigInServerProject.Enabled = false;
                        break;
                    case "WriteSingleFieldElements":
                        this.chkWriteSingleFieldElements.Enabled = false;
                        break;
                    case "AccessStruct":
                        this.cboAccessStruct.Enabled = false;
                        break;
                    case "ConvertFloat":
                        this.chkConvertFloat.Enabled = false;
                        break;
                    case "SwapByte":
                        this.chkSwapByte.Enabled = false;
                        break;
                    case "SwapFloat":
                        this.chkSwapFloat.Enabled = false;
                        break;
                    case "SwapInteger":
                        this.chkSwapInteger.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled. An unknown key is skipped, and nothing here
        /// makes a control visible again.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "CreateItems":
                        this.chkCreateItems.Visible = false;
                        break;
                    case "RepeatInitConnect":
                        this.chkRepeatInitConnect.Visible = false;
                        break;
                    case "SaveConfigInServerProject":
                        this.chkSaveConfigInServerProject.Visible = false;
                        break;
                    case "WriteSingleFieldElements":
                        this.chkWriteSingleFieldElements.Visible = false;
                        break;
                    case "AccessStruct":
                        this.cboAccessStruct.Visible = false;
                        break;
                    case "ConvertFloat":
                        this.chkConvertFloat.Visible = false;
                        break;
                    case "SwapByte":
                        this.chkSwapByte.Visible = false;
                        break;
                    case "SwapFloat":
                        this.chkSwapFloat.Visible = false;
                        break;
                    case "SwapInteger":
                        this.chkSwapInteger.Visible = false;
                        break;
                }
            }
        }


        #endregion Public methods

        #region Public interface

        /// <summary>
        /// The page title is looked up through the base class text lookup under the key
        /// "grpExtended".
        /// </summary>
        public string Caption { get { return this.GetMyText("grpExtended"); } }

        /// <summary>
        /// The setter is the only way a node gets loaded. A value that is not an OPCChannelNode
        /// sets _opc to null and leaves the write-back handlers detached, while the controls keep
        /// whatever values they showed before.
        /// </summary>
        public object DataSource
        {
            set
            {
                this._opc = value as OPCChannelNode;
                // The handlers are detached before any control is touched. Otherwise setting
                // Checked or SelectedIndex below would write the previous state, or half-loaded
                // values, into the node. This also stops handlers being added twice when
                // DataSource is set again.
                DeleteGridRefreshEvents();
                if (this._opc != null)
                {
                    // The combo box must hold its items before SelectedIndex is set from the
                    // node's StructureAccess value.
                    InitMe();
                    //set form data
                    cboAccessStruct.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAccessStruct, this._opc.StructureAccess);
                    // Setting SelectedIndex above does not raise SelectedIndexChanged when the
                    // index is unchanged. So the Enabled state is set here explicitly from the
                    // node's own value.
                    if (_opc.StructureAccess == 0)
                    {
                        EnableAccessStructControls(true);
                    }
                    else
                    {
                        EnableAccessStructControls(false);

                    }
                    this.chkConvertFloat.Checked = this._opc.FloatingpointConversionIEEE_S5_S7;
                    this.chkSwapByte.Checked = this._opc.Byteswapping;
                    this.chkSwapFloat.Checked = this._opc.WordSwappingVT_R4__VT_R8;
                    this.chkSwapInteger.Checked = this._opc.WordSwappingVT_I4__VT_UI4;
                    this.chkIgnorBadQualityValues.Checked = this._opc.IgnoreBadQualityValues;
                    this.chkCreateItems.Checked = this._opc.VWECreatesItems;
                    this.chkRepeatInitConnect.Checked = this._opc.RetryConnectingAfterInitialization;
                    this.chkSaveConfigInServerProject.Checked = this._opc.SaveConfigurationInOPCServerProject;
                    this.chkWriteSingleFieldElements.Checked = this._opc.SingleAccessToFieldElements;
                    this.chkBooleanSizeOneByte.Checked = this._opc.BooleanSizeOneByte;
                    // The handlers are attached again only after every control reflects the node,
                    // so from here on only user edits reach _opc.
                    CreateGridRefreshEvents();
                }
            }
        }

        #endregion Public interface

        #region Private methodes
        /// <summary>
        /// Each edit has already been written into the node's properties by the change handlers.
        /// This call only asks the node to apply them, and does nothing when no node is loaded.
        /// </summary>
        public void SaveData()
        {
            if (this._opc != null)
            {
                _opc.ApplyChanges();
            }
        }
        /// <summary>
        /// set tag properties of the controls
        /// </summary>
        private void InitTagProperties()
        {
        }
        /// <summary>
        /// initialize
        /// </summary>
        private void InitMe()
        {
            this.FillAccessStruct();
        }
        
        private string GetMyText(string name)
        {
            return this.GetText(name); 
        }
        
        /// <summary>
        /// The list is filled only while it is empty. So the entries come from the first node's
        /// "StructureAccess" enumeration, and later nodes reuse that same list.
        /// </summary>
        private void FillAccessStruct()
        {
            if (this.cboAccessStruct.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(this.cboAccessStruct, _opc.Configuration["StructureAccess"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// enable or disable access struct controls
        /// </summary>
        /// <param name="enabled">true do eanble the controls</param>
        private void EnableAccessStructControls(bool enabled)
        {
            // These five check boxes apply to the selected structure access. The caller passes
            // true only when that value is 0.
            this.chkSwapByte.Enabled = enabled;
            this.chkSwapInteger.Enabled = enabled;
            this.chkSwapFloat.Enabled = enabled;
            this.chkConvertFloat.Enabled = enabled;
            this.chkBooleanSizeOneByte.Enabled = enabled;
        }
        #endregion Private methodes
        #region Event handling

        /// <summary>
        /// A SelectedIndex of -1, or an item that is not a ComboBoxItemInt32, leaves the check
        /// boxes as they are.
        /// </summary>
        private void cboAccessStruct_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboAccessStruct.SelectedIndex != -1)
            {
                ComboBoxItemInt32 item = cboAccessStruct.Items[cboAccessStruct.SelectedIndex] as ComboBoxItemInt32;
                if (item != null)
                {
                    // This decision uses the item's DisplayValue. DataSource makes the same
                    // decision from the node's StructureAccess.
                    if (item.DisplayValue == 0)
                    {
                        EnableAccessStructControls(true);
                    }
                    else
                    {
                        EnableAccessStructControls(false);
                    }
                }
            }
        }

        #endregion Event handling
        #region GridRefresh

        /// <summary>
        /// Leaving the page is the point where the node applies its edits, so moving focus
        /// elsewhere commits the changes.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// All check boxes share one handler, and the combo box gets a second SelectedIndexChanged
        /// handler. That handler was added after the constructor's one, so it runs after it.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.chkConvertFloat.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkCreateItems.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkRepeatInitConnect.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkSaveConfigInServerProject.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkSwapByte.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkSwapFloat.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkSwapInteger.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkWriteSingleFieldElements.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkIgnorBadQualityValues.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkBooleanSizeOneByte.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.cboAccessStruct.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
        }

        /// <summary>
        /// This must mirror CreateGridRefreshEvents exactly. Any handler missed here would stay
        /// attached and write to the node while DataSource is loading it.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.chkConvertFloat.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkCreateItems.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkRepeatInitConnect.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkSaveConfigInServerProject.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkSwapByte.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkSwapFloat.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkSwapInteger.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkWriteSingleFieldElements.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkIgnorBadQualityValues.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkBooleanSizeOneByte.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.cboAccessStruct.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
        }

        /// <summary>
        /// The sender decides which node property receives the new Checked value. For example,
        /// ticking chkSwapByte sets _opc.Byteswapping to true. It is only attached while _opc is
        /// not null.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == this.chkConvertFloat)
                {
                    this._opc.FloatingpointConversionIEEE_S5_S7 = chk.Checked;
                }
                else if (chk == this.chkCreateItems)
                {
                    this._opc.VWECreatesItems = chk.Checked;
                }
                else if (chk == this.chkRepeatInitConnect)
                {
                    this._opc.RetryConnectingAfterInitialization = chk.Checked;
                }
                else if (chk == this.chkSaveConfigInServerProject)
                {
                    this._opc.SaveConfigurationInOPCServerProject = chk.Checked;
                }
                else if (chk == this.chkSwapByte)
                {
                    this._opc.Byteswapping = chk.Checked;
                }
                else if (chk == this.chkSwapFloat)
                {
                    this._opc.WordSwappingVT_R4__VT_R8 = chk.Checked;
                }
                else if (chk == this.chkSwapInteger)
                {
                    this._opc.WordSwappingVT_I4__VT_UI4 = chk.Checked;
                }
                else if (chk == this.chkWriteSingleFieldElements)
                {
                    this._opc.SingleAccessToFieldElements = chk.Checked;
                }
                else if (chk == this.chkIgnorBadQualityValues)
                {
                    this._opc.IgnoreBadQualityValues = chk.Checked;
                }
                else if (chk == this.chkBooleanSizeOneByte)
                {
                    this._opc.BooleanSizeOneByte = chk.Checked;
                }
            }
        }

        /// <summary>
        /// Stores the integer value of the selected item, not its index, in the node's
        /// StructureAccess.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox CB = sender as ComboBox;
            if (CB != null)
            {
                if (CB == this.cboAccessStruct)
                {
                    this._opc.StructureAccess = ComboBoxItemInt32.GetComboBoxValue(CB);
                }
            }
        }
        #endregion GridRefresh
        #region Dispose method and ComponentDesigner generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
            // The event handlers are detached before the base class releases the control.
            DisposeObjects(disposing);
            base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Form Designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
        private void InitializeComponent()
        {
            this.chkCreateItems = new System.Windows.Forms.CheckBox();
            this.chkRepeatInitConnect = new System.Windows.Forms.CheckBox();
            this.chkWriteSingleFieldElements = new System.Windows.Forms.CheckBox();
            this.chkSaveConfigInServerProject = new System.Windows.Forms.CheckBox();
            this.sepStructrure = new Seperator();
            this.chkSwapFloat = new System.Windows.Forms.CheckBox();
            this.chkConvertFloat = new System.Windows.Forms.CheckBox();
            this.chkSwapByte = new System.Windows.Forms.CheckBox();
            this.chkSwapInteger = new System.Windows.Forms.CheckBox();
            this.cboAccessStruct = new System.Windows.Forms.ComboBox();
            this.lblAccessStruct = new System.Windows.Forms.Label();
            this.sepExtended = new Seperator();
            this.chkIgnorBadQualityValues = new System.Windows.Forms.CheckBox();
            this.chkBooleanSizeOneByte = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkCreateItems
            // 
            this.chkCreateItems.AutoSize = true;
            this.chkCreateItems.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkCreateItems.Location = new System.Drawing.Point(149, 28);
            this.chkCreateItems.Name = "chkCreateItems";
            this.chkCreateItems.Size = new System.Drawing.Size(191, 17);
            this.chkCreateItems.TabIndex = 2;
            this.chkCreateItems.Text = "_VWE erzeugt Items (CallR-Server)";
            this.chkCreateItems.UseVisualStyleBackColor = true;
            // 
            // chkRepeatInitConnect
            // 
            this.chkRepeatInitConnect.AutoSize = true;
            this.chkRepeatInitConnect.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRepeatInitConnect.Location = new System.Drawing.Point(149, 62);
            this.chkRepeatInitConnect.Name = "chkRepeatInitConnect";
            this.chkRepeatInitConnect.Size = new System.Drawing.Size(287, 17);
            this.chkRepeatInitConnect.TabIndex = 4;
            this.chkRepeatInitConnect.Text = "_Verbindungsversuche nach Iinitialisierung wiederholen";
            this.chkRepeatInitConnect.UseVisualStyleBackColor = true;
            // 
            // chkWriteSingleFieldElements
            // 
            this.chkWriteSingleFieldElements.AutoSize = true;
            this.chkWriteSingleFieldElements.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkWriteSingleFieldElements.Location = new System.Drawing.Point(149, 11);
            this.chkWriteSingleFieldElements.Name = "chkWriteSingleFieldElements";
            this.chkWriteSingleFieldElements.Size = new System.Drawing.Size(172, 17);
            this.chkWriteSingleFieldElements.TabIndex = 1;
            this.chkWriteSingleFieldElements.Text = "_Einzelzugriff auf Feldelemente";
            this.chkWriteSingleFieldElements.UseVisualStyleBackColor = true;
            // 
            // chkSaveConfigInServerProject
            // 
            this.chkSaveConfigInServerProject.AutoSize = true;
            this.chkSaveConfigInServerProject.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveConfigInServerProject.Location = new System.Drawing.Point(149, 45);
            this.chkSaveConfigInServerProject.Name = "chkSaveConfigInServerProject";
            this.chkSaveConfigInServerProject.Size = new System.Drawing.Size(251, 17);
            this.chkSaveConfigInServerProject.TabIndex = 3;
            this.chkSaveConfigInServerProject.Text = "_Konfiguration im OPC-Server-Projekt speichern";
            this.chkSaveConfigInServerProject.UseVisualStyleBackColor = true;
            // 
            // sepStructrure
            // 
            this.sepStructrure.Location = new System.Drawing.Point(0, 95);
            this.sepStructrure.Name = "sepStructrure";
            this.sepStructrure.Size = new System.Drawing.Size(538, 13);
            this.sepStructrure.TabIndex = 6;
            this.sepStructrure.Text = "_Strukturen";
            // 
            // chkSwapFloat
            // 
            this.chkSwapFloat.AutoSize = true;
            this.chkSwapFloat.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSwapFloat.Location = new System.Drawing.Point(149, 151);
            this.chkSwapFloat.Name = "chkSwapFloat";
            this.chkSwapFloat.Size = new System.Drawing.Size(164, 17);
            this.chkSwapFloat.TabIndex = 10;
            this.chkSwapFloat.Text = "_Worttausch VT_R4, VT_R8";
            this.chkSwapFloat.UseVisualStyleBackColor = true;
            // 
            // chkConvertFloat
            // 
            this.chkConvertFloat.AutoSize = true;
            this.chkConvertFloat.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkConvertFloat.Location = new System.Drawing.Point(149, 187);
            this.chkConvertFloat.Name = "chkConvertFloat";
            this.chkConvertFloat.Size = new System.Drawing.Size(218, 17);
            this.chkConvertFloat.TabIndex = 12;
            this.chkConvertFloat.Text = "_Fließkomma-Konvertierung IEEE-S5/S7";
            this.chkConvertFloat.UseVisualStyleBackColor = true;
            // 
            // chkSwapByte
            // 
            this.chkSwapByte.AutoSize = true;
            this.chkSwapByte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSwapByte.Location = new System.Drawing.Point(149, 133);
            this.chkSwapByte.Name = "chkSwapByte";
            this.chkSwapByte.Size = new System.Drawing.Size(85, 17);
            this.chkSwapByte.TabIndex = 9;
            this.chkSwapByte.Text = "_Bytetausch";
            this.chkSwapByte.UseVisualStyleBackColor = true;
            // 
            // chkSwapInteger
            // 
            this.chkSwapInteger.AutoSize = true;
            this.chkSwapInteger.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSwapInteger.Location = new System.Drawing.Point(149, 169);
            this.chkSwapInteger.Name = "chkSwapInteger";
            this.chkSwapInteger.Size = new System.Drawing.Size(162, 17);
            this.chkSwapInteger.TabIndex = 11;
            this.chkSwapInteger.Text = "_Worttausch VT_I4, VT_UI4";
            this.chkSwapInteger.UseVisualStyleBackColor = true;
            // 
            // cboAccessStruct
            // 
            this.cboAccessStruct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAccessStruct.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboAccessStruct.FormattingEnabled = true;
            this.cboAccessStruct.Location = new System.Drawing.Point(149, 107);
            this.cboAccessStruct.Name = "cboAccessStruct";
            this.cboAccessStruct.Size = new System.Drawing.Size(218, 21);
            this.cboAccessStruct.TabIndex = 8;
            // 
            // lblAccessStruct
            // 
            this.lblAccessStruct.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAccessStruct.Location = new System.Drawing.Point(57, 110);
            this.lblAccessStruct.Name = "lblAccessStruct";
            this.lblAccessStruct.Size = new System.Drawing.Size(90, 17);
            this.lblAccessStruct.TabIndex = 7;
            this.lblAccessStruct.Text = "_Strukturzugriff";
            this.lblAccessStruct.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sepExtended
            // 
            this.sepExtended.Location = new System.Drawing.Point(0, -1);
            this.sepExtended.Name = "sepExtended";
            this.sepExtended.Size = new System.Drawing.Size(538, 13);
            this.sepExtended.TabIndex = 0;
            this.sepExtended.Text = "_Erweitert";
            // 
            // chkIgnorBadQualityValues
            // 
            this.chkIgnorBadQualityValues.AutoSize = true;
            this.chkIgnorBadQualityValues.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkIgnorBadQualityValues.Location = new System.Drawing.Point(149, 79);
            this.chkIgnorBadQualityValues.Name = "chkIgnorBadQualityValues";
            this.chkIgnorBadQualityValues.Size = new System.Drawing.Size(139, 17);
            this.chkIgnorBadQualityValues.TabIndex = 5;
            this.chkIgnorBadQualityValues.Text = "_IgnorBadQualityValues";
            this.chkIgnorBadQualityValues.UseVisualStyleBackColor = true;
            // 
            // chkBooleanSizeOneByte
            // 
            this.chkBooleanSizeOneByte.AutoSize = true;
            this.chkBooleanSizeOneByte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkBooleanSizeOneByte.Location = new System.Drawing.Point(149, 206);
            this.chkBooleanSizeOneByte.Name = "chkBooleanSizeOneByte";
            this.chkBooleanSizeOneByte.Size = new System.Drawing.Size(171, 17);
            this.chkBooleanSizeOneByte.TabIndex = 14;
            this.chkBooleanSizeOneByte.Text = "_VT_BOOL (Boolean)\u00A0= 1 Byte";
            this.chkBooleanSizeOneByte.UseVisualStyleBackColor = true;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkBooleanSizeOneByte);
            this.Controls.Add(this.chkIgnorBadQualityValues);
            this.Controls.Add(this.chkRepeatInitConnect);
            this.Controls.Add(this.sepExtended);
            this.Controls.Add(this.chkSwapFloat);
            this.Controls.Add(this.chkConvertFloat);
            this.Controls.Add(this.chkSwapByte);
            this.Controls.Add(this.chkSwapInteger);
            this.Controls.Add(this.cboAccessStruct);
            this.Controls.Add(this.lblAccessStruct);
            this.Controls.Add(this.sepStructrure);
            this.Controls.Add(this.chkCreateItems);
            this.Controls.Add(this.chkWriteSingleFieldElements);
            this.Controls.Add(this.chkSaveConfigInServerProject);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(541, 223);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion Dispose method and ComponentDesigner generated code

    }
}
