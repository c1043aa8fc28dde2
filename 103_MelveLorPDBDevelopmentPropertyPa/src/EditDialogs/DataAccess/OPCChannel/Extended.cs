/*
 * Edits the extended settings of an OPC channel node through a set of option checkboxes and a
 * structure-access combo box. Assigning DataSource detaches handlers from the previous node, fills
 * the combo once, copies the node's values into the controls and only then attaches the change
 * handlers, so from that point each edit is written straight into the node. A structure-access
 * value of 0 enables the byte-swap, word-swap, float-conversion and boolean-size checkboxes, and
 * any other value disables them. Leaving the page commits the node through ApplyChanges, and the
 * node's VirtualChanged event decides whether the whole page is enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Bound channel node, null until DataSource receives an OPCChannelNode; the write-through
		/// handlers are attached only while it is non-null.
		/// </summary>
		OPCChannelNode _opc = null;
		private System.ComponentModel.IContainer components = null;
		private CheckBox chkCreateItems;
		private CheckBox chkRepeatInitConnect;
		private CheckBox chkWriteSingleFieldElements;
		private CheckBox chkSaveConfigInServerProject;
		private MelveLor.Development.Seperator sepStructrure;
		private CheckBox chkSwapFloat;
		private CheckBox chkConvertFloat;
		private CheckBox chkSwapByte;
		private CheckBox chkSwapInteger;
		private ComboBox cboAccessStruct;
		private Label lblAccessStruct;
		private MelveLor.Development.Seperator sepExtended;
		private CheckBox chkIgnorBadQualityValues;
		private CheckBox chkBooleanSizeOneByte;
		private CheckBox chkReconnectUnavailableVariables;

		public Extended()
		{
			// Controls must exist before CreateEvents subscribes to the combo box.
			InitializeComponent();
			InitTagProperties();

			CreateEvents();
		}

		private void InitializeComponent()
		{
			this.chkCreateItems = new System.Windows.Forms.CheckBox();
			this.chkRepeatInitConnect = new System.Windows.Forms.CheckBox();
			this.chkWriteSingleFieldElements = new System.Windows.Forms.CheckBox();
			this.chkSaveConfigInServerProject = new System.Windows.Forms.CheckBox();
			this.sepStructrure = new MelveLor.Development.Seperator();
			this.chkSwapFloat = new System.Windows.Forms.CheckBox();
			this.chkConvertFloat = new System.Windows.Forms.CheckBox();
			this.chkSwapByte = new System.Windows.Forms.CheckBox();
			this.chkSwapInteger = new System.Windows.Forms.CheckBox();
			this.cboAccessStruct = new System.Windows.Forms.ComboBox();
			this.lblAccessStruct = new System.Windows.Forms.Label();
			this.sepExtended = new MelveLor.Development.Seperator();
			this.chkIgnorBadQualityValues = new System.Windows.Forms.CheckBox();
			this.chkBooleanSizeOneByte = new System.Windows.Forms.CheckBox();
			this.chkReconnectUnavailableVariables = new System.Windows.Forms.CheckBox();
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
			this.sepStructrure.Location = new System.Drawing.Point(0, 114);
			this.sepStructrure.Name = "sepStructrure";
			this.sepStructrure.Size = new System.Drawing.Size(538, 13);
			this.sepStructrure.TabIndex = 7;
			this.sepStructrure.Text = "_Strukturen";
			// 
			// chkSwapFloat
			// 
			this.chkSwapFloat.AutoSize = true;
			this.chkSwapFloat.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkSwapFloat.Location = new System.Drawing.Point(149, 170);
			this.chkSwapFloat.Name = "chkSwapFloat";
			this.chkSwapFloat.Size = new System.Drawing.Size(164, 17);
			this.chkSwapFloat.TabIndex = 11;
			this.chkSwapFloat.Text = "_Worttausch VT_R4, VT_R8";
			this.chkSwapFloat.UseVisualStyleBackColor = true;
			// 
			// chkConvertFloat
			// 
			this.chkConvertFloat.AutoSize = true;
			this.chkConvertFloat.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkConvertFloat.Location = new System.Drawing.Point(149, 206);
			this.chkConvertFloat.Name = "chkConvertFloat";
			this.chkConvertFloat.Size = new System.Drawing.Size(218, 17);
			this.chkConvertFloat.TabIndex = 13;
			this.chkConvertFloat.Text = "_Fließkomma-Konvertierung IEEE-S5/S7";
			this.chkConvertFloat.UseVisualStyleBackColor = true;
			// 
			// chkSwapByte
			// 
			this.chkSwapByte.AutoSize = true;
			this.chkSwapByte.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkSwapByte.Location = new System.Drawing.Point(149, 152);
			this.chkSwapByte.Name = "chkSwapByte";
			this.chkSwapByte.Size = new System.Drawing.Size(85, 17);
			this.chkSwapByte.TabIndex = 10;
			this.chkSwapByte.Text = "_Bytetausch";
			this.chkSwapByte.UseVisualStyleBackColor = true;
			// 
			// chkSwapInteger
			// 
			this.chkSwapInteger.AutoSize = true;
			this.chkSwapInteger.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkSwapInteger.Location = new System.Drawing.Point(149, 188);
			this.chkSwapInteger.Name = "chkSwapInteger";
			this.chkSwapInteger.Size = new System.Drawing.Size(162, 17);
			this.chkSwapInteger.TabIndex = 12;
			this.chkSwapInteger.Text = "_Worttausch VT_I4, VT_UI4";
			this.chkSwapInteger.UseVisualStyleBackColor = true;
			// 
			// cboAccessStruct
			// 
			this.cboAccessStruct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAccessStruct.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboAccessStruct.FormattingEnabled = true;
			this.cboAccessStruct.Location = new System.Drawing.Point(149, 126);
			this.cboAccessStruct.Name = "cboAccessStruct";
			this.cboAccessStruct.Size = new System.Drawing.Size(218, 21);
			this.cboAccessStruct.TabIndex = 9;
			// 
			// lblAccessStruct
			// 
			this.lblAccessStruct.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAccessStruct.Location = new System.Drawing.Point(57, 129);
			this.lblAccessStruct.Name = "lblAccessStruct";
			this.lblAccessStruct.Size = new System.Drawing.Size(90, 17);
			this.lblAccessStruct.TabIndex = 8;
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
			this.chkIgnorBadQualityValues.Location = new System.Drawing.Point(149, 97);
			this.chkIgnorBadQualityValues.Name = "chkIgnorBadQualityValues";
			this.chkIgnorBadQualityValues.Size = new System.Drawing.Size(139, 17);
			this.chkIgnorBadQualityValues.TabIndex = 6;
			this.chkIgnorBadQualityValues.Text = "_IgnorBadQualityValues";
			this.chkIgnorBadQualityValues.UseVisualStyleBackColor = true;
			// 
			// chkBooleanSizeOneByte
			// 
			this.chkBooleanSizeOneByte.AutoSize = true;
			this.chkBooleanSizeOneByte.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkBooleanSizeOneByte.Location = new System.Drawing.Point(149, 225);
			this.chkBooleanSizeOneByte.Name = "chkBooleanSizeOneByte";
			this.chkBooleanSizeOneByte.Size = new System.Drawing.Size(171, 17);
			this.chkBooleanSizeOneByte.TabIndex = 14;
			this.chkBooleanSizeOneByte.Text = "_VT_BOOL (Boolean)\u00A0= 1 Byte";
			this.chkBooleanSizeOneByte.UseVisualStyleBackColor = true;
			// 
			// chkReconnectUnavailableVariables
			// 
			this.chkReconnectUnavailableVariables.AutoSize = true;
			this.chkReconnectUnavailableVariables.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkReconnectUnavailableVariables.Location = new System.Drawing.Point(149, 80);
			this.chkReconnectUnavailableVariables.Name = "chkReconnectUnavailableVariables";
			this.chkReconnectUnavailableVariables.Size = new System.Drawing.Size(184, 17);
			this.chkReconnectUnavailableVariables.TabIndex = 5;
			this.chkReconnectUnavailableVariables.Text = "_ReconnectUnavailableVariables";
			this.chkReconnectUnavailableVariables.UseVisualStyleBackColor = true;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkReconnectUnavailableVariables);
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
			this.Controls.Add(this.chkCreateItems);
			this.Controls.Add(this.chkWriteSingleFieldElements);
			this.Controls.Add(this.chkSaveConfigInServerProject);
			this.Controls.Add(this.sepStructrure);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(541, 245);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void CreateEvents()
		{
			// This handler only toggles which checkboxes are enabled and stays attached for the
			// page's lifetime; the handler that writes into the node is attached separately in
			// CreateGridRefreshEvents.
			this.cboAccessStruct.SelectedIndexChanged += new EventHandler(cboAccessStruct_SelectedIndexChanged);
		}

		/// <summary>
		/// Detaches the permanent combo handler, the node's VirtualChanged subscription and every
		/// write-through handler; Dispose reaches it through DisposeObjects.
		/// </summary>
		private void DeleteEvents()
		{
			this.cboAccessStruct.SelectedIndexChanged -= new EventHandler(cboAccessStruct_SelectedIndexChanged);

			DeleteVirtualizationEvents();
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
		/// Unrecognised names are ignored, and only nine names are matched, so the bad-quality,
		/// reconnect and boolean-size options cannot be disabled here. A later DataSource
		/// assignment or structure-access change runs EnableAccessStructControls, which can enable
		/// the swap and float checkboxes again.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string name in disableControls)
			{
				switch (name)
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
		/// Matches the same nine names as SetControlsDisabled and ignores any others.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string name in InvisibleControls)
			{
				switch (name)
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

		#region IPropertyDialog Member

		public string Caption
		{
			// The caption is the localized text stored under the key "grpExtended".
			get { return GetMyText("grpExtended"); }
		}

		public object DataSource
		{
			set
			{
				// Handlers are removed before the node is replaced, so the previous node stops
				// driving this page and filling the checkboxes below cannot fire CheckBoxChanged
				// and write the loaded values back.
				DeleteVirtualizationEvents();
				DeleteGridRefreshEvents();
				// A value that is not an OPCChannelNode leaves _opc null, and the controls keep
				// their old values with no handlers attached.
				_opc = value as OPCChannelNode;

				if (_opc != null)
				{
					CreateVirtualizationEvents();
					// The combo must be filled before SelectedIndex is set on the next line.
					InitMe();

					// Setting the index triggers cboAccessStruct_SelectedIndexChanged but not
					// ComboBoxChanged, which is still detached at this point.
					cboAccessStruct.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAccessStruct, _opc.StructureAccess);

					// The explicit call is needed because SelectedIndexChanged does not fire when
					// the index stays the same.
					if (_opc.StructureAccess == 0)
						EnableAccessStructControls(true);
					else
						EnableAccessStructControls(false);

					chkConvertFloat.Checked = _opc.FloatingpointConversionIEEE_S5_S7;
					chkSwapByte.Checked = _opc.Byteswapping;
					chkSwapFloat.Checked = _opc.WordSwappingVT_R4__VT_R8;
					chkSwapInteger.Checked = _opc.WordSwappingVT_I4__VT_UI4;
					chkIgnorBadQualityValues.Checked = _opc.IgnoreBadQualityValues;
					chkCreateItems.Checked = _opc.VWECreatesItems;
					chkRepeatInitConnect.Checked = _opc.RetryConnectingAfterInitialization;
					chkSaveConfigInServerProject.Checked = _opc.SaveConfigurationInOPCServerProject;
					chkWriteSingleFieldElements.Checked = _opc.SingleAccessToFieldElements;
					chkReconnectUnavailableVariables.Checked = _opc.ReconnectUnavailableVariables;
					chkBooleanSizeOneByte.Checked = _opc.BooleanSizeOneByte;

					// Subscribing only after every control is loaded keeps the loading itself from
					// becoming an edit.
					CreateGridRefreshEvents();

					SetVirtualStates();

				}
			}
		}

		/// <summary>
		/// Edits are already in the node through the change handlers, and this step commits them.
		/// It does nothing when no node is bound.
		/// </summary>
		public void SaveData()
		{
			if (_opc != null)
				((PropertyObjectBase)_opc).ApplyChanges();
		}

		#endregion
		#region Initialisierung

		private void InitTagProperties()
		{
		}

		private void InitMe()
		{
			FillAccessStruct();
		}

		private string GetMyText(string name)
		{
			return base.GetText(name);
		}
		#endregion

		#region ModifyControls
		/// <summary>
		/// The items come from the first bound node's "StructureAccess" enumeration values; later
		/// nodes reuse those items because the list is never refilled.
		/// </summary>
		private void FillAccessStruct()
		{
			if (cboAccessStruct.Items.Count == 0)
				ComboBoxItemInt32.FillComboBoxEnums(cboAccessStruct, _opc.Configuration["StructureAccess"].EnumerationValues.ToArray());
		}

		/// <summary>
		/// Called with true only when the structure-access value is 0.
		/// </summary>
		private void EnableAccessStructControls(bool enabled)
		{
			chkSwapByte.Enabled = enabled;
			chkSwapInteger.Enabled = enabled;
			chkSwapFloat.Enabled = enabled;
			chkConvertFloat.Enabled = enabled;
			chkBooleanSizeOneByte.Enabled = enabled;
		}
		#endregion

		#region Events
		private void cboAccessStruct_SelectedIndexChanged(object sender, EventArgs e)
		{
			// An index of -1 means no selection, and items that are not ComboBoxItemInt32 are
			// skipped.
			if (cboAccessStruct.SelectedIndex != -1)
			{
				ComboBoxItemInt32 com = cboAccessStruct.Items[cboAccessStruct.SelectedIndex] as ComboBoxItemInt32;
				if (com != null)
				{
					if (com.DisplayValue == 0)
						EnableAccessStructControls(true);
					else
						EnableAccessStructControls(false);
				}
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			// Commits the node whenever focus leaves the page.
			SaveData();
			base.OnLeave(e);
		}
		#endregion
		#region Click on the header of the virtualization 
		void SetVirtualStates()
		{
			// The lock only applies when the channel reports virtualisation as visible; otherwise
			// the page is enabled, so a lock from an earlier virtual channel does not remain.
			if (_opc != null)
			{
				// If IsVirtualVisible and IsVirtual are both true, the page is disabled; any other
				// combination, such as visible but not virtual, enables it.
				this.Enabled = !_opc.IsVirtualVisible || !_opc.IsVirtual;
			}
		}

		/// <summary>
		/// Raised by the bound node, so the lock follows virtualisation changes made outside this
		/// page.
		/// </summary>
		void _opc_VirtualChanged(object sender, EventArgs e)
		{
			SetVirtualStates();
		}

		private void CreateVirtualizationEvents()
		{
			if (_opc != null)
			{
				// Virtualization 
				_opc.VirtualChanged += new EventHandler(_opc_VirtualChanged);
			}
		}

		private void DeleteVirtualizationEvents()
		{
			if (_opc != null)
			{
				// Virtualization 
				_opc.VirtualChanged -= new EventHandler(_opc_VirtualChanged);
			}
		}
		#endregion

		/// <summary>
		/// Each checkbox feeds one shared dispatcher. This list must stay in step with
		/// DeleteGridRefreshEvents, because DataSource subscribes again on every bind and an
		/// unmatched entry would fire more than once.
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
			this.chkReconnectUnavailableVariables.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);

			this.cboAccessStruct.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
		}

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
			this.chkReconnectUnavailableVariables.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);

			this.cboAccessStruct.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
		}

		/// <summary>
		/// Chooses the node property by comparing the sender with each checkbox field, and copies
		/// its Checked state into that property.
		/// </summary>
		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox chkbx = sender as CheckBox;

			if (chkbx != null)
			{
				if (chkbx == chkConvertFloat)
					_opc.FloatingpointConversionIEEE_S5_S7 = chkbx.Checked;
				else if (chkbx == chkCreateItems)
					_opc.VWECreatesItems = chkbx.Checked;
				else if (chkbx == chkRepeatInitConnect)
					_opc.RetryConnectingAfterInitialization = chkbx.Checked;
				else if (chkbx == chkSaveConfigInServerProject)
					_opc.SaveConfigurationInOPCServerProject = chkbx.Checked;
				else if (chkbx == chkSwapByte)
					_opc.Byteswapping = chkbx.Checked;
				else if (chkbx == chkSwapFloat)
					_opc.WordSwappingVT_R4__VT_R8 = chkbx.Checked;
				else if (chkbx == chkSwapInteger)
					_opc.WordSwappingVT_I4__VT_UI4 = chkbx.Checked;
				else if (chkbx == chkWriteSingleFieldElements)
					_opc.SingleAccessToFieldElements = chkbx.Checked;
				else if (chkbx == chkIgnorBadQualityValues)
					_opc.IgnoreBadQualityValues = chkbx.Checked;
				else if (chkbx == chkBooleanSizeOneByte)
					_opc.BooleanSizeOneByte = chkbx.Checked;
				else if (chkbx == chkReconnectUnavailableVariables)
					_opc.ReconnectUnavailableVariables = chkbx.Checked;
			}
		}
		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox cbo = sender as ComboBox;

			if (cbo != null)
			{
				if (cbo == cboAccessStruct)
					_opc.StructureAccess = ComboBoxItemInt32.GetComboBoxValue(cbo);
			}
		}
		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Removing the node subscription stops the node's VirtualChanged delegate from keeping
			// a reference to this disposed page.
			DisposeObjects(disposing);
			base.Dispose(disposing);
		}
		#endregion
	}
}
