/*
 * A page that edits one alarm group node's name, localized text with its parameter names, comment
 * and enabled flag. Assigning DataSource detaches the change handlers, copies the node's values
 * into the controls, then reattaches them. After that, every edit is written straight into the
 * node. SaveData, which also runs when focus leaves the page, then calls ApplyChanges on the node.
 * The text button's Tag points at the text control, so the selection dialog knows which control to
 * fill.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Groups;

public class Common : PropertyDialogBase, IPropertyDialog
{
	#region member variables

	/// <summary>
	/// Null until DataSource receives an AlarmGroupNode. The change handlers use it without a null
	/// check, which is why they are only attached once it is non-null.
	/// </summary>
	AlarmGroupNode _alarmGroupNode;

	private IContainer components;
	private EditControl txtName;
	private EditControl txtText;
	private EditControl txtComment;
	private CheckBox chkEnabled;
	private Button btnText;
	private Label lblText;
	private Label lblComment;
	private Label lblName;

	#endregion

	#region contructor / destuctor

	public Common()
	{
		InitializeComponent();
		CreateEvents();
		// Must follow InitializeComponent, because the designer code sets btnText.Tag to a string
		// that SelectText could not cast to EditControl.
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
		btnText.Click += SelectText;
	}

	private void DeleteEvents()
	{
		btnText.Click -= SelectText;

		DeleteGridRefreshEvents();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#endregion

	#region Layout - Manupulation

	/// <summary>
	/// Matches the exact keys "Name", "Text", "Comment" and "Enabled" and ignores any other key. It
	/// only disables and never re-enables; the text button and the labels are left untouched.
	/// </summary>
	internal void SetControlsDisabled(string[] disableControls)
	{
		foreach (string ctrlName in disableControls)
		{
			switch (ctrlName)
			{
				case "Name":
					txtName.Enabled = false;
					break;
				case "Text":
					txtText.Enabled = false;
					break;
				case "Comment":
					txtComment.Enabled = false;
					break;
				case "Enabled":
					chkEnabled.Enabled = false;
					break;
			}
		} // foreach (string ctrlName in disableControls)

	} // private void SetControlsDisabled(string[] disableControls)


	/// <summary>
	/// Uses the same keys as SetControlsDisabled. Only the input controls are hidden, so their
	/// labels and the text button stay visible.
	/// </summary>
	internal void SetControlsInvisible(string[] InvisibleControls)
	{
		foreach (string ctrlName in InvisibleControls)
		{
			switch (ctrlName)
			{
				case "Name":
					txtName.Visible = false;
					break;
				case "Text":
					txtText.Visible = false;
					break;
				case "Comment":
					txtComment.Visible = false;
					break;
				case "Enabled":
					chkEnabled.Visible = false;
					break;
			}
		} // foreach (string ctrlName in InvisibleControls)

	} // public void SetControlsInvisible(string[] InvisibleControls)


	public string Caption => GetMyText("grpStandard");

	public object DataSource
	{
		set
		{
			// Any object that is not an AlarmGroupNode yields null. The controls then keep their
			// previous values and the handlers stay detached.
			_alarmGroupNode = value as AlarmGroupNode;
			// Detaching first keeps the loading assignments below from writing back into the node,
			// and stops repeated assignments from stacking handlers.
			DeleteGridRefreshEvents();
			if (_alarmGroupNode != null)
			{
				InitMe();

				txtName.Value = CGlobal.GetStringValue(_alarmGroupNode.Name);
				txtText.Value = CGlobal.GetStringValue(_alarmGroupNode.LocalizedText);
				txtText.ParamNames = CGlobal.GetStringValue(_alarmGroupNode.ParamNames);
				txtComment.Value = CGlobal.GetStringValue(_alarmGroupNode.Comment);
				chkEnabled.Checked = _alarmGroupNode.Enabled;

				// Attached only after loading, so only user edits reach the node.
				CreateGridRefreshEvents();
			}
		}
	} // public object DataSource


	public void SaveData()
	{
		if (_alarmGroupNode != null)
		{
			_alarmGroupNode.ApplyChanges();
		}
	} // public void SaveData()


	private void InitTagProperties()
	{
		// Buttons
		btnText.Tag = txtText;
	} // private void InitTagProperties()

	private void InitMe()
	{

	} // private void InitMe()


	private string GetMyText(string name)
	{
		return GetText(name);
	} // private string GetMyText(string name)

	private Bitmap GetBitmapImage(PictureBox pic, Image defaultimage)
	{
		if (pic.Image != null)
		{
			return (Bitmap)pic.Image;
		}
		if (defaultimage != null)
		{
			return (Bitmap)defaultimage;
		}
		return null;
	} // private Bitmap GetBitmapImage(PictureBox pic, Image defaultimage)

	#endregion

	#region select dialogs

	/// <summary>
	/// Sends the control's current text, its parameter names and its font to the selection dialog.
	/// A null result leaves the control unchanged. This relies on DataSource having been set,
	/// because the dialog uses the node's project communicator.
	/// </summary>
	private void SelectText(object sender, EventArgs e)
	{
		Button btn = (Button)sender;
		if (btn == null || btn.Tag == null)
			return;

		EditControl ctrl = (EditControl)btn.Tag;

		string paramnames = ctrl.ParamNames;
		CommonDialogs.LocalizedTextInfo pInfo = CommonDialogs.SelectLocalizedText(_alarmGroupNode.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)ctrl.Value, paramnames), ctrl.Font);
		if (pInfo != null)
		{
			ctrl.Value = pInfo.Text;
			ctrl.ParamNames = pInfo.Paramnames;
		}
	} // private void SelectText(object sender, EventArgs e)

	#endregion

	#region grid refreshing
	/// <summary>
	/// Leaving the page commits whatever the handlers have already written into the node.
	/// </summary>
	protected override void OnLeave(EventArgs e)
	{
		SaveData();
		base.OnLeave(e);
	} // protected override void OnLeave(EventArgs e)

	private void CreateGridRefreshEvents()
	{
		// Textboxes
		txtName.ValueChanged += TextBoxChanged;
		txtText.ValueChanged += TextBoxChanged;
		txtText.ParamNamesChanged += ParamNamesChanged;
		txtComment.ValueChanged += TextBoxChanged;

		// CheckBoxes
		chkEnabled.CheckedChanged += CheckBoxChanged;
	} // private void CreateGridRefreshEvents()

	private void DeleteGridRefreshEvents()
	{
		// Textboxes
		txtName.ValueChanged -= TextBoxChanged;
		txtText.ValueChanged -= TextBoxChanged;
		txtText.ParamNamesChanged -= ParamNamesChanged;
		txtComment.ValueChanged -= TextBoxChanged;

		// CheckBoxes
		chkEnabled.CheckedChanged -= CheckBoxChanged;
	} // private void DeleteGridRefreshEvents()

	private void CheckBoxChanged(object sender, EventArgs e)
	{
		CheckBox cb = sender as CheckBox;
		if (cb != null)
		{
			if (cb == chkEnabled)
			{ 
				// The checkbox writes its state into the node on every toggle, not only when the
				// page saves.
				_alarmGroupNode.Enabled = cb.Checked; 
			}
		}
	} // private void CheckBoxChanged(object sender, EventArgs e)


	void ParamNamesChanged(object sender, EventArgs e)
	{
		EditControl ctrl = sender as EditControl;
		if (ctrl != null)
		{
			if (ctrl == txtText)
            { _alarmGroupNode.ParamNames = ctrl.ParamNames; }
		}
	} // private void ParamNamesChanged(object sender, EventArgs e)


	/// <summary>
	/// Each edit control shares this handler, which uses the sender to pick the node property to
	/// set.
	/// </summary>
	private void TextBoxChanged(object sender, ValueChangedEventArgs e)
	{
		EditControl ctrl = sender as EditControl;
		if (ctrl != null)
		{
			if (ctrl == txtName)
            {
                try
                {
                    // The new name must pass Global.IsInputAllowed against the node's table before
                    // it is stored. If it is rejected, the control goes back to the value it had
                    // before the edit.
                    if (Global.IsInputAllowed("Name", _alarmGroupNode.Table, ctrl.Value, true))
                    {
                        _alarmGroupNode.Name = (string)ctrl.Value;
                    }
                    else
                    {
                        ctrl.Value = (string)e.PreviousValue;
                    }
                }
                catch (System.Data.ConstraintException)
                {
                    // A constraint violation from the table is treated as a duplicate name: the
                    // user sees a message and the previous value is restored.
                    MessageBox.Show(GTH.MessageDefinitionExists((string)ctrl.Value), GTH.MessageDefinitionExistsCaption);
                    ctrl.Value = (string)e.PreviousValue;
                }
                catch (Exception)
                {
                }
			} // if (ctrl == txtName)
			else if (ctrl == txtText)
			{ _alarmGroupNode.LocalizedText = (string)ctrl.Value; }
			else if (ctrl == txtComment)
			{ _alarmGroupNode.Comment = (string)ctrl.Value; }
		}
	} // private void TextBoxChanged(object sender, ValueChangedEventArgs e)

	#endregion

	#region designer

	/// <summary>
	/// Tab order runs from the Name label through the name, text, button and comment fields to the
	/// enabled checkbox.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(Common));
		txtName = new EditControl();
		txtText = new EditControl();
		txtComment = new EditControl();
		chkEnabled = new CheckBox();
		btnText = new Button();
		lblText = new Label();
		lblComment = new Label();
		lblName = new Label();
		((ISupportInitialize)txtName).BeginInit();
		((ISupportInitialize)txtText).BeginInit();
		((ISupportInitialize)txtComment).BeginInit();
		((ISupportInitialize)this).BeginInit();
		SuspendLayout();
		// 
		// txtName
		// 
		txtName.LimitMax = 255d;
		txtName.Location = new Point(79, 0);
		txtName.Name = "txtName";
		txtName.Size = new Size(331, 20);
		txtName.TabIndex = 1;
		txtName.Text = "txtName";
		// 
		// txtText
		// 
		txtText.ForeColor = SystemColors.WindowText;
		txtText.LimitMax = 255d;
		txtText.Location = new Point(79, 24);
		txtText.Name = "txtText";
		txtText.Size = new Size(331, 20);
		txtText.TabIndex = 3;
		txtText.Text = "txtText";
		// 
		// txtComment
		// 
		txtComment.LimitMax = 255d;
		txtComment.Location = new Point(79, 49);
		txtComment.Name = "txtComment";
		txtComment.Size = new Size(331, 20);
		txtComment.TabIndex = 6;
		txtComment.Text = "txtComment";
		// 
		// chkEnabled
		// 
		chkEnabled.AutoSize = true;
		chkEnabled.ForeColor = SystemColors.ControlText;
		chkEnabled.Location = new Point(79, 75);
		chkEnabled.Name = "chkEnabled";
		chkEnabled.Size = new Size(102, 17);
		chkEnabled.TabIndex = 7;
		chkEnabled.Text = "_Definition aktiv";
		chkEnabled.UseVisualStyleBackColor = true;
		// 
		// btnText
		// 
		btnText.Image = (Image)resources.GetObject("btnText.Image");
		btnText.Location = new Point(413, 24);
		btnText.Name = "btnText";
		btnText.Size = new Size(22, 21);
		btnText.TabIndex = 4;
		btnText.Tag = "NO";
		// 
		// lblText
		// 
		lblText.ForeColor = SystemColors.ControlText;
		lblText.Location = new Point(1, 26);
		lblText.Name = "lblText";
		lblText.Size = new Size(77, 16);
		lblText.TabIndex = 2;
		lblText.Text = "_Text";
		lblText.TextAlign = ContentAlignment.MiddleRight;
		// 
		// lblComment
		// 
		lblComment.ForeColor = SystemColors.ControlText;
		lblComment.Location = new Point(1, 49);
		lblComment.Name = "lblComment";
		lblComment.Size = new Size(77, 16);
		lblComment.TabIndex = 5;
		lblComment.Text = "_Kommentar";
		lblComment.TextAlign = ContentAlignment.MiddleRight;
		// 
		// lblName
		// 
		lblName.ForeColor = SystemColors.ControlText;
		lblName.Location = new Point(1, 1);
		lblName.Name = "lblName";
		lblName.Size = new Size(77, 16);
		lblName.TabIndex = 0;
		lblName.Text = "_Name";
		lblName.TextAlign = ContentAlignment.MiddleRight;
		// 
		// Common
		// 
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(chkEnabled);
		Controls.Add(btnText);
		Controls.Add(txtText);
		Controls.Add(lblText);
		Controls.Add(txtComment);
		Controls.Add(lblComment);
		Controls.Add(txtName);
		Controls.Add(lblName);
		Name = "Common";
		Size = new Size(441, 97);
		((ISupportInitialize)txtName).EndInit();
		((ISupportInitialize)txtText).EndInit();
		((ISupportInitialize)txtComment).EndInit();
		((ISupportInitialize)this).EndInit();
		ResumeLayout(false);
		PerformLayout();
	} // private void InitializeComponent()

	#endregion
}
