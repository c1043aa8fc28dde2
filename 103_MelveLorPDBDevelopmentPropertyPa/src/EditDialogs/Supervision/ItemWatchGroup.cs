/*
 * Edits one supervision group node. Setting DataSource binds the node, fills the type list once
 * and copies the node's values into the controls, then attaches change handlers. From then on,
 * each edit is written straight back to the node. SaveData, which also runs when focus leaves the
 * control, calls the node's ApplyChanges. The find button opens an item selection dialog and puts
 * the chosen item into the deactivation-item field, which it reaches through the button's Tag.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Supervision
{
	[ComVisible(false)]
	public partial class ItemWatchGroup : PropertyDialogBase, IPropertyDialog
	{
		#region Declarations

		/// <summary>
		/// The node being edited, set by DataSource. It is null when the assigned value is not a
		/// SupervisionGroupNode, and in that case the change handlers stay detached.
		/// </summary>
		private SupervisionGroupNode _groupNode;

		#endregion

		#region Init, Dispatch and Create

		public ItemWatchGroup() : base()
		{			
			InitializeComponent();
			CreateEvents();
			// Must run after InitializeComponent, because it replaces the designer's "NO" Tag on
			// the find button with the target EditControl that SelectIntegerItem casts it to.
			InitTagProperties();			
		}

		private void DisposeObjects(bool disposing)
		{
			if(disposing)
			{		
				// Also removes the change handlers. Removing a handler that was never attached has
				// no effect, so this is fine even if DataSource was never set.
				DeleteEvents();
			}
		}

		private void CreateEvents()
		{
			btnDeactivationItem.Click += new EventHandler(SelectIntegerItem);
		}

		private void DeleteEvents()
		{
			btnDeactivationItem.Click -= new EventHandler(SelectIntegerItem);
			DeleteGridRefreshEvents();
		}

		#endregion

		#region IPropertyDialog Members

		public string Caption
		{
			get
			{
				// Reads the caption from the base class's text resources under the key
				// "grpStandard".
				return GetMyText("grpStandard");
			}
		}


		public object DataSource
		{
			set 
			{
				_groupNode = value as SupervisionGroupNode;
				// Handlers are detached before the controls are filled, so the assignments below
				// don't raise change events that would write the same values back into the node
				// and run the name check.
				DeleteGridRefreshEvents();
				if (_groupNode != null)
				{
                    // Fills cboType before its SelectedIndex is set below, since an empty list has
                    // no index to select.
                    InitMe();

					//Name
					txtName.Value = _groupNode.Name.GetStringValue();

                    // Maps the node's Type, as an int, to the matching item's position in the
                    // combo box.
                    cboType.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboType, (int)_groupNode.Type);

					//variable
                    txtDeactivationItem.Value = _groupNode.VarDisabled.GetStringValue();
                    // The designer caps this field at LimitMax 31, so valid bit numbers are 31 or
                    // below.
                    numDeactivationItemBitNr.Value = _groupNode.VarDisabledBitNo;
					//Kommentar
					txtComment.Value = _groupNode.Comment.GetStringValue();
					chkEnabled.Checked = _groupNode.Enabled;

					// Reattached only after every control holds the node's values.
					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if(_groupNode != null )
			{
				// Nothing is saved when no node is bound.
				_groupNode.ApplyChanges();
			}			
		}

        /// <summary>
        /// Names without a matching case are ignored, and controls are only disabled, never
        /// re-enabled. For example, {"Name","Type"} disables txtName and cboType, and their labels
        /// stay unchanged.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string ctrlName in disableControls)
            {
                switch (ctrlName)
                {
                    case "Comment":
                        txtComment.Enabled = false;
                        break;
                    case "DeactivationItem":
                        txtDeactivationItem.Enabled = false;
                        break;
                    case "DeactivationItemBitNr":
                        numDeactivationItemBitNr.Enabled = false;
                        break;
                    case "Name":
                        txtName.Enabled = false;
                        break;
                    case "Type":
                        cboType.Enabled = false;
                        break;
                    case "Enabled":
                        chkEnabled.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Works like SetControlsDisabled, but hides the controls. Only the input controls are
        /// hidden; their labels stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string ctrlName in InvisibleControls)
            {
                switch (ctrlName)
                {
                    case "Comment":
                        txtComment.Visible = false;
                        break;
                    case "DeactivationItem":
                        txtDeactivationItem.Visible = false;
                        break;
                    case "DeactivationItemBitNr":
                        numDeactivationItemBitNr.Visible = false;
                        break;
                    case "Name":
                        txtName.Visible = false;
                        break;
                    case "Type":
                        cboType.Visible = false;
                        break;
                    case "Enabled":
                        chkEnabled.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region EventHandling

        protected override void OnLeave(EventArgs e)
		{
            // Leaving the control commits the edits already written to the node.
            SaveData();
            base.OnLeave(e);
        }

		private void SelectIntegerItem(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			// Tag holds txtDeactivationItem, set by InitTagProperties, so the cast below expects
			// an EditControl.
			if (button != null && button.Tag != null)
			{
				EditControl txtDest = (EditControl)button.Tag;
				// Builds the dialog filter from the project type, the database provider and the
				// node's system and node types. The last argument is "ItemDeactivation", from
				// GetClipboardName.
				ItemSelectionDialogSettings settins = ItemSelectionDialogFilter.GetFilter(_groupNode.Project.ProjectInfo.ProjectType
														, ItemSelectionDialogFilter.ProviderType.Database
                                                        , _groupNode.SystemType
														, _groupNode.NodeType
														, false
														, GetClipboardName(button));

                // The dialog starts from the item that is already entered.
                settins.Item = (string)txtDest.Value;                
                                                        
				ItemSelectionDialogSettings ds = CommonDialogs.SelectItem(_groupNode.Project.Communicator, settins);
				// If the dialog returns null, the field keeps its value. Otherwise the new value
				// raises ValueChanged, which writes it to the node.
				if(ds != null)
				{
					txtDest.Value = ds.Item;
				}
			}
		}

		

		private string GetClipboardName(Button btn)
		{
			// Any button other than btnDeactivationItem gets an empty name.
			string result = "";
			if (btn == btnDeactivationItem)
			{
                result = "ItemDeactivation";
			}
			return result;
		}

		#endregion

		#region Misc Procedures

		private void InitTagProperties()
		{
			btnDeactivationItem.Tag = txtDeactivationItem;			
		}

		private void InitMe()
		{
			FillTypes();
		}

		private string GetMyText(string name)
		{
			return base.GetText(name);
		}

		private void FillTypes()
		{
			// DataSource can be set more than once, so the list is filled only while it is empty.
			// Otherwise the enumeration items would be added twice.
			if (cboType.Items.Count == 0)
			{                                
				ComboBoxItemInt32.FillComboBoxEnums(cboType, _groupNode.Configuration["Type"].EnumerationValues.ToArray());
			}
		}



        #endregion

        #region GridRefresh

        private void CreateGridRefreshEvents()
		{
			chkEnabled.CheckedChanged += new EventHandler(CheckBoxChanged);
			cboType.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtDeactivationItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			numDeactivationItemBitNr.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			// Zugriffspfad
			txtDeactivationItem.KeyUp += new KeyEventHandler(TxtDeactivationItem_KeyUp);
		}

		private void DeleteGridRefreshEvents()
		{
			chkEnabled.CheckedChanged -= new EventHandler(CheckBoxChanged);
			cboType.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtDeactivationItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			numDeactivationItemBitNr.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtDeactivationItem.KeyUp -= new KeyEventHandler(TxtDeactivationItem_KeyUp);
		}

		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl txt = sender as EditControl;
			if (txt != null)
			{
				if (txt == txtName) 
				{			
					try
					{
						// A name that Global.IsInputAllowed rejects is replaced by the field's
						// previous value, so the node keeps its old name.
						if (Global.IsInputAllowed("Name", _groupNode.Table, txtName.Value, true))
						{
							_groupNode.Name = (string)txt.Value;
						}
						else
						{
							txtName.Value = (string)e.PreviousValue;
						}		
					}
					catch(ConstraintException)
					{
						// The node throws ConstraintException when the name conflicts. The user
						// sees the "definition exists" message, and the field reverts to its
						// previous value.
						MessageBox.Show(GTH.MessageDefinitionExists((string)txt.Value), GTH.MessageDefinitionExistsCaption);
						txtName.Value = (string)e.PreviousValue;
					}
				} 
				else if (txt == txtDeactivationItem)
				{
						_groupNode.VarDisabled = (string)txt.Value;
				}
				else if (txt == numDeactivationItemBitNr)
				{
						// A value that GetNumericValue cannot read as a number is stored as 0.
						_groupNode.VarDisabledBitNo = CGlobal.GetNumericValue(txt.Value, 0);
				}				
				else if (txt == txtComment)
				{
						_groupNode.Comment = (string)txt.Value;
				}
			}
		}

		private void CheckBoxChanged(object sender, EventArgs e) 
		{
			CheckBox chk = sender as CheckBox;
			if (chk != null)
			{
				if (chk == chkEnabled)
				{
					_groupNode.Enabled = chk.Checked;
				}
			}
		}
		
		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox cbo = sender as ComboBox;
			if (cbo != null)
			{
				if (cbo == cboType)
				{
					// The selected item's integer value is cast back to SupervisionGroupTypes, the
					// reverse of the mapping in DataSource.
					_groupNode.Type = (SupervisionGroupTypes)ComboBoxItemInt32.GetComboBoxValue(cbo);
				}
			}
		} 

		#endregion

		#region Key events

		private void TxtDeactivationItem_KeyUp(object sender, KeyEventArgs e)
		{
			// Key handling for the deactivation-item field is passed to Global.GoToVariable
			// together with the bound node.
			Global.GoToVariable(sender, e, _groupNode);
		}



		#endregion
	}

}
