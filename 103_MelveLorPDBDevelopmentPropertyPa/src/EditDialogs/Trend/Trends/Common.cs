/*
 * Hosts the general properties page of a trend edit dialog and binds its controls to a
 * TrendDataRowObject assigned through DataSource. Loading fills the controls while the write-back
 * handlers are unsubscribed, then subscribes them so that later edits are checked with
 * Global.IsInputAllowed and either stored in the row or reverted. The trend variable is one
 * string, either a local item name or the remote form "<computer>;project;archive;trend", which is
 * split into four fields on load and joined again on every edit. Leaving the page calls SaveData,
 * which applies the row's pending changes.
 */
namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Trends
{
	using System;
	using System.Windows.Forms;
	using MelveLor.Development;
	using MelveLor.Development.Selection.Dialogs;
	using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

	/// <summary>
	/// Zusammenfassung für Common.
	/// </summary>
	public partial class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// True only while DataSource fills the controls, so that cboTrendMode_SelectedIndexChanged
		/// ignores the mode change caused by loading.
		/// </summary>
		private bool m_bInitStarted;

		/// <summary> 
		/// Die Daten der Eigenschaftsseite.
		/// Diese Daten wurden vorher zugewiesen.
		/// </summary>
		private TrendDataRowObject _trend;

		/// <summary>
		/// The numeric values (Local 0, Remote 1) are the values stored in the cboTrendMode items
		/// and are cast back from ComboBoxItemInt32.GetComboBoxValue.
		/// </summary>
		private enum TrendMode
		{
			Local,
			Remote
		}

		/// <summary>
		/// InitializeComponent must run first because InitTagProperties and CreateEvents touch the
		/// controls it creates.
		/// </summary>
		public Common()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			InitTagProperties();

			CreateEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				// Removes the handlers from both CreateEvents and CreateGridRefreshEvents.
				DeleteEvents();
			}
		}

		private void CreateEvents()
		{
			this.btnText.Click +=new EventHandler(SelectText);
			this.btnTrendItem.Click +=new EventHandler(SelectNumericItem);
			// cboTrendMode gets a second SelectedIndexChanged handler, ComboBoxChanged, from
			// CreateGridRefreshEvents; this one only switches which controls are enabled.
			this.cboTrendMode.SelectedIndexChanged +=new EventHandler(cboTrendMode_SelectedIndexChanged);
		}

		private void DeleteEvents()
		{
			this.btnText.Click -=new EventHandler(SelectText);
			this.btnTrendItem.Click -=new EventHandler(SelectNumericItem);
			this.cboTrendMode.SelectedIndexChanged -=new EventHandler(cboTrendMode_SelectedIndexChanged);
			this.DeleteGridRefreshEvents();
		}

		#region Implementation of IPropertyDialog
		/// <summary>
		/// Gets the Caption of the PropertySheet
		/// </summary>
		public string Caption
		{
			get
			{
				// The page caption is the localized text stored under the key "grpStandard".
				return GetMyText("grpStandard");
			}
		}

		/// <summary>
		/// Sets the tag Object
		/// </summary>
		public object DataSource
		{	set
			{
				// Any value that is not a TrendDataRowObject leaves _trend null, and the controls
				// keep their previous contents.
				_trend = value as TrendDataRowObject;
				// Unsubscribing before the controls are filled keeps the loaded values from being
				// written back to the row; removing first also prevents double subscription when
				// DataSource is set again.
				DeleteGridRefreshEvents();
				if (_trend != null)
				{	m_bInitStarted = true;

					// Fills the mode combo box, which TryToSetTrendItem needs before it selects a
					// mode.
					InitMe();

					this.txtName.Value = MelveLor.Development.CGlobal.GetStringValue(_trend.Name);
					this.txtText.Value = MelveLor.Development.CGlobal.GetStringValue(_trend.LocalizedText);
					this.txtText.ParamNames = _trend.ParamNames;
					this.txtComment.Value = MelveLor.Development.CGlobal.GetStringValue(_trend.Comment);

					// Selects the mode and fills the item fields from the stored trend variable;
					// this also sets the enabled state, because the mode handler is suppressed at
					// this point.
					this.TryToSetTrendItem(_trend.TrendVar);

					// From here on, every edit is validated and written to _trend.
					this.CreateGridRefreshEvents();
					m_bInitStarted = false;
				}
			}
		}

		/// <summary>
		/// All Call all fuctions to set the dirty data
		/// </summary>
		public void SaveData()
		{
			if (_trend != null)
			{	_trend.ApplyChanges();
			}
		}

		/// <summary>
		/// Clears all five item fields first, so that fields belonging to the other mode are empty.
		/// The remote form is taken only when the string starts with "&lt;" and splits into exactly
		/// four parts on ";": "&lt;PC1&gt;;Proj;Arch;T1" gives computer "PC1", project "Proj",
		/// archive "Arch" and trend "T1". Any other string, including "&lt;a;b", is shown unchanged
		/// as a local item.
		/// </summary>
		private void TryToSetTrendItem(string sitem)
		{
			txtTrendItem.Value = "";
			txtComputerName.Value = "";
			txtProjectName.Value = "";
			txtArchiveName.Value = "";
			txtTrendName.Value = "";

			if (sitem.StartsWith("<"))
			{
				string[] sitems = sitem.Split(";".ToCharArray());
				if (sitems.Length == 4)
				{
					cboTrendMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboTrendMode,(int)Common.TrendMode.Remote);

					TryToEnableTrendItemControls(TrendMode.Remote);

					this.txtTrendItem.Value = "";
					// Drops the first and last characters of the first part, which are the angle
					// brackets.
					this.txtComputerName.Value = sitems[0].Substring(1, sitems[0].Length-2);
					this.txtProjectName.Value = sitems[1];
					this.txtArchiveName.Value = sitems[2];
					this.txtTrendName.Value = sitems[3];
				}
				else
				{
					cboTrendMode.SelectedIndex = 
						ComboBoxItemInt32.GetComboBoxValue(cboTrendMode,(int)Common.TrendMode.Local);

					TryToEnableTrendItemControls(TrendMode.Local);

					this.txtTrendItem.Value = sitem;
				}
			}
			else
			{
				cboTrendMode.SelectedIndex = 
					ComboBoxItemInt32.GetComboBoxValue(cboTrendMode,(int)Common.TrendMode.Local);

				TryToEnableTrendItemControls(TrendMode.Local);

				txtTrendItem.Value = sitem;
			}

		}

		/// <summary>
		/// Builds the string that TryToSetTrendItem parses. The remote form is produced only in
		/// Remote mode with all four fields non-empty; otherwise the local item text is returned,
		/// which is empty after loading a remote value.
		/// </summary>
		private string TryToGetTrendItem()
		{
			string value = "";
			if ((ComboBoxItemInt32.GetComboBoxValue(cboTrendMode) == (int)Common.TrendMode.Remote) &&
				((string)txtComputerName.Value).Length > 0 && 
				((string)txtProjectName.Value).Length > 0 &&
				((string)txtArchiveName.Value).Length > 0 &&
				((string)txtTrendName.Value).Length > 0)
			{
				value = "<" +(string)this.txtComputerName.Value + ">;" + (string)this.txtProjectName.Value + ";" + 
						(string)this.txtArchiveName.Value + ";" + (string)this.txtTrendName.Value;
			}
			else
			{	value = (string)this.txtTrendItem.Value;
			}
			return value;
		}

		/// <summary>
		/// Local mode enables the item text box and its selection button and disables the four
		/// remote fields; Remote mode does the reverse.
		/// </summary>
		private void TryToEnableTrendItemControls(Common.TrendMode trendmode)
		{
			if (trendmode == Common.TrendMode.Local)
			{
				this.txtTrendItem.Enabled = true;
				this.btnTrendItem.Enabled = true;
				this.txtComputerName.Enabled = false;
				this.txtProjectName.Enabled = false;
				this.txtArchiveName.Enabled = false;
				this.txtTrendName.Enabled = false;
			}
			else
			{
				this.txtTrendItem.Enabled = false;
				this.btnTrendItem.Enabled = false;
				this.txtComputerName.Enabled = true;
				this.txtProjectName.Enabled = true;
				this.txtArchiveName.Enabled = true;
				this.txtTrendName.Enabled = true;
			}
		}

		private void cboTrendMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// During loading, TryToSetTrendItem sets the enabled state itself.
			if (m_bInitStarted)
			{	return;
			}

			TrendMode trendmode = (Common.TrendMode)ComboBoxItemInt32.GetComboBoxValue(cboTrendMode);

			TryToEnableTrendItemControls(trendmode);
		}
		#endregion

		#region SetVisibilitySettings

		/// <summary>
		/// Call to disable some controls, 'gray' them
		/// </summary>
		/// <param name="disableControls"></param>
		internal void SetControlsDisabled(string[] disableControls)
		{
			// Names that match no case are ignored. A later mode change or DataSource assignment
			// runs TryToEnableTrendItemControls, which enables the item and remote fields again,
			// so calls affecting "TrendItem" or "LocalTrend" only last until then.
			foreach(string controlName in disableControls)
			{	switch(controlName)
				{
					case "Name":
						txtName.Enabled = false;
						break;

					case "Text":
						txtText.Enabled = false;
						this.btnText.Enabled = false;
						break;

					case "TrendItem":
						this.btnTrendItem.Enabled = false;
						this.txtTrendItem.Enabled = false;
						break;

					case "Comment":
						this.txtComment.Enabled = false;
						break;

					// The key "LocalTrend" disables the four remote fields.
					case "LocalTrend":
						this.txtArchiveName.Enabled = false;
						this.txtComputerName.Enabled = false;
						this.txtProjectName.Enabled = false;
						this.txtTrendName.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Call to make some controls invisible
		/// </summary>
		/// <param name="InvisibleControls"></param>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			// Unknown names are ignored; for "TrendItem" only the text box is hidden, and its
			// selection button stays visible.
			foreach(string controlName in InvisibleControls)
			{	switch(controlName)
			  {
				  case "Name":
					  this.txtName.Visible = false;
					  break;

				  case "Text":
					  this.txtText.Visible = false;
					  this.btnText.Visible = false;
					  break;

				  case "TrendItem":
					  this.txtTrendItem.Visible = false;
					  break;

				  case "Comment":
					  this.txtComment.Visible = false;
					  break;

				  case "LocalTrend":
					  this.txtArchiveName.Visible = false;
					  this.txtComputerName.Visible = false;
					  this.txtProjectName.Visible = false;
					  this.txtTrendName.Visible = false;
					  break;
			  }
			}
		}

		#endregion

		/// <summary>
		/// Shows all controls for the PropertyPage
		/// </summary>
		private void InitMe()
		{
			this.FillTrendModes();
		}

		/// <summary>
		/// Each selection button carries the edit control it fills, and SelectText and
		/// SelectNumericItem read it back from Tag.
		/// </summary>
		private void InitTagProperties()
		{	this.btnText.Tag = this.txtText;
			this.btnTrendItem.Tag = this.txtTrendItem;
		}

		#region GetText
		private string GetMyText(string name)
		{	return base.GetText(name);
		}
		#endregion

		#region FillThreads
		/// <summary>
		/// Fills all ComboBoxes with values
		/// </summary>
		private void FillTrendModes()
		{
			// Filled only once, so repeated DataSource assignments do not add the modes again.
			if (this.cboTrendMode.Items.Count == 0)
			{
				PDB.Collections.EnumerationValueCollection enumValues = new PDB.Collections.EnumerationValueCollection();
				// The display text is read from resource keys built from the enum name, for
				// example "enumTrendModesLocal".
				enumValues.Add(new PDB.Collections.EnumerationValue(Common.TrendMode.Local,
					GetMyText("enumTrendModes" + Common.TrendMode.Local)));
				enumValues.Add(new PDB.Collections.EnumerationValue(Common.TrendMode.Remote,
					GetMyText("enumTrendModes" + Common.TrendMode.Remote)));

				MelveLor.Development.ComboBoxItemInt32.FillComboBoxEnums(this.cboTrendMode, enumValues.ToArray());
			}
		}
		#endregion

		#region Numeric Item Tags

		private void SelectNumericItem(object sender, EventArgs e)
		{
			Button btn  = (Button)sender;
			if (btn != null && btn.Tag != null)
			{
				MelveLor.Development.EditControl.EditControl txtCtrl  = (MelveLor.Development.EditControl.EditControl)btn.Tag;

				// Filters the item selection dialog by the project type, the trend's system and
				// node type and the clipboard name of the pressed button.
				ItemSelectionDialogSettings settings = 
					ItemSelectionDialogFilter.GetFilter(_trend.Project.ProjectInfo.ProjectType,
					ItemSelectionDialogFilter.ProviderType.Local, _trend.SystemType, _trend.NodeType, true,
					GetClipboardName(btn));

				// The current text is passed as the preselected item.
				settings.Item = (string)txtCtrl.Value;

				ItemSelectionDialogSettings settingsOut =
					CommonDialogs.SelectItem(_trend.Project.Communicator, settings);

				// A null result means nothing was selected, and the field is left as it is. A new
				// value raises ValueChanged, which validates it and stores it through
				// TextBoxChanged.
				if (settingsOut != null)
				{
					txtCtrl.Value =	settingsOut.Item;
				}
			}
			return;
		}

		/// <summary>
		/// Returns "ItemTrend" for the trend item button and an empty string for any other button.
		/// </summary>
		private string GetClipboardName(Button btn)
		{
			string ClipboardName = "";
			if (btn == this.btnTrendItem)
			{
				ClipboardName = "ItemTrend";
			}
			return ClipboardName;
		}

		#endregion

		#region TextTags

		private void SelectText(object sender, EventArgs e)
		{
			Button btn  = (Button)sender;
			if (btn != null && btn.Tag != null)
			{
				MelveLor.Development.EditControl.EditControl txtCtrl = (MelveLor.Development.EditControl.EditControl)btn.Tag;
                // Opens the localized text selection with the current text and parameter names and
                // the control's font.
                CommonDialogs.LocalizedTextInfo newText = CommonDialogs.SelectLocalizedText(_trend.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)txtCtrl.Value, txtCtrl.ParamNames), txtCtrl.Font);
                // Text and parameter names are written separately, so both TextBoxChanged and
                // ParamNamesChanged update the row.
                if (newText != null)
				{	txtCtrl.Value = newText.Text;
					txtCtrl.ParamNames = newText.Paramnames;
				}
			}

			return;
		}

		#endregion

		#region Events
		/// <summary>
		/// Called, when user leaves the Property-Page
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave(EventArgs e)
		{
			// Leaving the page applies the pending changes before the base class handles the
			// event.
			this.SaveData();
			base.OnLeave (e);
		}
		#endregion

		#region Save Events
		/// <summary>
		/// Routes edits to the row. It must only be subscribed while _trend is set, because the
		/// handlers dereference it.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged +=new EventHandler(CheckBoxChanged);
			this.cboTrendMode.SelectedIndexChanged +=new EventHandler(ComboBoxChanged);
			this.txtName.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtText.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtText.ParamNamesChanged +=new EventHandler(this.ParamNamesChanged);
			this.txtComment.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			this.txtTrendItem.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtComputerName.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtProjectName.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtArchiveName.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtTrendName.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			this.txtText.KeyUp +=new KeyEventHandler(TxtText_KeyUp);
			this.txtTrendItem.KeyUp +=new KeyEventHandler(TxtTrendItem_KeyUp);
		}

		private void DeleteGridRefreshEvents()
		{
			this.chkEnabled.CheckedChanged -=new EventHandler(CheckBoxChanged);
			this.cboTrendMode.SelectedIndexChanged -=new EventHandler(ComboBoxChanged);
			this.txtName.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtText.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtText.ParamNamesChanged -=new EventHandler(this.ParamNamesChanged);
			this.txtComment.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

			this.txtTrendItem.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtComputerName.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtProjectName.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtArchiveName.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
			this.txtTrendName.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);


			this.txtText.KeyUp -=new KeyEventHandler(TxtText_KeyUp);
			this.txtTrendItem.KeyUp -=new KeyEventHandler(TxtTrendItem_KeyUp);
		}

		/// <summary>
		/// Each edit control is checked against its own clipboard name with Global.IsInputAllowed.
		/// An accepted value is stored in the matching row property, and a rejected one puts
		/// e.PreviousValue back into the control.
		/// </summary>
		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl txt = sender as MelveLor.Development.EditControl.EditControl;
			if (txt != null)
			{
				if (txt == this.txtName)
				{
					try
					{		
						if (Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.Name.ClipboardName, 
							_trend.Table, txt.Value, true))
						{
							_trend.Name = (string) txt.Value;
						}
						else
						{	
							txt.Value = (string)e.PreviousValue;
						}
					}
					catch(System.Data.ConstraintException)
					{
						MessageBox.Show(GTH.MessageDefinitionExists((string)txt.Value),
							GTH.MessageDefinitionExistsCaption);
						txt.Value = (string)e.PreviousValue;
					}
				}
				else if (txt == this.txtComment)
				{	
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.Comment.ClipboardName, 
						_trend.Table, txt.Value, true))
					{
						_trend.Comment = (string) txt.Value;
					}
					else 
					{	txt.Value = (string)e.PreviousValue;
					}
				}
				else if (txt == this.txtText)
				{	
					if (Global.IsInputAllowed(Global.GetTextClipBoardName(_trend.Project.Communicator), 
						_trend.Table, txt.Value, true))
					{
						_trend.LocalizedText = (string) txt.Value;
					}
					else 
					{	txt.Value = (string)e.PreviousValue;
					}
				}
				else if (txt == this.txtTrendItem || txt == this.txtComputerName || txt == this.txtProjectName ||
					     txt == this.txtArchiveName || txt == this.txtTrendName)
				{	
					// Any of the five item fields recomposes the whole trend variable, so the
					// check covers the combined string and not just the edited field.
					string value =  TryToGetTrendItem();
					if (Global.IsInputAllowed(PDBNamesHelper.Instance.TrendSystem.Trend.TrendVar.ClipboardName, 
						_trend.Table, value, true))
					{
						_trend.TrendVar = value;
					}
					else
					{	txt.Value = (string) e.PreviousValue;
					}
				}
			}
		}

		private void ParamNamesChanged(object sender, EventArgs e)
		{	MelveLor.Development.EditControl.EditControl txt = sender as MelveLor.Development.EditControl.EditControl;
			// Only the text control carries parameter names that belong to the row.
			if (txt != null && txt == this.txtText)
			{	_trend.ParamNames = txt.ParamNames;
			}
		}

		private void CheckBoxChanged(object sender, EventArgs e)
		{
		}

		private	void ComboBoxChanged(object sender, EventArgs e)
		{	ComboBox cbo = sender as ComboBox;
			// A mode switch stores the item recomposed for the new mode, for example the local
			// item text after switching to Local. This path does not run the IsInputAllowed check.
			if (cbo != null && cbo == this.cboTrendMode)
			{
				_trend.TrendVar = TryToGetTrendItem();
			}
		}


        
		#endregion Save Events


		/// <summary>
		/// Hands the key event and the row to Global.GoToVariable, which looks up the typed
		/// variable in the variable tree.
		/// </summary>
		private void TxtTrendItem_KeyUp(object sender, KeyEventArgs e)
		{
            //show found var in variable tree
            Global.GoToVariable(sender, e, _trend);
		}

		/// <summary>
		/// Hands the row's name, localized text and parameter names to Global.GoToText, which looks
		/// up the text in the text list.
		/// </summary>
		private void TxtText_KeyUp(object sender, KeyEventArgs e)
		{
            //show found text in text list
            Global.GoToText(e, _trend, this._trend.Name, this._trend.LocalizedText, this._trend.ParamNames);
		}
	}
}
