/*
 * Edits one DataAccessItemRowObject through a fixed set of inputs: its name, item access,
 * localized text, comment, field size, enabled flag, access right, data type and two unit classes.
 * Assigning DataSource fills the combo boxes from the item's configuration, copies the item's
 * values into the controls, enables or disables some inputs by node type, and only then attaches
 * the change handlers. From then on each edit is validated and written straight into the item.
 * Leaving the control commits the item with ApplyChanges. KeyUp on the text box and three combo
 * boxes hands off to Global navigation helpers, and the find button opens a localized-text picker.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.EditControl;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
	public partial class Common : PropertyDialogBase, IPropertyDialog
	{
		#region "Class Members"

			/// <summary>
			/// Row being edited; null until DataSource receives a DataAccessItemRowObject. The
			/// change handlers use it without a null check, which holds because they are only
			/// attached while it is non-null.
			/// </summary>
			private DataAccessItemRowObject _item;

		#endregion

		#region "Constructor, Dispose, Destroy, Create Events, OnConnected etc ..."

		/// <summary>
		/// InitializeComponent must run first because InitTagProperties and CreateEvents touch
		/// btnText; the designer's Tag value on that button is replaced here.
		/// </summary>
		public Common()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			InitTagProperties();
			CreateEvents();
		}


		/// <summary>
		/// Only the find button is wired here, once for the control's lifetime; the edit handlers
		/// are attached per item by CreateGridRefreshEvents.
		/// </summary>
		private void CreateEvents()
		{
			btnText.Click += new EventHandler(SelectText);
		}


		/// <summary>
		/// Removes the button handler and every per-item handler, so no control writes into the
		/// item after disposal starts.
		/// </summary>
		private void DeleteEvents()
		{
			btnText.Click -= new EventHandler(SelectText);

			DeleteGridRefreshEvents();
		}


		/// <summary>
		/// Handlers are detached only on the managed (disposing) path.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		#endregion

		#region "Properties"

			public string Caption
			{
				get
				{
					return GetMyText("grpStandard");
				}
			}


			/// <summary>
			/// Handlers are removed before anything else, so loading a new item cannot write into
			/// it. Removal also keeps handlers from stacking when DataSource is set again. A value
			/// that is not a DataAccessItemRowObject leaves _item null, and the controls keep their
			/// old contents with no handlers attached. InitMe runs before the SelectedIndex
			/// assignments because a combo box needs its items before an index can be chosen.
			/// </summary>
			public object DataSource
			{
				set	
				{	
					_item = value as DataAccessItemRowObject;
					DeleteGridRefreshEvents();
					if (_item != null)
					{
						InitMe();

						// Name
						txtName.Value = CGlobal.GetStringValue(_item.Name);

						// ItemAccess
						txtItemAccess.Value = CGlobal.GetStringValue(_item.ItemAccess);

						// Text
						txtText.Value = CGlobal.GetStringValue(_item.LocalizedText);
						// Parameter names travel with the text, so SelectText and TxtText_KeyUp
						// see the pair for the current item.
						txtText.ParamNames = CGlobal.GetStringValue(_item.ParamNames);

						// Enabled
						chkEnabled.Checked = _item.Enabled;
							
						// Kommentar
						txtComment.Value = CGlobal.GetStringValue(_item.Comment);

						// FieldSize
						numFieldSize.Value = _item.FieldSize;

						// AccessRights
						cboAccessRights.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAccessRights, (int)_item.AccessRight);

						// Datatype
						cboDatatype.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboDatatype, _item.DataType);

						// UnitClassLanguage
						cboUnitClassLanguage.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboUnitClassLanguage, _item.UnitClassIDDisplayDependent);

						// UnitClassProzeß
						cboUnitClassProzeß.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboUnitClassProzeß, _item.UnitClassIDItemDependent);

						// Runs after the values are loaded, so node-type rules override the
						// enabled state left by the previous item.
						TryToSetAllowedControls();

						// Attached last, so the assignments above do not fire handlers that would
						// write the same values back.
						CreateGridRefreshEvents();
					}
				}
			}


		/// <summary>
		/// Commits the pending edits on the item; does nothing when no item is set.
		/// </summary>
		public void SaveData()
		{
			if (_item != null)
			{
				_item.ApplyChanges();
			}
		}


		/// <summary>
		/// Names are matched exactly and case-sensitively; unknown names are skipped, and there is
		/// no entry for the field size box. Because TryToSetAllowedControls re-enables ItemAccess,
		/// AccessRights and UnitClassProzeß for Structure, Standard and StandardExtension nodes,
		/// disabling those three can be undone by the next DataSource assignment.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "AccessRights":
						cboAccessRights.Enabled = false;
						break;
					case "Datatype":
						cboDatatype.Enabled = false;
						break;
					case "UnitClassLanguage":
						cboUnitClassLanguage.Enabled = false;
						break;
					case "UnitClassProzeß":
						cboUnitClassProzeß.Enabled = false;
						break;
					case "Enabled":
						chkEnabled.Enabled = false;
						break;
					case "Comment":
						txtComment.Enabled = false;
						break;
					case "ItemAccess":
						txtItemAccess.Enabled = false;
						break;
					case "Name":
						txtName.Enabled = false;
						break;
					case "Text":
						txtText.Enabled = false;
						break;
					default:
						continue;
				}
			}
		}


		/// <summary>
		/// Uses the same names as SetControlsDisabled but hides only the input control. Its label,
		/// and the find button next to the text box, stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "AccessRights":
						cboAccessRights.Visible = false;
						break;
					case "Datatype":
						cboDatatype.Visible = false;
						break;
					case "UnitClassLanguage":
						cboUnitClassLanguage.Visible = false;
						break;
					case "UnitClassProzeß":
						cboUnitClassProzeß.Visible = false;
						break;
					case "Enabled":
						chkEnabled.Visible = false;
						break;
					case "Comment":
						txtComment.Visible = false;
						break;
					case "ItemAccess":
						txtItemAccess.Visible = false;
						break;
					case "Name":
						txtName.Visible = false;
						break;
					case "Text":
						txtText.Visible = false;
						break;
					default:
						continue;
				}
			}
		}


		/// <summary>
		/// Structure, Standard and StandardExtension nodes get the item access, access rights and
		/// process unit class inputs enabled, and Namespace nodes get them disabled. Any other node
		/// type leaves their current state untouched.
		/// </summary>
		private void TryToSetAllowedControls()
		{
			if (_item != null)
			{
				switch (_item.NodeType)
				{
					case NodeTypes.Structure:
					case NodeTypes.Standard:
					case NodeTypes.StandardExtension:
						if (!txtItemAccess.Enabled)
						{
							txtItemAccess.Enabled = true;
						}
						if (!cboAccessRights.Enabled)
						{
							cboAccessRights.Enabled = true;
						}
						if (!cboUnitClassProzeß.Enabled)
						{
							cboUnitClassProzeß.Enabled = true;
						}
						break;
					case NodeTypes.Namespace:
						if (txtItemAccess.Enabled)
						{
							txtItemAccess.Enabled = false;
						}
						if (cboAccessRights.Enabled)
						{
							cboAccessRights.Enabled = false;
						}
						if (cboUnitClassProzeß.Enabled)
						{
							cboUnitClassProzeß.Enabled = false;
						}
						break;
				}
			}
		}


		/// <summary>
		/// Looks up a UI string by key via the base class.
		/// </summary>
		string GetMyText(string name)
		{
			return GetText(name);
		}

		#endregion


		#region "Init, Fill, TryToSet ..."

		/// <summary>
		/// SelectText finds its target through the clicked button's Tag, so this link is what makes
		/// the find button edit txtText.
		/// </summary>
		private void InitTagProperties()
		{
			btnText.Tag = txtText;
		}


		/// <summary>
		/// Runs on every DataSource assignment; the Fill methods below decide for themselves
		/// whether a list needs reloading.
		/// </summary>
		private void InitMe()
		{
			TryToSetMyTexts();
			FillDataTypes();
			FillAccessRights();
			FillUnitClassesProcess();
			FillUnitClassesDisplay();
		}


		/// <summary>
		/// The data type list is rebuilt whenever its count differs from the configuration's
		/// enumeration count. The other three lists are filled only while empty, so they keep the
		/// values loaded for the first item.
		/// </summary>
		private void FillDataTypes()
		{
			// Fill data types
			if (cboDatatype.Items.Count == 0 || cboDatatype.Items.Count != _item.Configuration["CalculatedDataType"].EnumerationValues.Count)
			{
				ComboBoxItemInt32.FillComboBoxEnums(cboDatatype, _item.Configuration["CalculatedDataType"].EnumerationValues.ToArray());
			}
		}


		private void FillAccessRights()
		{
			// Fill access rights
			if (cboAccessRights.Items.Count == 0)
			{
				ComboBoxItemInt32.FillComboBoxEnums(cboAccessRights, _item.Configuration["AccessRights"].EnumerationValues.ToArray());
			}

		}


		private void FillUnitClassesProcess()
		{
			// Fill Unit class on process side
			if (cboUnitClassProzeß.Items.Count == 0)
			{
				ComboBoxItemInt32.FillComboBoxEnums(cboUnitClassProzeß, _item.Configuration["UnitClassIDItemDependent"].EnumerationValues.ToArray());
			}

		}


		private void FillUnitClassesDisplay()
		{
			// Fill Unit class on display side
			if (cboUnitClassLanguage.Items.Count == 0)
			{
				ComboBoxItemInt32.FillComboBoxEnums(cboUnitClassLanguage, _item.Configuration["UnitClassIDDisplayDependent"].EnumerationValues.ToArray());
			}

		}


		private void TryToSetMyTexts()
		{
			if (_item != null)
			{
				if (_item.Configuration != null)
				{

				}
			}
		}


		/// <summary>
		/// Inserts "&amp;" before the first occurrence of the character, marking it as the
		/// mnemonic. For example, text "Name" with character "a" gives lIndex 1, lLeft "N" and
		/// lRight "ame", so the result is "N&amp;ame". Text that already contains "&amp;", an empty
		/// text, or a character argument that is not exactly one character long is returned
		/// unchanged.
		/// </summary>
		private string GetTextWithTabControlCharacter(string text, string character)
		{
			if (text != null && text.Length > 0 && character != null && character.Length == 1 && text.IndexOf("&") < 0)
			{
				int lIndex = text.IndexOf(character);
				if (lIndex > -1)
				{
					string lLeft = text.Substring(0, lIndex);
					string lRight = text.Substring(lIndex, text.Length - lIndex);
					text = lLeft + "&" + lRight;
				}
			}

			return text;
		}
		

		private void SetTabControlCharacter(string text, string character, int lposition)
		{
		}
		#endregion

		#region "Le Button - Events"

		/// <summary>
		/// The dialog starts from the current value, parameter names and font of the tagged edit
		/// control. A null result leaves everything unchanged. Otherwise the new value and
		/// parameter names are assigned, and if the edit handlers are attached they write both into
		/// the item.
		/// </summary>
		private void SelectText(object sender, EventArgs e)
		{
			Button lButton = sender as Button;
			if (lButton != null && lButton.Tag != null)
			{ 
				EditControl lEditControl = lButton.Tag as EditControl;
				CommonDialogs.LocalizedTextInfo lTextInfo = CommonDialogs.SelectLocalizedText(_item.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)lEditControl.Value, lEditControl.ParamNames), ((Control)lEditControl).Font);
				if (lTextInfo != null)
				{
					lEditControl.Value = lTextInfo.Text;
					lEditControl.ParamNames = lTextInfo.Paramnames;
				}
			}
		}
		#endregion

		#region "Check Value Events To Save Data"

		/// <summary>
		/// Commits the item before the base class raises Leave, so Leave subscribers see the
		/// applied state.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();

			base.OnLeave(e);
		}
		#endregion

		#region "Refresh Grid"

		/// <summary>
		/// Every subscription here must have a matching removal in DeleteGridRefreshEvents, or the
		/// handler would fire twice after the next DataSource assignment.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			// Name
			txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			// Text
			txtText.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtText.ParamNamesChanged += new EventHandler(ParamNamesChanged);
			
			// Comment
			txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

			// ItemAccess
			txtItemAccess.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

			// FieldSize
			numFieldSize.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

			// Enabled
			chkEnabled.CheckedChanged += new EventHandler(CheckBoxChanged);

			// AccessRights
			cboAccessRights.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			
			// Datatype
			cboDatatype.SelectedIndexChanged += new EventHandler(ComboBoxChanged);

			// UnitClassLanguage
			cboUnitClassLanguage.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			
			// UnitClassProzeß
			cboUnitClassProzeß.SelectedIndexChanged += new EventHandler(ComboBoxChanged);

			// Navigation
			txtText.KeyUp += new System.Windows.Forms.KeyEventHandler(TxtText_KeyUp);
			cboDatatype.KeyUp += new System.Windows.Forms.KeyEventHandler(CboDatatype_KeyUp);
			cboUnitClassLanguage.KeyUp += new System.Windows.Forms.KeyEventHandler(CboUnitClassLanguage_KeyUp);
			cboUnitClassProzeß.KeyUp += new System.Windows.Forms.KeyEventHandler(CboUnitClassProzeß_KeyUp);
		}

		/// <summary>
		/// Removing with a newly created delegate works because delegates compare equal when their
		/// target and method match; removing a handler that is not attached does nothing.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			// Name
			txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			// Text
			txtText.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			txtText.ParamNamesChanged -= new EventHandler(ParamNamesChanged);
			
			// Comment
			txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

			// ItemAccess
			txtItemAccess.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

			// FieldSize
			numFieldSize.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

			// Enabled
			chkEnabled.CheckedChanged -= new EventHandler(CheckBoxChanged);

			// AccessRights
			cboAccessRights.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			 
			// Datatype
			cboDatatype.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);

			// UnitClassLanguage
			cboUnitClassLanguage.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			
			// UnitClassProzeß
			cboUnitClassProzeß.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);

			// Navigation
			txtText.KeyUp -= new System.Windows.Forms.KeyEventHandler(TxtText_KeyUp);
			cboDatatype.KeyUp -= new System.Windows.Forms.KeyEventHandler(CboDatatype_KeyUp);
			cboUnitClassLanguage.KeyUp -= new System.Windows.Forms.KeyEventHandler(CboUnitClassLanguage_KeyUp);
			cboUnitClassProzeß.KeyUp -= new System.Windows.Forms.KeyEventHandler(CboUnitClassProzeß_KeyUp);
		}
        

		/// <summary>
		/// Dispatches on which control raised the event. Text inputs are checked with
		/// Global.IsInputAllowed against the item's table, and a rejected value is replaced with
		/// the previous one. That assignment raises ValueChanged again, and this time the previous
		/// value is the one checked.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			EditControl lEditControl = sender as EditControl;
			if (lEditControl != null)
			{

				// Name of Item 
				if (lEditControl == txtName)
				{
					try
					{
						if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.Alias.ClipboardName, 
							_item.Table, lEditControl.Value, true))
						{
							// A name without the separator gets the item's namespace prefixed. For
							// example, namespace "Plant", separator "." and input "Temp" give
							// "Plant.Temp". The separator is read from row 0 of the data page's
							// parameter table.
							if (_item.Namespace != null && _item.Namespace.Length > 0 && 
								_item.DataPage.Parameter != null)
							{
								string lHierarchBrowseSeparator = _item.DataPage.Parameter.Rows[0]["HierarchBrowseSeparator"].ToString();
								string lNamespace = _item.Namespace;
								if (lNamespace != null && lNamespace.Length > 0 && 
									lEditControl.Value.ToString().IndexOf(lHierarchBrowseSeparator) == -1)
								{
									// The handler is detached around the rewrite so that setting
									// the prefixed value does not run this validation again
									// recursively.
									txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
									lEditControl.Value = lNamespace + lHierarchBrowseSeparator + lEditControl.Value.ToString();
									txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
								}
							}
							_item.Name = (string)lEditControl.Value;
						}
						else
						{
							// For Name and ItemAccess, the value is reverted only if the previous
							// value also passes the check, here called with false instead of true.
							if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.Alias.ClipboardName, 
								_item.Table, e.PreviousValue, false))
							{
								lEditControl.Value = (string)e.PreviousValue;
							}
						}
					}
					catch (ConstraintException)
					{
						// System.Data raises ConstraintException when a row would break a table
						// constraint, such as a duplicate unique value. The user is told, and the
						// previous name is restored.
						MessageBox.Show(GTH.MessageDefinitionExists((string)lEditControl.Value), 
							GTH.MessageDefinitionExistsCaption);
						lEditControl.Value = (string)e.PreviousValue;
					}
				}

					// Item Access
				else if (lEditControl == txtItemAccess)
				{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.ItemAccess.ClipboardName, _item.Table, lEditControl.Value, true))
					{
						_item.ItemAccess = (string)lEditControl.Value;
					}
					else
					{
						if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.ItemAccess.ClipboardName, _item.Table, e.PreviousValue, false))
						{
							lEditControl.Value = (string)e.PreviousValue;
						}
					}
				}

					// Text
				else if (lEditControl == txtText)
				{
					// The clipboard name for text is taken from the project's communicator. Unlike
					// Name and ItemAccess, a rejected text is reverted without re-checking the
					// previous value.
					if (Global.IsInputAllowed(Global.GetTextClipBoardName(_item.Project.Communicator), _item.Table, lEditControl.Value, true))
					{
						_item.LocalizedText = (string)lEditControl.Value;
					}
					else
					{	
						lEditControl.Value = (string)e.PreviousValue; 
					}
				}
					// Comment
				else if (lEditControl == txtComment)
				{
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Variable.Comment.ClipboardName, _item.Table, lEditControl.Value, true))
					{
						_item.Comment = (string)lEditControl.Value;
					}
					else
					{
						lEditControl.Value = (string)e.PreviousValue; 
					}
				}
					// FieldSize
				else if (lEditControl == numFieldSize)
				{
					// Field size is converted with CGlobal.GetNumericValue and written without an
					// IsInputAllowed check or any revert.
					_item.FieldSize = CGlobal.GetNumericValue(lEditControl.Value, 0);
				}
			}
		}
		

		/// <summary>
		/// Keeps the item's parameter names in step with the text box, for example after SelectText
		/// replaces them.
		/// </summary>
		private void ParamNamesChanged(object sender, EventArgs e)
		{
			EditControl lEditControl = sender as EditControl;
			if (lEditControl != null)
			{
				// Text
				if (lEditControl == txtText)
				{
					_item.ParamNames = lEditControl.ParamNames;
				}
			}
		}


		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox lCheckBox = sender as CheckBox;
			if (lCheckBox != null)
			{
				// Enabled
				if (lCheckBox == chkEnabled)
				{
					_item.Enabled = lCheckBox.Checked;
				}
			}
		}
		
		
		/// <summary>
		/// Each combo box holds ComboBoxItemInt32 entries, and the selected entry's integer is
		/// written to the item; the access right is cast to the AccessRights enum.
		/// </summary>
		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox lComboBox = sender as ComboBox;
			if (lComboBox != null)
			{
				// AccessRights
				if (lComboBox == cboAccessRights)
				{
					_item.AccessRight = (AccessRights)ComboBoxItemInt32.GetComboBoxValue(lComboBox);
				}
				
					// Datatype
				else if (lComboBox == cboDatatype)
				{
					_item.DataType = ComboBoxItemInt32.GetComboBoxValue(lComboBox);
				}
					// UnitClassLanguage
				else if (lComboBox == cboUnitClassLanguage)
				{
					_item.UnitClassIDDisplayDependent = ComboBoxItemInt32.GetComboBoxValue(lComboBox);
				}
					// UnitClassProzeß
				else if (lComboBox == cboUnitClassProzeß)
				{
					_item.UnitClassIDItemDependent = ComboBoxItemInt32.GetComboBoxValue(lComboBox);
				}
			}
		}
		#endregion

		#region "Navigation"

		/// <summary>
		/// Each navigable combo box maps to the node type used to find the definition of its
		/// selected entry.
		/// </summary>
		private void CboUnitClassProzeß_KeyUp(object sender, KeyEventArgs e)
		{
			GoToDefinition(sender as ComboBox, e, NodeTypes.UnitClass);
		}
		
		private void CboUnitClassLanguage_KeyUp(object sender, KeyEventArgs e)
		{
			GoToDefinition(sender as ComboBox, e, NodeTypes.DisplayUnitClass);
		}


		private void CboDatatype_KeyUp(object sender, KeyEventArgs e)
		{
			GoToDefinition(sender as ComboBox, e, NodeTypes.CalculatedDataType);
		}


		/// <summary>
		/// The selected entry's display text is passed as the definition name, and
		/// Global.GoToDefinition receives the key event to act on. Nothing happens when no entry is
		/// selected.
		/// </summary>
		private void GoToDefinition(ComboBox comboBox, KeyEventArgs eventArgs, NodeTypes nodeType)
		{
			ComboBoxItemInt32 lItem = comboBox.SelectedItem as ComboBoxItemInt32;

			if (lItem != null)
			{
				Global.GoToDefinition(eventArgs, _item,  SystemTypes.Configuration, nodeType, lItem.DisplayText, string.Empty);
			}
		}


		/// <summary>
		/// Passes the item's name, localized text and parameter names, together with the key event,
		/// to Global.GoToText.
		/// </summary>
		private void TxtText_KeyUp(object sender, KeyEventArgs e)
		{
			Global.GoToText(e, _item,_item.Name, _item.LocalizedText, _item.ParamNames);
		}
		#endregion
	}
}
