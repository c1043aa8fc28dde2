/*
 * Shows and edits the deactivation, state, acknowledgement and priority variables of an alarm
 * group node, plus bit numbers for the first three. Setting DataSource copies the node's values
 * into the edit controls and then attaches change handlers, so later edits are validated and
 * written straight back to the node. The browse buttons each carry their target edit control in
 * Tag and fill it from an item selection dialog, and that assignment goes through the same change
 * handling. SaveData applies the node's changes and also runs whenever focus leaves the page.
 * DataSource must hold a node before a browse button is clicked, because the click handler reads
 * the node without a null check.
 */
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Groups
{
	/// <summary>
	/// Extended property page
	/// </summary>
    public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		/// <summary>
		/// Node being edited; it stays null until DataSource receives an AlarmGroupNode, and every
		/// change, browse and save path reads or writes it.
		/// </summary>
		AlarmGroupNode _alarmGroupNode = null;

		#region Construction

		public Extended()
		{    
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These calls must follow InitializeComponent because the buttons and edit controls
			// only exist once it has run.
			CreateEvents();
			// Replaces the "NO" Tag strings set by the designer with the matching edit controls,
			// which SelectIntegerItem relies on.
			InitTagProperties();
		}

		#endregion

		#region Destruction

		/// <summary>
		/// Dispose of local objects.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if(disposing)
			{
				DeleteEvents();				
			}
		}

		#endregion

		#region Eventhandler

		/// <summary>
		/// Create events for control elements
		/// </summary>
		private void CreateEvents()
		{
			btnAcknowledgeItem.Click += new System.EventHandler(SelectIntegerItem);
			btnDisableItem.Click     += new System.EventHandler(SelectIntegerItem);
			btnStateItem.Click       += new System.EventHandler(SelectIntegerItem);
			btnPriortyItem.Click     += new System.EventHandler(SelectIntegerItem);
		}

		/// <summary>
		/// Delete events for control elements
		/// </summary>
		private void DeleteEvents()
		{
			btnAcknowledgeItem.Click -= new System.EventHandler(SelectIntegerItem);
			btnDisableItem.Click     -= new System.EventHandler(SelectIntegerItem);
			btnStateItem.Click       -= new System.EventHandler(SelectIntegerItem);
			btnPriortyItem.Click     -= new System.EventHandler(SelectIntegerItem);
			// Also detaches the value and key handlers that DataSource may have attached; removing
			// a handler that was never added has no effect.
			DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Disables the edit control for each recognised key and silently ignores unknown names.
		/// For example, {"StateItem", "Foo"} disables only txtStateItem. Only edit controls are
		/// affected; labels and browse buttons keep their state, and nothing here re-enables a
		/// control.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "DisableItem":
						txtDisableItem.Enabled = false;
						break;
					case "DisableItemBitNr":
						txtDisableItemBitNr.Enabled = false;
						break;
					case "StateItem":
						txtStateItem.Enabled = false;
						break;
					case "StateItemBitNr":
						txtStateItemBitNr.Enabled = false;
						break;
					case "AcknowledgeItem":
						txtAcknowledgeItem.Enabled = false;
						break;
					case "AcknowledgeItemBitNr":
						txtAcknowledgeItemBitNr.Enabled = false;
						break;
					case "PriortyItem":
						txtPriortyItem.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Hides controls using the same seven keys as SetControlsDisabled, again touching only
		/// edit controls and ignoring unknown names, so a hidden field can keep a visible label and
		/// button.
		/// </summary>
		internal void SetControlsInVisible(string[] InVisibleControls)
		{
			foreach (string controlName in InVisibleControls)
			{
				switch (controlName)
				{
					case "DisableItem":
						txtDisableItem.Visible = false;
						break;
					case "DisableItemBitNr":
						txtDisableItemBitNr.Visible = false;
						break;
					case "StateItem":
						txtStateItem.Visible = false;
						break;
					case "StateItemBitNr":
						txtStateItemBitNr.Visible = false;
						break;
					case "AcknowledgeItem":
						txtAcknowledgeItem.Visible = false;
						break;
					case "AcknowledgeItemBitNr":
						txtAcknowledgeItemBitNr.Visible = false;
						break;
					case "PriortyItem":
						txtPriortyItem.Visible = false;
						break;
				}
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Name for the tab page
		/// </summary>
		public string Caption { get { return this.GetMyText("grpExtended"); } }

		/// <summary>
		/// Data to be displayed
		/// </summary>
		public object DataSource
		{
			// The page only accepts data and never returns it; edits reach the node through
			// TextBoxChanged instead.
			set
			{
				// The "as" cast yields null for any other type. The handlers are then left
				// detached and the controls keep whatever values they last showed.
				this._alarmGroupNode = value as AlarmGroupNode;
				// Handlers must be off while the values below are loaded, or each assignment would
				// run TextBoxChanged and write back or re-validate the value being loaded.
				DeleteGridRefreshEvents();

				if( _alarmGroupNode != null )
				{
					InitMe(_alarmGroupNode);
 	                #region Disable Data
					txtDisableItem.Value    = CGlobal.GetStringValue(_alarmGroupNode.DeactivationVariable);    
					txtDisableItemBitNr.Value = _alarmGroupNode.DeactivationVariableBitNo;					
					#endregion
 	                #region State Data
					txtStateItem.Value      = CGlobal.GetStringValue(_alarmGroupNode.StateVariable);     
					txtStateItemBitNr.Value = _alarmGroupNode.StateVariableBitNo;					
					#endregion
 	                #region Acknowledge Data
					txtAcknowledgeItem.Value = CGlobal.GetStringValue(_alarmGroupNode.AcknowledgementVariable);
					txtAcknowledgeItemBitNr.Value = _alarmGroupNode.AcknowledgementVariableBitNo;					
					#endregion
 	                #region Priority Data
					txtPriortyItem.Value = CGlobal.GetStringValue(_alarmGroupNode.PriorityVariable);
					#endregion
					// Reattached only after loading. Because the detach above always runs first,
					// repeated DataSource assignments never stack duplicate handlers.
					CreateGridRefreshEvents(); 
				}
			}
		}

		#endregion

		#region Public methodes

		/// <summary>
		/// Save the data
		/// </summary>
		public void SaveData()
		{
			// Does nothing when no node is set, so OnLeave is harmless on an empty page.
			if (_alarmGroupNode != null)
			{
				_alarmGroupNode.ApplyChanges();
			}
		}

		#endregion

		#region Privat methodes

		/// <summary>
		/// Save the control references to the buttons for variable name selection.
		/// </summary>
		private void InitTagProperties()
		{
			// Bit-number fields get no browse button; only the four variable-name fields are
			// linked.
			btnDisableItem.Tag  = txtDisableItem;
			btnStateItem.Tag     = txtStateItem;
			btnAcknowledgeItem.Tag  = txtAcknowledgeItem;
			btnPriortyItem.Tag      = txtPriortyItem;
		}

		/// <summary>
		/// Initialize this object
		/// </summary>
		private void InitMe( AlarmGroupNode alarmgroupnode )
		{
		}

		/// <summary>
		/// Caption looks up its text through this with the key "grpExtended".
		/// </summary>
		private string GetMyText( string name )
		{
			return this.GetText(name);
		}

		/// <summary>
		/// Item selection button clicked, select integer item.
		/// </summary>
		/// <param name="sender">Object sending this event</param>
		/// <param name="e">Arguments for this event</param>
		private void SelectIntegerItem( object sender, System.EventArgs e )
		{
			// Only the four buttons wired in CreateEvents raise this event. The Tag cast below
			// depends on InitTagProperties having replaced the designer's "NO" string with an edit
			// control.
			System.Windows.Forms.Button btn = (System.Windows.Forms.Button) sender;

			if( btn != null && btn.Tag != null )
			{
				EditControl txtbox = (EditControl) btn.Tag;
				// The selection filter combines the project type, the node's system and node
				// types, and the per-button key from GetClipboardName, e.g. "ItemDisable" for
				// btnDisableItem.
				ItemSelectionDialogSettings settings = ItemSelectionDialogFilter.GetFilter(_alarmGroupNode.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Undefined, _alarmGroupNode.SystemType, _alarmGroupNode.NodeType, false, GetClipboardName(btn));
				// Preselects the name currently in the box so the dialog opens on it.
				settings.Item = (string)txtbox.Value;
				ItemSelectionDialogSettings newsettings = CommonDialogs.SelectItem( _alarmGroupNode.Project.Communicator, settings ) as ItemSelectionDialogSettings;

                // A null result, or one that is not ItemSelectionDialogSettings, leaves the box
                // unchanged.
                if (newsettings != null)
                {
				    // When the change handlers are attached, this assignment raises ValueChanged,
				    // so a picked name still passes through IsInputAllowed in TextBoxChanged.
				    txtbox.Value = newsettings.Item;
                }
			}
		}

		/// <summary>
		/// Maps a browse button to its selection key, for example btnStateItem to "ItemState"; any
		/// other button yields an empty string.
		/// </summary>
		string GetClipboardName( System.Windows.Forms.Button btn )
		{
			string clname = "";

			if(      btn == btnStateItem ) 
				clname = "ItemState";
			else if(      btn == btnAcknowledgeItem ) 
				clname = "ItemAcknowledge";
			else if(      btn == btnDisableItem ) 
				clname = "ItemDisable";
			else if(      btn == btnPriortyItem ) 
				clname = "ItemPriority";
			
			return clname;
		}

		#endregion				
		#region Called by forms only!

		/// <summary>
		/// Save the data before losing focus. If user abandons dialog this data will
		/// be saved anyway for better useability.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave( System.EventArgs e )
		{
			// Saves before the base handler runs, so the node's changes are applied whenever the
			// page loses focus, even if the dialog is later abandoned.
			SaveData();
			
			base.OnLeave (e);
		}

		/// <summary>
		/// All seven edit controls report value changes, but only the four variable-name fields get
		/// the KeyUp navigation handler.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			txtAcknowledgeItem.ValueChanged      += new ValueChangedEventHandler( TextBoxChanged );
			txtAcknowledgeItemBitNr.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );
			txtDisableItem.ValueChanged          += new ValueChangedEventHandler( TextBoxChanged );
			txtDisableItemBitNr.ValueChanged     += new ValueChangedEventHandler( TextBoxChanged );
			txtStateItem.ValueChanged            += new ValueChangedEventHandler( TextBoxChanged );
			txtStateItemBitNr.ValueChanged       += new ValueChangedEventHandler( TextBoxChanged );
			txtPriortyItem.ValueChanged          += new ValueChangedEventHandler( TextBoxChanged );
			txtAcknowledgeItem.KeyUp             += new System.Windows.Forms.KeyEventHandler( TxtItem_KeyUp );
			txtDisableItem.KeyUp                 += new System.Windows.Forms.KeyEventHandler( TxtItem_KeyUp );
			txtPriortyItem.KeyUp                 += new System.Windows.Forms.KeyEventHandler( TxtItem_KeyUp );
			txtStateItem.KeyUp                   += new System.Windows.Forms.KeyEventHandler( TxtItem_KeyUp );
		}
		private void DeleteGridRefreshEvents()
		{
			txtAcknowledgeItem.ValueChanged      -= new ValueChangedEventHandler( TextBoxChanged );
			txtAcknowledgeItemBitNr.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			txtDisableItem.ValueChanged          -= new ValueChangedEventHandler( TextBoxChanged );
			txtDisableItemBitNr.ValueChanged     -= new ValueChangedEventHandler( TextBoxChanged );
			txtStateItem.ValueChanged            -= new ValueChangedEventHandler( TextBoxChanged );
			txtStateItemBitNr.ValueChanged       -= new ValueChangedEventHandler( TextBoxChanged );
			txtPriortyItem.ValueChanged          -= new ValueChangedEventHandler( TextBoxChanged );
			txtAcknowledgeItem.KeyUp             -= new System.Windows.Forms.KeyEventHandler( TxtItem_KeyUp );
			txtDisableItem.KeyUp                 -= new System.Windows.Forms.KeyEventHandler( TxtItem_KeyUp );
			txtPriortyItem.KeyUp                 -= new System.Windows.Forms.KeyEventHandler( TxtItem_KeyUp );
			txtStateItem.KeyUp                   -= new System.Windows.Forms.KeyEventHandler( TxtItem_KeyUp );
		}

        /// <summary>
        /// Dispatches on the control that changed. Name fields are checked with
        /// Global.IsInputAllowed against the node's table, using the field's clipboard name; an
        /// accepted value is stored on the node and a rejected one is put back to e.PreviousValue.
        /// Bit fields are stored without that check.
        /// </summary>
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl ed = sender as MelveLor.Development.EditControl.EditControl;
            if (ed != null)
            {
                if (ed == txtAcknowledgeItem)
                {//Check for variable
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.Group.VarAck.ClipboardName, _alarmGroupNode.Table, ed.Value, true))
                        _alarmGroupNode.AcknowledgementVariable = (string)ed.Value;
                    else
                        ed.Value = (string)e.PreviousValue;
                }
                else if (ed == txtAcknowledgeItemBitNr)
                {
                    // GetNumericValue receives 0 as its fallback argument. Text such as "7" stores
                    // 7, and the designer limits these fields to two characters with a maximum of
                    // 31.
                    _alarmGroupNode.AcknowledgementVariableBitNo = CGlobal.GetNumericValue(ed.Value, 0);
                }
                else if (ed == txtDisableItem)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.Group.VarDisabled.ClipboardName, _alarmGroupNode.Table, ed.Value, true))
                        _alarmGroupNode.DeactivationVariable = (string)ed.Value;
                    else
                        ed.Value = (string)e.PreviousValue;
                }
                else if (ed == txtDisableItemBitNr)
                {
                    _alarmGroupNode.DeactivationVariableBitNo = CGlobal.GetNumericValue(ed.Value, 0);
                }
                else if (ed == txtStateItem)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.Group.VarState.ClipboardName, _alarmGroupNode.Table, ed.Value, true))
                        _alarmGroupNode.StateVariable = (string)ed.Value;
                    else
                        ed.Value = (string)e.PreviousValue;
                }
                else if (ed == txtStateItemBitNr)
                {
                    _alarmGroupNode.StateVariableBitNo = CGlobal.GetNumericValue(ed.Value, 0);
                }
                else if (ed == txtPriortyItem)
                {
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.AlarmSystem.Group.VarPriority.ClipboardName, _alarmGroupNode.Table, ed.Value, true))
                        _alarmGroupNode.PriorityVariable = (string)ed.Value;
                    else
                        ed.Value = (string)e.PreviousValue;
                }
            }
        }

		/// <summary>
		/// Forwards the key event and the current node to Global.GoToVariable, which decides what a
		/// key press on a name field does.
		/// </summary>
		private void TxtItem_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			Global.GoToVariable(sender,e,this._alarmGroupNode);
		}
		
		#endregion		

        /// <summary>
        /// Releases the designer container when it exists before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }    

        #region Designer Code
        private System.ComponentModel.IContainer components;
        private MelveLor.Development.EditControl.EditControl txtStateItem;
        private MelveLor.Development.EditControl.EditControl txtDisableItem;
        private MelveLor.Development.EditControl.EditControl txtAcknowledgeItem;
        private MelveLor.Development.EditControl.EditControl txtPriortyItem;
        private System.Windows.Forms.Button btnPriortyItem;
        /// <summary>
        /// The three bit-number fields are numeric, limited to two characters and checked against a
        /// maximum of 31; the priority variable has no bit-number field.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl txtAcknowledgeItemBitNr;
        private MelveLor.Development.EditControl.EditControl txtStateItemBitNr;
        private MelveLor.Development.EditControl.EditControl txtDisableItemBitNr;
        private System.Windows.Forms.Label lblPriortyItem;
        private System.Windows.Forms.Label lblAcknowledgeItem;
        private System.Windows.Forms.Label lblStateItem;
        private System.Windows.Forms.Label lblDisableItem;
        private System.Windows.Forms.Button btnAcknowledgeItem;
        private System.Windows.Forms.Button btnStateItem;
        private System.Windows.Forms.Button btnDisableItem;
        private System.Windows.Forms.Label lblDisableItemBitNr;
        private System.Windows.Forms.Label lblStateItemBitNr;
        private System.Windows.Forms.Label lblAcknowledgeItemBitNr;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Extended));
            this.txtAcknowledgeItem = new MelveLor.Development.EditControl.EditControl();
            this.txtPriortyItem = new MelveLor.Development.EditControl.EditControl();
            this.txtStateItem = new MelveLor.Development.EditControl.EditControl();
            this.txtDisableItem = new MelveLor.Development.EditControl.EditControl();
            this.btnPriortyItem = new System.Windows.Forms.Button();
            this.txtAcknowledgeItemBitNr = new MelveLor.Development.EditControl.EditControl();
            this.txtStateItemBitNr = new MelveLor.Development.EditControl.EditControl();
            this.txtDisableItemBitNr = new MelveLor.Development.EditControl.EditControl();
            this.lblPriortyItem = new System.Windows.Forms.Label();
            this.lblAcknowledgeItem = new System.Windows.Forms.Label();
            this.lblStateItem = new System.Windows.Forms.Label();
            this.lblDisableItem = new System.Windows.Forms.Label();
            this.btnAcknowledgeItem = new System.Windows.Forms.Button();
            this.btnStateItem = new System.Windows.Forms.Button();
            this.btnDisableItem = new System.Windows.Forms.Button();
            this.lblDisableItemBitNr = new System.Windows.Forms.Label();
            this.lblStateItemBitNr = new System.Windows.Forms.Label();
            this.lblAcknowledgeItemBitNr = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPriortyItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStateItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisableItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItemBitNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStateItemBitNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisableItemBitNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // txtAcknowledgeItem
            // 
            this.txtAcknowledgeItem.LimitMax = 255D;
            this.txtAcknowledgeItem.Location = new System.Drawing.Point(140, 93);
            this.txtAcknowledgeItem.Name = "txtAcknowledgeItem";
            this.txtAcknowledgeItem.Size = new System.Drawing.Size(364, 20);
            this.txtAcknowledgeItem.TabIndex = 11;
            this.txtAcknowledgeItem.Text = "txtAcknowledgeItem";
            // 
            // txtPriortyItem
            // 
            this.txtPriortyItem.LimitMax = 255D;
            this.txtPriortyItem.Location = new System.Drawing.Point(140, 138);
            this.txtPriortyItem.Name = "txtPriortyItem";
            this.txtPriortyItem.Size = new System.Drawing.Size(364, 20);
            this.txtPriortyItem.TabIndex = 16;
            this.txtPriortyItem.Text = "txtPriortyItem";
            // 
            // txtStateItem
            // 
            this.txtStateItem.LimitMax = 255D;
            this.txtStateItem.Location = new System.Drawing.Point(140, 48);
            this.txtStateItem.Name = "txtStateItem";
            this.txtStateItem.Size = new System.Drawing.Size(364, 20);
            this.txtStateItem.TabIndex = 6;
            this.txtStateItem.Text = "txtStateItem";
            // 
            // txtDisableItem
            // 
            this.txtDisableItem.LimitMax = 255D;
            this.txtDisableItem.Location = new System.Drawing.Point(140, 0);
            this.txtDisableItem.Name = "txtDisableItem";
            this.txtDisableItem.Size = new System.Drawing.Size(364, 20);
            this.txtDisableItem.TabIndex = 1;
            this.txtDisableItem.Text = "txtDisableItem";
            // 
            // btnPriortyItem
            // 
            this.btnPriortyItem.Image = ((System.Drawing.Image)(resources.GetObject("btnPriortyItem.Image")));
            this.btnPriortyItem.Location = new System.Drawing.Point(507, 137);
            this.btnPriortyItem.Name = "btnPriortyItem";
            this.btnPriortyItem.Size = new System.Drawing.Size(22, 21);
            this.btnPriortyItem.TabIndex = 17;
            this.btnPriortyItem.Tag = "NO";
            // 
            // txtAcknowledgeItemBitNr
            // 
            this.txtAcknowledgeItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Number;
            this.txtAcknowledgeItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
            this.txtAcknowledgeItemBitNr.LimitMax = 31d;
            this.txtAcknowledgeItemBitNr.Location = new System.Drawing.Point(479, 113);
            this.txtAcknowledgeItemBitNr.MaxLength = 2;
            this.txtAcknowledgeItemBitNr.Name = "txtAcknowledgeItemBitNr";
            this.txtAcknowledgeItemBitNr.Size = new System.Drawing.Size(25, 20);
            this.txtAcknowledgeItemBitNr.TabIndex = 14;
            this.txtAcknowledgeItemBitNr.Text = "txtAcknowledgeItemBitNr";
            // 
            // txtStateItemBitNr
            // 
            this.txtStateItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Number;
            this.txtStateItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
            this.txtStateItemBitNr.LimitMax = 31d;
            this.txtStateItemBitNr.Location = new System.Drawing.Point(479, 68);
            this.txtStateItemBitNr.MaxLength = 2;
            this.txtStateItemBitNr.Name = "txtStateItemBitNr";
            this.txtStateItemBitNr.Size = new System.Drawing.Size(25, 20);
            this.txtStateItemBitNr.TabIndex = 9;
            this.txtStateItemBitNr.Text = "txtStateItemBitNr";
            // 
            // txtDisableItemBitNr
            // 
            this.txtDisableItemBitNr.DataType = MelveLor.Development.EditControl.DataTypes.Number;
            this.txtDisableItemBitNr.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Max;
            this.txtDisableItemBitNr.LimitMax = 31d;
            this.txtDisableItemBitNr.Location = new System.Drawing.Point(479, 20);
            this.txtDisableItemBitNr.MaxLength = 2;
            this.txtDisableItemBitNr.Name = "txtDisableItemBitNr";
            this.txtDisableItemBitNr.Size = new System.Drawing.Size(25, 20);
            this.txtDisableItemBitNr.TabIndex = 4;
            this.txtDisableItemBitNr.Text = "txtDisableItemBitNr";
            // 
            // lblPriortyItem
            // 
            this.lblPriortyItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPriortyItem.Location = new System.Drawing.Point(1, 138);
            this.lblPriortyItem.Name = "lblPriortyItem";
            this.lblPriortyItem.Size = new System.Drawing.Size(137, 16);
            this.lblPriortyItem.TabIndex = 15;
            this.lblPriortyItem.Text = "_Prioritätssvariable";
            this.lblPriortyItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAcknowledgeItem
            // 
            this.lblAcknowledgeItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAcknowledgeItem.Location = new System.Drawing.Point(1, 93);
            this.lblAcknowledgeItem.Name = "lblAcknowledgeItem";
            this.lblAcknowledgeItem.Size = new System.Drawing.Size(137, 16);
            this.lblAcknowledgeItem.TabIndex = 10;
            this.lblAcknowledgeItem.Text = "Acknowledgement variable";
            this.lblAcknowledgeItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStateItem
            // 
            this.lblStateItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStateItem.Location = new System.Drawing.Point(1, 49);
            this.lblStateItem.Name = "lblStateItem";
            this.lblStateItem.Size = new System.Drawing.Size(137, 16);
            this.lblStateItem.TabIndex = 5;
            this.lblStateItem.Text = "_Statusvariable";
            this.lblStateItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDisableItem
            // 
            this.lblDisableItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDisableItem.Location = new System.Drawing.Point(1, 0);
            this.lblDisableItem.Name = "lblDisableItem";
            this.lblDisableItem.Size = new System.Drawing.Size(137, 16);
            this.lblDisableItem.TabIndex = 0;
            this.lblDisableItem.Text = "_Deaktivierungsvariable";
            this.lblDisableItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAcknowledgeItem
            // 
            this.btnAcknowledgeItem.Image = ((System.Drawing.Image)(resources.GetObject("btnAcknowledgeItem.Image")));
            this.btnAcknowledgeItem.Location = new System.Drawing.Point(507, 92);
            this.btnAcknowledgeItem.Name = "btnAcknowledgeItem";
            this.btnAcknowledgeItem.Size = new System.Drawing.Size(22, 21);
            this.btnAcknowledgeItem.TabIndex = 12;
            this.btnAcknowledgeItem.Tag = "NO";
            // 
            // btnStateItem
            // 
            this.btnStateItem.Image = ((System.Drawing.Image)(resources.GetObject("btnStateItem.Image")));
            this.btnStateItem.Location = new System.Drawing.Point(507, 47);
            this.btnStateItem.Name = "btnStateItem";
            this.btnStateItem.Size = new System.Drawing.Size(22, 21);
            this.btnStateItem.TabIndex = 7;
            this.btnStateItem.Tag = "NO";
            // 
            // btnDisableItem
            // 
            this.btnDisableItem.Image = ((System.Drawing.Image)(resources.GetObject("btnDisableItem.Image")));
            this.btnDisableItem.Location = new System.Drawing.Point(507, 0);
            this.btnDisableItem.Name = "btnDisableItem";
            this.btnDisableItem.Size = new System.Drawing.Size(22, 21);
            this.btnDisableItem.TabIndex = 2;
            this.btnDisableItem.Tag = "NO";
            // 
            // lblDisableItemBitNr
            // 
            this.lblDisableItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDisableItemBitNr.Location = new System.Drawing.Point(397, 21);
            this.lblDisableItemBitNr.Name = "lblDisableItemBitNr";
            this.lblDisableItemBitNr.Size = new System.Drawing.Size(81, 15);
            this.lblDisableItemBitNr.TabIndex = 3;
            this.lblDisableItemBitNr.Text = "_Bitnummer";
            this.lblDisableItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStateItemBitNr
            // 
            this.lblStateItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStateItemBitNr.Location = new System.Drawing.Point(397, 69);
            this.lblStateItemBitNr.Name = "lblStateItemBitNr";
            this.lblStateItemBitNr.Size = new System.Drawing.Size(81, 15);
            this.lblStateItemBitNr.TabIndex = 8;
            this.lblStateItemBitNr.Text = "_Bitnummer";
            this.lblStateItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAcknowledgeItemBitNr
            // 
            this.lblAcknowledgeItemBitNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAcknowledgeItemBitNr.Location = new System.Drawing.Point(397, 114);
            this.lblAcknowledgeItemBitNr.Name = "lblAcknowledgeItemBitNr";
            this.lblAcknowledgeItemBitNr.Size = new System.Drawing.Size(81, 15);
            this.lblAcknowledgeItemBitNr.TabIndex = 13;
            this.lblAcknowledgeItemBitNr.Text = "_Bitnummer";
            this.lblAcknowledgeItemBitNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblAcknowledgeItemBitNr);
            this.Controls.Add(this.lblStateItemBitNr);
            this.Controls.Add(this.btnPriortyItem);
            this.Controls.Add(this.txtAcknowledgeItemBitNr);
            this.Controls.Add(this.txtStateItemBitNr);
            this.Controls.Add(this.txtDisableItemBitNr);
            this.Controls.Add(this.lblPriortyItem);
            this.Controls.Add(this.lblAcknowledgeItem);
            this.Controls.Add(this.lblStateItem);
            this.Controls.Add(this.lblDisableItem);
            this.Controls.Add(this.btnAcknowledgeItem);
            this.Controls.Add(this.txtAcknowledgeItem);
            this.Controls.Add(this.txtPriortyItem);
            this.Controls.Add(this.btnStateItem);
            this.Controls.Add(this.btnDisableItem);
            this.Controls.Add(this.lblDisableItemBitNr);
            this.Controls.Add(this.txtStateItem);
            this.Controls.Add(this.txtDisableItem);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(528, 160);
            ((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPriortyItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStateItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisableItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAcknowledgeItemBitNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStateItemBitNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisableItemBitNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
