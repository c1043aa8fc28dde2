/*
 * Edits a redundance configuration node on a property page. Setting DataSource copies the node's
 * master and slave computer names and ports, and its timing values, into edit controls. It then
 * attaches one shared value-changed handler, which writes each edit straight back to the node.
 * Computer names are checked first; a rejected name is reported in a message box and the field is
 * reset to its previous value. Changing the master request timeout or the state timeout recomputes
 * the state timeout's minimum and highlights the field when it is too low. SaveData, also run when
 * focus leaves the page, commits the node through ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Redundance.Configuration
{
	/// <summary>
	/// This class is the user control and is called from the properties-editor of pdb and gcf objects.
	/// </summary>
	public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		/// <summary>
		/// Node being edited. It is null until DataSource receives a node, and TextBoxChanged
		/// writes into it directly. The value-changed handlers are attached only after a non-null
		/// node has been stored here.
		/// </summary>
		MelveLor.PDB.Development.PropertyPages.PropertyObjects.RedundanceConfigurationNode _redundanceConfiguration;

		/// <summary>
		/// Container that owns toolTip1. It is disposed in Dispose together with the components it
		/// holds.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private MelveLor.Development.EditControl.EditControl numMasterPort;
		private System.Windows.Forms.Label lblMasterPort;
		private System.Windows.Forms.Label lblIdleTimeUnit;
		private System.Windows.Forms.Label lblIdleTime;
		private MelveLor.Development.Seperator sepMaster;
		private MelveLor.Development.Seperator sepSlave;
		private System.Windows.Forms.Label lblMasterComputerName;
		/// <summary>
		/// Holds a computer name or address as text, not a number. TextBoxChanged runs it through
		/// InvalidInputs.CheckComputerName before storing it in the node.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl numMasterComputerName;
		private System.Windows.Forms.Label lblSlaveComputerName;
		private MelveLor.Development.EditControl.EditControl numSlaveComputerName;
		private System.Windows.Forms.Label lblSlavePort;
		private MelveLor.Development.EditControl.EditControl numSlavePort;
		private MelveLor.Development.Seperator sepCommon;
		/// <summary>
		/// Edits the node's IdleTime value; the unit label beside it shows milliseconds.
		/// </summary>
		private MelveLor.Development.EditControl.EditControl numlblIdleTime;
		private System.Windows.Forms.Label lblCycleTimeUnit;
		private MelveLor.Development.EditControl.EditControl numCycleTime;
		private System.Windows.Forms.Label lblCycleTime;
		private System.Windows.Forms.Label lblStateTimeOutUnit;
		private MelveLor.Development.EditControl.EditControl numStateTimeOut;
		private System.Windows.Forms.Label lblStateTimeOut;
		private System.Windows.Forms.Label lblMasterRequestTimeOutUnit;
		private MelveLor.Development.EditControl.EditControl numMasterRequestTimeOut;
		private System.Windows.Forms.Label lblMasterRequestTimeOut;
		private MelveLor.Development.EditControl.EditControl numTraceConfig;
		private System.Windows.Forms.Label lblTraceConfig;
		private System.Windows.Forms.Label lblSwitchTimeOutUnit;
		private MelveLor.Development.EditControl.EditControl numSwitchTimeOut;
		private System.Windows.Forms.Label lblSwitchTimeOut;
		private System.Windows.Forms.Label lblTransferTimeOutUnit;
		private MelveLor.Development.EditControl.EditControl numTransferTimeOut;
		private System.Windows.Forms.Label lblTransferTimeOut;
		private System.Windows.Forms.Label lblNokTimeOutUnit;
		private MelveLor.Development.EditControl.EditControl numNokTimeOut;
		private System.Windows.Forms.Label lblNokTimeOut;
		private System.Windows.Forms.Button btnMasterComputerName;
		private System.Windows.Forms.Button btnSlaveComputerName;
		/// <summary>
		/// Shows the state-timeout validation message set by SetStateTimeValues. Its delays are
		/// configured in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// constructor
		/// </summary>
		public Common()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.CreateEvents();
		}

		#region Disposing

		/// <summary>
		/// Cleans up all used resources
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
		private void DisposeObjects(bool disposing)
		{
			// Handlers are detached only on the managed-dispose path, when the child edit controls
			// are still valid objects.
			if (disposing)
			{
				//
				// Unregister events
				//
				this.DeleteEvents();
			}
		}

		/// <summary>
		/// Cleans up all used resources
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
		protected override void Dispose(bool disposing)
		{
			// components can be null if InitializeComponent did not finish, so it is checked
			// before being disposed.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// The page's own cleanup runs before base.Dispose, so the edit controls still exist
			// when their handlers are removed.
			this.DisposeObjects(disposing);
			base.Dispose(disposing);
		}
		#endregion Disposing


		#region Edit-events

		/// <summary>
		/// Create and register event handler
		/// </summary>
		private void CreateEvents()
		{
		}

		/// <summary>
		/// Delete evevet handler
		/// </summary>
		private void DeleteEvents()
		{
            // Removing a delegate that was never added does nothing in C#. This is therefore
            // harmless when no DataSource was ever assigned.
            this.DeleteGridRefreshEvents();
        }

		#endregion // Edit-events


		#region Controls states

		//*****************************************************************
		/// <summary>
		/// Disables the named controls. This page has no controls to disable.
		/// </summary>
		/// <param name="disableControls">names of controls to disable</param>
		internal void SetControlsDisabled(string[] disableControls)
		{
		}
		//*****************************************************************
		/// <summary>
		/// Makes the named controls invisible. This page has no controls to hide.
		/// </summary>
		/// <param name="InvisibleControls">names of controls to make invisible</param>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
		}
		#endregion Controls states

		#region IMightySite implementation

		/// <summary>
		/// Caption of this page.
		/// </summary>
		public string Caption
		{
			get
			{
				// The caption comes from the text resource keyed "grpStandard", looked up through
				// GetMyText.
				return this.GetMyText("grpStandard");
			}
		}

		/// <summary>
		/// Sets the redundance configuration shown on this page.
		/// </summary>
		public object DataSource
		{
			// The property is write-only. A value that is not a RedundanceConfigurationNode,
			// including null, sets the field to null and leaves the controls as they are.
			set
			{
                _redundanceConfiguration = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.RedundanceConfigurationNode;
                if (_redundanceConfiguration != null)
                {
                    // Detaching first keeps a repeated assignment from subscribing the handler
                    // twice. It also stops the control fills below from writing values back into
                    // the node.
                    DeleteGridRefreshEvents();

                    this.InitMe();
                    this.numMasterComputerName.Value = _redundanceConfiguration.MasterComputerName;
                    this.numMasterPort.Value = _redundanceConfiguration.MasterPort;
                    this.numSlaveComputerName.Value = _redundanceConfiguration.SlaveComputerName;
                    this.numSlavePort.Value = _redundanceConfiguration.SlavePort;
                    this.numCycleTime.Value = _redundanceConfiguration.CycleTime;
                    this.numlblIdleTime.Value = _redundanceConfiguration.IdleTime;
                    this.numNokTimeOut.Value = _redundanceConfiguration.NokTimeOut;
                    this.numMasterRequestTimeOut.Value = _redundanceConfiguration.MasterRequestTimeOut;
                    this.numStateTimeOut.Value = _redundanceConfiguration.StateTimeOut;
                    this.numSwitchTimeOut.Value = _redundanceConfiguration.SwitchTimeOut;
                    this.numTransferTimeOut.Value = _redundanceConfiguration.TransferTimeOut;
                    
                    // Applies the state-timeout minimum and highlight to the freshly loaded
                    // values, because no ValueChanged handler is attached yet to do it.
                    this.SetStateTimeValues(_redundanceConfiguration.MasterRequestTimeOut, _redundanceConfiguration.StateTimeOut);
                    // Handlers are attached only after all controls hold the node's values, so
                    // later events reflect only changes made after loading.
                    this.CreateGridRefreshEvents();
                }
            }
		}

        /// <summary>
        /// Every accepted edit is already on the node by the time this runs; this call only commits
        /// it with ApplyChanges. Nothing happens when no node is set.
        /// </summary>
        public void SaveData()
		{
			//
			// Save changes
			//
			if(_redundanceConfiguration != null)
                this._redundanceConfiguration.ApplyChanges();

        }
		#endregion // IMightySite implementation

		private void InitMe()
		{

        }

        /// <summary>
        /// Thin wrapper around the base class GetText, used for the page caption.
        /// </summary>
        private string GetMyText(string name)
		{
			//
			// Get text of this node
			//
			string text = this.GetText(name);

			//
			// Return 
			//
			return text;
		}


        /// <summary>
        /// Set stateTimeOut control limit value and Validate values.
        /// </summary>
        /// <param name="masterRequestTimeOutValue">Value of master request timeout value control.</param>
        /// <param name="stateTimeValue">Value of state timeout value control.</param>
        private void SetStateTimeValues(int masterRequestTimeOutValue, int stateTimeValue)
        {
            // Set minimum value of state time out control
            this.numStateTimeOut.LimitMin = masterRequestTimeOutValue + 1000;

            // Check for values and show tooltip if state timeout value less than master request timeout value
            if (stateTimeValue < this.numStateTimeOut.LimitMin)
            {
                // The minimum is the master request timeout plus 1000. Example: a master request
                // timeout of 5000 gives a minimum of 6000, so a state timeout of 5500 turns the
                // field yellow and 6000 does not.
                this.numStateTimeOut.BackColor = Color.Yellow;
                // The tooltip text is a resource string filled with the two fields' label
                // captions, so it names the fields as the user sees them.
                this.toolTip1.SetToolTip(this.numStateTimeOut, GetText("toolTipTextStateTimeOutValidation", this.lblStateTimeOut.Text, this.lblMasterRequestTimeOut.Text));
            }
            else
            {
                // Resets the field to the normal window background. Setting an empty tooltip
                // string removes the earlier warning.
                this.numStateTimeOut.BackColor = SystemColors.Window;
                this.toolTip1.SetToolTip(this.numStateTimeOut, "");
            }
        }


        /// <summary>
        /// Opens the computer selection dialog with the current name. A null, empty or whitespace
        /// result leaves the field as it was. Any other result is assigned to Value, which routes
        /// it through the same validation as a typed entry whenever the handler is attached.
        /// </summary>
        private void btnMasterComputerName_Click(object sender, EventArgs e)
        {
            string value = SybeRen.PDB.Global.Helper.FSelectComputerName.ShowDialog(numMasterComputerName.Value.ToString());
            if (!string.IsNullOrWhiteSpace(value))
            {
                numMasterComputerName.Value = value;
            }
        }

        /// <summary>
        /// Same flow as the master button, but for the slave computer name field.
        /// </summary>
        private void btnSlaveComputerName_Click(object sender, EventArgs e)
        {
            string value = SybeRen.PDB.Global.Helper.FSelectComputerName.ShowDialog(numSlaveComputerName.Value.ToString());
            if (!string.IsNullOrWhiteSpace(value))
            {
                numSlaveComputerName.Value = value;
            }
        }

        /// <summary>
        /// Save on focus leave.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            //
            // Save data
            //
            this.SaveData();

            // Saving runs before base.OnLeave, so Leave subscribers see the node with its changes
            // already applied.
            base.OnLeave(e);
        }



        /// <summary>
        /// Events that handle changes to the grid
        /// </summary>
        /// 
        private void CreateGridRefreshEvents()
        {
            // All twelve edit controls share TextBoxChanged, which tells them apart by sender.
            // This must stay paired with DeleteGridRefreshEvents, because adding twice would call
            // the handler twice per change.
            this.numMasterComputerName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMasterPort.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numSlaveComputerName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numSlavePort.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numCycleTime.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numlblIdleTime.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numNokTimeOut.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMasterRequestTimeOut.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numStateTimeOut.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numSwitchTimeOut.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numTraceConfig.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numTransferTimeOut.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// A newly created delegate with the same target and method compares equal to the one added
        /// earlier. That is why these -= lines remove the existing subscriptions.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            this.numMasterComputerName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMasterPort.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numSlaveComputerName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numSlavePort.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numCycleTime.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numlblIdleTime.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numNokTimeOut.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMasterRequestTimeOut.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numStateTimeOut.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numSwitchTimeOut.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numTraceConfig.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numTransferTimeOut.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Each branch converts the control's Value with the CGlobal helpers, defaulting to "" for
        /// names and 0 for numbers, and stores it in the matching node property. A sender that is
        /// not an EditControl is ignored.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl _sender = sender as EditControl;
            if (_sender != null)
            {
                if (_sender == numMasterComputerName)
                {
                    string _masterComputerNameText = MelveLor.Development.CGlobal.GetStringValue(_sender.Value, "");
                    // The name is validated before it is stored. A rejected name returns early, so
                    // the node keeps its previous name.
                    InvalidInputsResult invInput = InvalidInputs.CheckComputerName(_masterComputerNameText);
                    if (!invInput.IsAllowed)
                    {
                        // ShowMessage also resets the field to the value it had before this
                        // change.
                        ShowMessage(_sender, invInput, e);
                        return;
                    }
                    // The value is converted a second time here instead of reusing the string
                    // above; both conversions give the same result.
                    this._redundanceConfiguration.MasterComputerName = MelveLor.Development.CGlobal.GetStringValue(_sender.Value, "");
                }
                else if (_sender == numMasterPort)
                    this._redundanceConfiguration.MasterPort = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
                else if (_sender == numSlaveComputerName)
                {
                    string _slaveComputerNameText = MelveLor.Development.CGlobal.GetStringValue(_sender.Value, "");
                    // Same check as for the master name. An invalid slave name never reaches the
                    // node.
                    InvalidInputsResult invInput = InvalidInputs.CheckComputerName(_slaveComputerNameText);
                    if (!invInput.IsAllowed)
                    {
                        ShowMessage(_sender, invInput, e);
                        return;
                    }

                    this._redundanceConfiguration.SlaveComputerName = MelveLor.Development.CGlobal.GetStringValue(_sender.Value, "");
                }
                else if (_sender == numSlavePort)
                    this._redundanceConfiguration.SlavePort = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
                else if (_sender == numCycleTime)
                    this._redundanceConfiguration.CycleTime = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
                else if (_sender == numlblIdleTime)
                    this._redundanceConfiguration.IdleTime = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
                else if (_sender == numNokTimeOut)
                    this._redundanceConfiguration.NokTimeOut = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
                else if (_sender == numMasterRequestTimeOut)
                {
                    // The state timeout's current value is read from its control, not from the
                    // node. Example: master request 3000 and state field 3500 give a minimum of
                    // 4000, so the field is marked.
                    this._redundanceConfiguration.MasterRequestTimeOut = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
                    this.SetStateTimeValues(_redundanceConfiguration.MasterRequestTimeOut, MelveLor.Development.CGlobal.GetNumericValue(this.numStateTimeOut.Value, 0));
                }
                else if (_sender == numStateTimeOut)
                {
                    // Storing the state timeout first lets the check below read both timeouts from
                    // the node.
                    this._redundanceConfiguration.StateTimeOut = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
                    this.SetStateTimeValues(_redundanceConfiguration.MasterRequestTimeOut, _redundanceConfiguration.StateTimeOut);
                }
                else if (_sender == numSwitchTimeOut)
                    this._redundanceConfiguration.SwitchTimeOut = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
                else if (_sender == numTransferTimeOut)
                    this._redundanceConfiguration.TransferTimeOut = MelveLor.Development.CGlobal.GetNumericValue(_sender.Value, 0);
            }
        }

        /// <summary>
        /// Shows result.Information, then restores e.PreviousValue in the control.
        /// </summary>
        private void ShowMessage(EditControl editControl, InvalidInputsResult result, ValueChangedEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show(result.Information, "SybeRen. Development");
            // The handler is detached during the restore, so writing the old value does not
            // re-enter TextBoxChanged or run validation again. It is reattached immediately
            // afterwards.
            editControl.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            editControl.Value = e.PreviousValue;
            editControl.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
			this.lblMasterPort = new System.Windows.Forms.Label();
			this.lblIdleTimeUnit = new System.Windows.Forms.Label();
			this.numMasterPort = new MelveLor.Development.EditControl.EditControl();
			this.lblIdleTime = new System.Windows.Forms.Label();
			this.sepMaster = new MelveLor.Development.Seperator();
			this.sepSlave = new MelveLor.Development.Seperator();
			this.lblMasterComputerName = new System.Windows.Forms.Label();
			this.numMasterComputerName = new MelveLor.Development.EditControl.EditControl();
			this.lblSlaveComputerName = new System.Windows.Forms.Label();
			this.numSlaveComputerName = new MelveLor.Development.EditControl.EditControl();
			this.lblSlavePort = new System.Windows.Forms.Label();
			this.numSlavePort = new MelveLor.Development.EditControl.EditControl();
			this.sepCommon = new MelveLor.Development.Seperator();
			this.numlblIdleTime = new MelveLor.Development.EditControl.EditControl();
			this.lblCycleTimeUnit = new System.Windows.Forms.Label();
			this.numCycleTime = new MelveLor.Development.EditControl.EditControl();
			this.lblCycleTime = new System.Windows.Forms.Label();
			this.lblStateTimeOutUnit = new System.Windows.Forms.Label();
			this.numStateTimeOut = new MelveLor.Development.EditControl.EditControl();
			this.lblStateTimeOut = new System.Windows.Forms.Label();
			this.lblMasterRequestTimeOutUnit = new System.Windows.Forms.Label();
			this.numMasterRequestTimeOut = new MelveLor.Development.EditControl.EditControl();
			this.lblMasterRequestTimeOut = new System.Windows.Forms.Label();
			this.numTraceConfig = new MelveLor.Development.EditControl.EditControl();
			this.lblTraceConfig = new System.Windows.Forms.Label();
			this.lblSwitchTimeOutUnit = new System.Windows.Forms.Label();
			this.numSwitchTimeOut = new MelveLor.Development.EditControl.EditControl();
			this.lblSwitchTimeOut = new System.Windows.Forms.Label();
			this.lblTransferTimeOutUnit = new System.Windows.Forms.Label();
			this.numTransferTimeOut = new MelveLor.Development.EditControl.EditControl();
			this.lblTransferTimeOut = new System.Windows.Forms.Label();
			this.lblNokTimeOutUnit = new System.Windows.Forms.Label();
			this.numNokTimeOut = new MelveLor.Development.EditControl.EditControl();
			this.lblNokTimeOut = new System.Windows.Forms.Label();
			this.btnMasterComputerName = new System.Windows.Forms.Button();
			this.btnSlaveComputerName = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numMasterPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMasterComputerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSlaveComputerName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSlavePort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numlblIdleTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCycleTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numStateTimeOut)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMasterRequestTimeOut)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTraceConfig)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSwitchTimeOut)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTransferTimeOut)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numNokTimeOut)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblMasterPort
			// 
			this.lblMasterPort.Location = new System.Drawing.Point(31, 51);
			this.lblMasterPort.Name = "lblMasterPort";
			this.lblMasterPort.Size = new System.Drawing.Size(117, 16);
			this.lblMasterPort.TabIndex = 3;
			this.lblMasterPort.Text = "_Port";
			this.lblMasterPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblIdleTimeUnit
			// 
			this.lblIdleTimeUnit.AutoSize = true;
			this.lblIdleTimeUnit.Location = new System.Drawing.Point(241, 107);
			this.lblIdleTimeUnit.Name = "lblIdleTimeUnit";
			this.lblIdleTimeUnit.Size = new System.Drawing.Size(26, 13);
			this.lblIdleTimeUnit.TabIndex = 13;
			this.lblIdleTimeUnit.Text = "[ms]";
			this.lblIdleTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numMasterPort
			// 
			this.numMasterPort.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numMasterPort.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numMasterPort.LimitMax = 2147483647D;
			this.numMasterPort.Location = new System.Drawing.Point(156, 50);
			this.numMasterPort.Name = "numMasterPort";
			this.numMasterPort.Size = new System.Drawing.Size(86, 20);
			this.numMasterPort.TabIndex = 4;
			this.numMasterPort.Text = "numMasterPort";
			// 
			// lblIdleTime
			// 
			this.lblIdleTime.Location = new System.Drawing.Point(31, 105);
			this.lblIdleTime.Name = "lblIdleTime";
			this.lblIdleTime.Size = new System.Drawing.Size(123, 16);
			this.lblIdleTime.TabIndex = 11;
			this.lblIdleTime.Text = "_idleTime";
			this.lblIdleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sepMaster
			// 
			this.sepMaster.Location = new System.Drawing.Point(3, 3);
			this.sepMaster.Name = "sepMaster";
			this.sepMaster.Size = new System.Drawing.Size(309, 13);
			this.sepMaster.TabIndex = 0;
			this.sepMaster.TabStop = false;
			this.sepMaster.Text = "_Master Einstellungen";
			// 
			// sepSlave
			// 
			this.sepSlave.Location = new System.Drawing.Point(313, 3);
			this.sepSlave.Name = "sepSlave";
			this.sepSlave.Size = new System.Drawing.Size(304, 13);
			this.sepSlave.TabIndex = 5;
			this.sepSlave.TabStop = false;
			this.sepSlave.Text = "_Slave Einstellungen";
			// 
			// lblMasterComputerName
			// 
			this.lblMasterComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMasterComputerName.Location = new System.Drawing.Point(8, 24);
			this.lblMasterComputerName.Name = "lblMasterComputerName";
			this.lblMasterComputerName.Size = new System.Drawing.Size(140, 16);
			this.lblMasterComputerName.TabIndex = 1;
			this.lblMasterComputerName.Text = "Computer name/IP address";
			this.lblMasterComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numMasterComputerName
			// 
			this.numMasterComputerName.LimitMax = 255D;
			this.numMasterComputerName.Location = new System.Drawing.Point(156, 23);
			this.numMasterComputerName.Name = "numMasterComputerName";
			this.numMasterComputerName.Size = new System.Drawing.Size(127, 20);
			this.numMasterComputerName.TabIndex = 2;
			this.numMasterComputerName.Text = "numMasterComputerName";
			// 
			// lblSlaveComputerName
			// 
			this.lblSlaveComputerName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSlaveComputerName.Location = new System.Drawing.Point(317, 24);
			this.lblSlaveComputerName.Name = "lblSlaveComputerName";
			this.lblSlaveComputerName.Size = new System.Drawing.Size(140, 16);
			this.lblSlaveComputerName.TabIndex = 6;
			this.lblSlaveComputerName.Text = "Computer name/IP address";
			this.lblSlaveComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numSlaveComputerName
			// 
			this.numSlaveComputerName.LimitMax = 255D;
			this.numSlaveComputerName.Location = new System.Drawing.Point(459, 23);
			this.numSlaveComputerName.Name = "numSlaveComputerName";
			this.numSlaveComputerName.Size = new System.Drawing.Size(127, 20);
			this.numSlaveComputerName.TabIndex = 7;
			this.numSlaveComputerName.Text = "numSlaveComputerName";
			// 
			// lblSlavePort
			// 
			this.lblSlavePort.Location = new System.Drawing.Point(340, 51);
			this.lblSlavePort.Name = "lblSlavePort";
			this.lblSlavePort.Size = new System.Drawing.Size(117, 16);
			this.lblSlavePort.TabIndex = 8;
			this.lblSlavePort.Text = "_Port";
			this.lblSlavePort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numSlavePort
			// 
			this.numSlavePort.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numSlavePort.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numSlavePort.LimitMax = 2147483647D;
			this.numSlavePort.Location = new System.Drawing.Point(459, 50);
			this.numSlavePort.Name = "numSlavePort";
			this.numSlavePort.Size = new System.Drawing.Size(86, 20);
			this.numSlavePort.TabIndex = 9;
			this.numSlavePort.Text = "numSlavePort";
			// 
			// sepCommon
			// 
			this.sepCommon.Location = new System.Drawing.Point(3, 85);
			this.sepCommon.Name = "sepCommon";
			this.sepCommon.Size = new System.Drawing.Size(604, 13);
			this.sepCommon.TabIndex = 10;
			this.sepCommon.TabStop = false;
			this.sepCommon.Text = "_Allgemeine Einstellungen";
			// 
			// numlblIdleTime
			// 
			this.numlblIdleTime.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numlblIdleTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numlblIdleTime.LimitMax = 2147483647D;
			this.numlblIdleTime.Location = new System.Drawing.Point(156, 104);
			this.numlblIdleTime.Name = "numlblIdleTime";
			this.numlblIdleTime.Size = new System.Drawing.Size(86, 20);
			this.numlblIdleTime.TabIndex = 12;
			this.numlblIdleTime.Text = "numlblIdleTime";
			// 
			// lblCycleTimeUnit
			// 
			this.lblCycleTimeUnit.AutoSize = true;
			this.lblCycleTimeUnit.Location = new System.Drawing.Point(241, 133);
			this.lblCycleTimeUnit.Name = "lblCycleTimeUnit";
			this.lblCycleTimeUnit.Size = new System.Drawing.Size(26, 13);
			this.lblCycleTimeUnit.TabIndex = 16;
			this.lblCycleTimeUnit.Text = "[ms]";
			this.lblCycleTimeUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numCycleTime
			// 
			this.numCycleTime.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numCycleTime.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numCycleTime.LimitMax = 2147483647D;
			this.numCycleTime.Location = new System.Drawing.Point(156, 130);
			this.numCycleTime.Name = "numCycleTime";
			this.numCycleTime.Size = new System.Drawing.Size(86, 20);
			this.numCycleTime.TabIndex = 15;
			this.numCycleTime.Text = "numCycleTime";
			// 
			// lblCycleTime
			// 
			this.lblCycleTime.Location = new System.Drawing.Point(31, 131);
			this.lblCycleTime.Name = "lblCycleTime";
			this.lblCycleTime.Size = new System.Drawing.Size(123, 16);
			this.lblCycleTime.TabIndex = 14;
			this.lblCycleTime.Text = "_cycleTime";
			this.lblCycleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblStateTimeOutUnit
			// 
			this.lblStateTimeOutUnit.AutoSize = true;
			this.lblStateTimeOutUnit.Location = new System.Drawing.Point(241, 185);
			this.lblStateTimeOutUnit.Name = "lblStateTimeOutUnit";
			this.lblStateTimeOutUnit.Size = new System.Drawing.Size(26, 13);
			this.lblStateTimeOutUnit.TabIndex = 22;
			this.lblStateTimeOutUnit.Text = "[ms]";
			this.lblStateTimeOutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numStateTimeOut
			// 
			this.numStateTimeOut.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numStateTimeOut.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numStateTimeOut.LimitMax = 2147483647D;
			this.numStateTimeOut.Location = new System.Drawing.Point(156, 182);
			this.numStateTimeOut.Name = "numStateTimeOut";
			this.numStateTimeOut.Size = new System.Drawing.Size(86, 20);
			this.numStateTimeOut.TabIndex = 21;
			this.numStateTimeOut.Text = "numStateTimeOut";
			// 
			// lblStateTimeOut
			// 
			this.lblStateTimeOut.Location = new System.Drawing.Point(31, 183);
			this.lblStateTimeOut.Name = "lblStateTimeOut";
			this.lblStateTimeOut.Size = new System.Drawing.Size(123, 16);
			this.lblStateTimeOut.TabIndex = 20;
			this.lblStateTimeOut.Text = "_stateTimeOut";
			this.lblStateTimeOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMasterRequestTimeOutUnit
			// 
			this.lblMasterRequestTimeOutUnit.AutoSize = true;
			this.lblMasterRequestTimeOutUnit.Location = new System.Drawing.Point(241, 159);
			this.lblMasterRequestTimeOutUnit.Name = "lblMasterRequestTimeOutUnit";
			this.lblMasterRequestTimeOutUnit.Size = new System.Drawing.Size(26, 13);
			this.lblMasterRequestTimeOutUnit.TabIndex = 19;
			this.lblMasterRequestTimeOutUnit.Text = "[ms]";
			this.lblMasterRequestTimeOutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numMasterRequestTimeOut
			// 
			this.numMasterRequestTimeOut.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numMasterRequestTimeOut.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numMasterRequestTimeOut.LimitMax = 2147483647D;
			this.numMasterRequestTimeOut.Location = new System.Drawing.Point(156, 156);
			this.numMasterRequestTimeOut.Name = "numMasterRequestTimeOut";
			this.numMasterRequestTimeOut.Size = new System.Drawing.Size(86, 20);
			this.numMasterRequestTimeOut.TabIndex = 18;
			this.numMasterRequestTimeOut.Text = "numMasterRequestTimeOut";
			// 
			// lblMasterRequestTimeOut
			// 
			this.lblMasterRequestTimeOut.Location = new System.Drawing.Point(-4, 158);
			this.lblMasterRequestTimeOut.Name = "lblMasterRequestTimeOut";
			this.lblMasterRequestTimeOut.Size = new System.Drawing.Size(158, 16);
			this.lblMasterRequestTimeOut.TabIndex = 17;
			this.lblMasterRequestTimeOut.Text = "_Master-Anforderungs Timeout";
			this.lblMasterRequestTimeOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numTraceConfig
			// 
			this.numTraceConfig.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numTraceConfig.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numTraceConfig.LimitMax = 2147483647D;
			this.numTraceConfig.Location = new System.Drawing.Point(459, 182);
			this.numTraceConfig.Name = "numTraceConfig";
			this.numTraceConfig.Size = new System.Drawing.Size(86, 20);
			this.numTraceConfig.TabIndex = 33;
			this.numTraceConfig.Text = "numTraceConfig";
			this.numTraceConfig.Visible = false;
			// 
			// lblTraceConfig
			// 
			this.lblTraceConfig.Location = new System.Drawing.Point(341, 183);
			this.lblTraceConfig.Name = "lblTraceConfig";
			this.lblTraceConfig.Size = new System.Drawing.Size(117, 16);
			this.lblTraceConfig.TabIndex = 32;
			this.lblTraceConfig.Text = "_traceConfig";
			this.lblTraceConfig.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblTraceConfig.Visible = false;
			// 
			// lblSwitchTimeOutUnit
			// 
			this.lblSwitchTimeOutUnit.AutoSize = true;
			this.lblSwitchTimeOutUnit.Location = new System.Drawing.Point(544, 159);
			this.lblSwitchTimeOutUnit.Name = "lblSwitchTimeOutUnit";
			this.lblSwitchTimeOutUnit.Size = new System.Drawing.Size(26, 13);
			this.lblSwitchTimeOutUnit.TabIndex = 31;
			this.lblSwitchTimeOutUnit.Text = "[ms]";
			this.lblSwitchTimeOutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numSwitchTimeOut
			// 
			this.numSwitchTimeOut.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numSwitchTimeOut.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numSwitchTimeOut.LimitMax = 2147483647D;
			this.numSwitchTimeOut.Location = new System.Drawing.Point(459, 156);
			this.numSwitchTimeOut.Name = "numSwitchTimeOut";
			this.numSwitchTimeOut.Size = new System.Drawing.Size(86, 20);
			this.numSwitchTimeOut.TabIndex = 30;
			this.numSwitchTimeOut.Text = "numSwitchTimeOut";
			// 
			// lblSwitchTimeOut
			// 
			this.lblSwitchTimeOut.Location = new System.Drawing.Point(341, 157);
			this.lblSwitchTimeOut.Name = "lblSwitchTimeOut";
			this.lblSwitchTimeOut.Size = new System.Drawing.Size(117, 16);
			this.lblSwitchTimeOut.TabIndex = 29;
			this.lblSwitchTimeOut.Text = "_switchTimeOut";
			this.lblSwitchTimeOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTransferTimeOutUnit
			// 
			this.lblTransferTimeOutUnit.AutoSize = true;
			this.lblTransferTimeOutUnit.Location = new System.Drawing.Point(544, 133);
			this.lblTransferTimeOutUnit.Name = "lblTransferTimeOutUnit";
			this.lblTransferTimeOutUnit.Size = new System.Drawing.Size(26, 13);
			this.lblTransferTimeOutUnit.TabIndex = 28;
			this.lblTransferTimeOutUnit.Text = "[ms]";
			this.lblTransferTimeOutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numTransferTimeOut
			// 
			this.numTransferTimeOut.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numTransferTimeOut.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numTransferTimeOut.LimitMax = 2147483647D;
			this.numTransferTimeOut.Location = new System.Drawing.Point(459, 130);
			this.numTransferTimeOut.Name = "numTransferTimeOut";
			this.numTransferTimeOut.Size = new System.Drawing.Size(86, 20);
			this.numTransferTimeOut.TabIndex = 27;
			this.numTransferTimeOut.Text = "numTransferTimeOut";
			// 
			// lblTransferTimeOut
			// 
			this.lblTransferTimeOut.Location = new System.Drawing.Point(341, 131);
			this.lblTransferTimeOut.Name = "lblTransferTimeOut";
			this.lblTransferTimeOut.Size = new System.Drawing.Size(117, 16);
			this.lblTransferTimeOut.TabIndex = 26;
			this.lblTransferTimeOut.Text = "_transferTimeOut";
			this.lblTransferTimeOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblNokTimeOutUnit
			// 
			this.lblNokTimeOutUnit.AutoSize = true;
			this.lblNokTimeOutUnit.Location = new System.Drawing.Point(544, 107);
			this.lblNokTimeOutUnit.Name = "lblNokTimeOutUnit";
			this.lblNokTimeOutUnit.Size = new System.Drawing.Size(26, 13);
			this.lblNokTimeOutUnit.TabIndex = 25;
			this.lblNokTimeOutUnit.Text = "[ms]";
			this.lblNokTimeOutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numNokTimeOut
			// 
			this.numNokTimeOut.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numNokTimeOut.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.MinMax;
			this.numNokTimeOut.LimitMax = 2147483647D;
			this.numNokTimeOut.Location = new System.Drawing.Point(459, 104);
			this.numNokTimeOut.Name = "numNokTimeOut";
			this.numNokTimeOut.Size = new System.Drawing.Size(86, 20);
			this.numNokTimeOut.TabIndex = 24;
			this.numNokTimeOut.Text = "numNokTimeOut";
			// 
			// lblNokTimeOut
			// 
			this.lblNokTimeOut.Location = new System.Drawing.Point(341, 105);
			this.lblNokTimeOut.Name = "lblNokTimeOut";
			this.lblNokTimeOut.Size = new System.Drawing.Size(117, 16);
			this.lblNokTimeOut.TabIndex = 23;
			this.lblNokTimeOut.Text = "_nokTimeOut";
			this.lblNokTimeOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnMasterComputerName
			// 
			this.btnMasterComputerName.Image = ((System.Drawing.Image)(resources.GetObject("btnMasterComputerName.Image")));
			this.btnMasterComputerName.Location = new System.Drawing.Point(285, 22);
			this.btnMasterComputerName.Name = "btnMasterComputerName";
			this.btnMasterComputerName.Size = new System.Drawing.Size(22, 21);
			this.btnMasterComputerName.TabIndex = 34;
			this.btnMasterComputerName.Tag = "NO";
			this.btnMasterComputerName.Click += new System.EventHandler(this.btnMasterComputerName_Click);
			// 
			// btnSlaveComputerName
			// 
			this.btnSlaveComputerName.Image = ((System.Drawing.Image)(resources.GetObject("btnSlaveComputerName.Image")));
			this.btnSlaveComputerName.Location = new System.Drawing.Point(588, 22);
			this.btnSlaveComputerName.Name = "btnSlaveComputerName";
			this.btnSlaveComputerName.Size = new System.Drawing.Size(22, 21);
			this.btnSlaveComputerName.TabIndex = 35;
			this.btnSlaveComputerName.Tag = "NO";
			this.btnSlaveComputerName.Click += new System.EventHandler(this.btnSlaveComputerName_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 100;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 1;
			this.toolTip1.ReshowDelay = 20;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numSlaveComputerName);
			this.Controls.Add(this.numMasterPort);
			this.Controls.Add(this.numMasterComputerName);
			this.Controls.Add(this.btnSlaveComputerName);
			this.Controls.Add(this.btnMasterComputerName);
			this.Controls.Add(this.numTraceConfig);
			this.Controls.Add(this.lblTraceConfig);
			this.Controls.Add(this.numSwitchTimeOut);
			this.Controls.Add(this.lblSwitchTimeOut);
			this.Controls.Add(this.numTransferTimeOut);
			this.Controls.Add(this.lblTransferTimeOut);
			this.Controls.Add(this.numNokTimeOut);
			this.Controls.Add(this.lblNokTimeOut);
			this.Controls.Add(this.numStateTimeOut);
			this.Controls.Add(this.lblStateTimeOut);
			this.Controls.Add(this.numMasterRequestTimeOut);
			this.Controls.Add(this.lblMasterRequestTimeOut);
			this.Controls.Add(this.numCycleTime);
			this.Controls.Add(this.lblCycleTime);
			this.Controls.Add(this.sepCommon);
			this.Controls.Add(this.lblSlavePort);
			this.Controls.Add(this.numSlavePort);
			this.Controls.Add(this.lblSlaveComputerName);
			this.Controls.Add(this.lblMasterComputerName);
			this.Controls.Add(this.sepSlave);
			this.Controls.Add(this.sepMaster);
			this.Controls.Add(this.lblMasterPort);
			this.Controls.Add(this.numlblIdleTime);
			this.Controls.Add(this.lblIdleTime);
			this.Controls.Add(this.lblStateTimeOutUnit);
			this.Controls.Add(this.lblMasterRequestTimeOutUnit);
			this.Controls.Add(this.lblCycleTimeUnit);
			this.Controls.Add(this.lblIdleTimeUnit);
			this.Controls.Add(this.lblSwitchTimeOutUnit);
			this.Controls.Add(this.lblTransferTimeOutUnit);
			this.Controls.Add(this.lblNokTimeOutUnit);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(610, 206);
			((System.ComponentModel.ISupportInitialize)(this.numMasterPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMasterComputerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSlaveComputerName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSlavePort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numlblIdleTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCycleTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numStateTimeOut)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMasterRequestTimeOut)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTraceConfig)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSwitchTimeOut)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTransferTimeOut)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numNokTimeOut)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
