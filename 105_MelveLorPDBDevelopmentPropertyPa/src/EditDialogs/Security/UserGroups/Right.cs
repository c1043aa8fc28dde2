/*
 * A WinForms control that edits one user-group right node: its name, its localized text with
 * parameter names, its comment and which rights it holds. Assigning DataSource detaches the change
 * handlers, fills the controls from the node and then attaches the handlers again. Because of that
 * order, loading values never writes back into the node. After loading, each edit goes straight to
 * the node through TextBoxChanged, ParamNamesChanged and RightsChanged. SaveData calls
 * ApplyChanges on the node, and it also runs whenever focus leaves the control.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups
{
  /// <summary>
  /// Property page for a user-group right.
  /// </summary>
  public class Right : PropertyDialogBase, IPropertyDialog
  {
    /// <summary>
    /// The node being edited, which stays null until DataSource gets a UserGroupRightNode.
    /// Assigning any other object sets it back to null but leaves the controls showing the previous
    /// values.
    /// </summary>
    private UserGroupRightNode _userGroup;

    private System.ComponentModel.IContainer components;

    private MelveLor.Development.EditControl.EditControl txtName;
    private MelveLor.Development.EditControl.EditControl txtComment;
    private MelveLor.Development.EditControl.EditControl txtText;
    private System.Windows.Forms.Button btnText;
    private System.Windows.Forms.CheckedListBox lstRights;
    private System.Windows.Forms.Label lblRights;
    private System.Windows.Forms.Label lblComment;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.Label lblName;

    public Right()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      CreateEvents();
      // This replaces the designer's string Tag "NO" with the text control itself, because
      // SelectText casts the button's Tag to an EditControl.
      InitTagProperties();

      // An empty list makes the first InitMe call take its fill branch instead of its sync branch.
      lstRights.Items.Clear();
    }

    /// <summary>
    /// With disposing true this detaches the button handler and the data handlers; with false it
    /// does nothing.
    /// </summary>
    private void DisposeObjects(bool disposing)
    {
      if (disposing == true)
      {
        DeleteEvents();
      }
    }
    private void CreateEvents()
    {
      btnText.Click += new EventHandler(SelectText);
    }
    private void DeleteEvents()
    {
      btnText.Click -= new EventHandler(SelectText);
      DeleteGridRefreshEvents();
    }
    /// <summary>
    /// Disables Controls
    /// </summary>
    /// <param name="disableControls">String-Array with control names (Name, Text, Rights, Comment)</param>
    internal void SetControlsDisabled(string[] disableControls)
    {
      // Each name is matched exactly and case-sensitively, and unknown names are skipped. Nothing
      // in this class enables a control again.
      foreach (string myName in disableControls)
      {
        switch (myName)
        {
          case "Name":
            txtName.Enabled = false;
            break;
          case "Text":
            txtText.Enabled = false;
            break;
          case "Rights":
            lstRights.Enabled = false;
            break;
          case "Comment":
            txtComment.Enabled = false;
            break;
        }
      }
    }
    /// <summary>
    /// Hides Controls
    /// </summary>
    /// <param name="InvisibleControls">String-Array with control names (Name, Text, Rights, Comment)</param>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      // This uses the same exact matching as SetControlsDisabled, and nothing in this class makes
      // a hidden control visible again.
      foreach (string myName in InvisibleControls)
      {
        switch (myName)
        {
          case "Name":
            txtName.Visible = false;
            break;
          case "Text":
            txtText.Visible = false;
            break;
          case "Rights":
            lstRights.Visible = false;
            break;
          case "Comment":
            txtComment.Visible = false;
            break;
        }
      }
    }

    #region IPropertyDialog Members
    public string Caption
    {
      get { return GetMyText("grpStandard"); }
    }

    public object DataSource
    {
      set
      {
        _userGroup = value as UserGroupRightNode;
        // Detaching first means the assignments below raise no handler, so loaded values are not
        // written back and the name check does not run. If the value is not a UserGroupRightNode,
        // the handlers stay detached and later edits reach no node.
        DeleteGridRefreshEvents();
        if (_userGroup != null)
        {
          // This has to run while the handlers are detached, because SetItemChecked would
          // otherwise raise RightsChanged for every synced item.
          InitMe();

          txtName.Value = CGlobal.GetStringValue(_userGroup.Name);
          txtText.Value = CGlobal.GetStringValue(_userGroup.LocalizedText);
          txtText.ParamNames = CGlobal.GetStringValue(_userGroup.ParamNames);
          txtComment.Value = CGlobal.GetStringValue(_userGroup.Comment);

          CreateGridRefreshEvents();
        }
      }
    }

    public void SaveData()
    {
      if (_userGroup != null)
      {
        // The edits have already been written into the node field by field, so this only asks the
        // node to apply them.
        _userGroup.ApplyChanges();
      }
    }
    #endregion

    protected override void OnLeave(EventArgs e)
    {
      // Leaving the control commits the pending changes before the base class raises Leave.
      SaveData();

      base.OnLeave(e);
    }

    /// <summary>
    /// Init Button-Tag-Property
    /// </summary>
    private void InitTagProperties()
    {
      btnText.Tag = txtText;
    }

    private void InitMe()
    {
      // On the first call, this adds one item per connection, checked when Connected is true.
      // Later calls never add or remove items; they only sync the check state of items whose text
      // equals a connection name. Example: the list holds A (checked) and B, and the node's rights
      // are A not connected, B connected and C. After the call A is unchecked, B is checked and C
      // is not shown.
      PDB.Collections.GroupToElementsConnections rights = _userGroup.Rights;
      if (lstRights.Items.Count == 0)
      {
        foreach (PDB.Collections.GroupToElementConnection gEC in rights)
        {
          lstRights.Items.Add(gEC.Name, gEC.Connected);
        }
      }
      else
      {
        foreach (PDB.Collections.GroupToElementConnection gEC in rights)
        {
          for (int i = 0; i < lstRights.Items.Count; i++)
          {
            if (lstRights.Items[i].ToString() == gEC.Name)
            {
              // The state is only set when it differs, so unchanged items are left alone.
              if (lstRights.GetItemChecked(i) != gEC.Connected)
              {
                lstRights.SetItemChecked(i, gEC.Connected);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Translate Text from (present and future) Languages.
    /// </summary>
    /// <param name="name">Name from resource-file</param>
    /// <returns>Text from resource-file</returns>
    private string GetMyText(string name)
    {
      return GetText(name);
    }


    /// <summary>
    /// Common-Method for all controls with Tag-Property as TextBox (eg. Button)
    /// </summary>
    /// <param name="sender">Object, which triggers</param>
    /// <param name="e">Arguments</param>
    private void SelectText(object sender, System.EventArgs e)
    {
      Button btn = (Button)sender;

      if ((btn != null) & (btn.Tag != null))
      {
        // The Tag must hold an EditControl; InitTagProperties puts txtText there.
        MelveLor.Development.EditControl.EditControl txt = (MelveLor.Development.EditControl.EditControl)btn.Tag;

        // The dialog starts from the control's current text, parameter names and font. It reaches
        // the project through the node's Communicator, so a node must already be assigned.
        MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo ltInfo = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectLocalizedText(_userGroup.Project.Communicator, new MelveLor.Development.Selection.Dialogs.CommonDialogs.LocalizedTextInfo((string)txt.Value, txt.ParamNames), txt.Font);

        // A null result leaves the control unchanged. Otherwise, setting Value and ParamNames
        // raises the control's change events, which write to the node when the handlers are
        // attached.
        if (ltInfo != null)
        {
          txt.Value = ltInfo.Text;
          txt.ParamNames = ltInfo.Paramnames;
        }
      }
    }

    /// <summary>
    /// Create Refresh-Events for the controls working directly with the data object
    /// </summary>
    private void CreateGridRefreshEvents()
    {
      this.txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

      this.txtText.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ParamNamesChanged += new EventHandler(ParamNamesChanged);

      this.txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

      this.lstRights.ItemCheck += new ItemCheckEventHandler(RightsChanged);
    }
    /// <summary>
    /// Delete Refresh-Events for the controls working directly with the data object
    /// </summary>
    private void DeleteGridRefreshEvents()
    {
      this.txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

      this.txtText.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ParamNamesChanged -= new EventHandler(ParamNamesChanged);

      this.txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

      this.lstRights.ItemCheck -= new ItemCheckEventHandler(RightsChanged);
    }

    /// <summary>
    /// Set Text-Property of the User-group-Right, which was changed in txtName, txtText or txtComment
    /// </summary>
    /// <param name="sender">TextBox</param>
    /// <param name="e">EventArgs</param>
    private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
    {
      // The sending control is compared by identity to pick which node property to set.
      MelveLor.Development.EditControl.EditControl ctrl = sender as MelveLor.Development.EditControl.EditControl;
      if (ctrl != null)
      {
        if (ctrl == this.txtName)
        {
          try
          {
            // The new name is checked against the node's table. A rejected name puts the previous
            // value from the event args back into the control and leaves the node's name
            // unchanged.
            if (Global.IsInputAllowed("Name", _userGroup.Table, ctrl.Value, true)) _userGroup.Name = (string)ctrl.Value;
            else ctrl.Value = (string)e.PreviousValue;
          }
          catch (ConstraintException)
          {
            // A ConstraintException while setting the name shows a message that the definition
            // exists, and then restores the previous text.
            MessageBox.Show(GTH.MessageDefinitionExists((string)ctrl.Value), GTH.MessageDefinitionExistsCaption);
            ctrl.Value = (string)e.PreviousValue;
          }
        }
        else if (ctrl == this.txtText)
        {
          _userGroup.LocalizedText = (string)ctrl.Value;
        }
        else if (ctrl == this.txtComment)
        {
          _userGroup.Comment = (string)ctrl.Value;
        }
      }
    }

    /// <summary>
    /// Set ParamNames-Property of the User-group-Right, which was changed in txtText
    /// </summary>
    /// <param name="sender">TextBox</param>
    /// <param name="e">EventArgs</param>
    private void ParamNamesChanged(object sender, EventArgs e)
    {
      MelveLor.Development.EditControl.EditControl ctrl = sender as MelveLor.Development.EditControl.EditControl;
      if (ctrl != null)
      {
        if ((ctrl == this.txtText))
        {
          // Only txtText has this handler attached, so the identity check above just confirms the
          // sender.
          _userGroup.ParamNames = ctrl.ParamNames;
        }
      }
    }

    /// <summary>
    /// Sets the Connected-Property of GroupToElementConnection
    /// </summary>
    /// <param name="sender">System.Windows.Forms.CheckedListBox</param>
    /// <param name="e">System.Windows.Forms.ItemCheckEventArgs</param>
    private void RightsChanged(object sender, ItemCheckEventArgs e)
    {
      // An index of -1 is skipped, because it matches no item in the list.
      int itemIndex = e.Index;
      if (itemIndex > -1)
      {
        string name = lstRights.Items[itemIndex].ToString();
        // ItemCheck fires before the check state changes, so the new state has to be read from
        // e.NewValue and not from GetItemChecked. Only Checked counts as connected; Unchecked and
        // Indeterminate both give false.
        CheckState newValue = e.NewValue;
        // Only the first connection with a matching name is updated. Later connections with the
        // same name keep their old state.
        foreach (PDB.Collections.GroupToElementConnection gTEC in _userGroup.Rights)
        {
          if (gTEC.Name == name)
          {
            gTEC.Connected = (newValue == CheckState.Checked);
            break;
          }
        }
      }
    }

    #region Components
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // This releases only the designer's components container; the event handlers are removed by
      // DeleteEvents, which is not called here.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Right));
      btnText = new System.Windows.Forms.Button();
      lstRights = new System.Windows.Forms.CheckedListBox();
      lblRights = new System.Windows.Forms.Label();
      txtComment = new MelveLor.Development.EditControl.EditControl();
      txtText = new MelveLor.Development.EditControl.EditControl();
      lblComment = new System.Windows.Forms.Label();
      lblText = new System.Windows.Forms.Label();
      txtName = new MelveLor.Development.EditControl.EditControl();
      lblName = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(txtComment)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(txtText)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(txtName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // btnText
      // 
      btnText.Image = ((System.Drawing.Image)(resources.GetObject("btnText.Image")));
      btnText.Location = new System.Drawing.Point(402, 25);
      btnText.Name = "btnText";
      btnText.Size = new System.Drawing.Size(22, 21);
      btnText.TabIndex = 4;
      btnText.Tag = "NO";
      // 
      // lstRights
      // 
      lstRights.CheckOnClick = true;
      lstRights.FormattingEnabled = true;
      lstRights.IntegralHeight = false;
      lstRights.Location = new System.Drawing.Point(83, 52);
      lstRights.Name = "lstRights";
      lstRights.Size = new System.Drawing.Size(341, 102);
      lstRights.TabIndex = 6;
      // 
      // lblRights
      // 
      lblRights.ForeColor = System.Drawing.SystemColors.ControlText;
      lblRights.Location = new System.Drawing.Point(1, 53);
      lblRights.Name = "lblRights";
      lblRights.Size = new System.Drawing.Size(81, 16);
      lblRights.TabIndex = 5;
      lblRights.Text = "_Rechte";
      lblRights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtComment
      // 
      txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
      txtComment.LimitMax = 255D;
      txtComment.Location = new System.Drawing.Point(83, 160);
      txtComment.Name = "txtComment";
      txtComment.Size = new System.Drawing.Size(341, 20);
      txtComment.TabIndex = 8;
      txtComment.Text = "txtComment";
      // 
      // txtText
      // 
      txtText.ForeColor = System.Drawing.SystemColors.ControlText;
      txtText.LimitMax = 255D;
      txtText.Location = new System.Drawing.Point(83, 26);
      txtText.Name = "txtText";
      txtText.Size = new System.Drawing.Size(317, 20);
      txtText.TabIndex = 3;
      txtText.Text = "txtText";
      // 
      // lblComment
      // 
      lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
      lblComment.Location = new System.Drawing.Point(1, 163);
      lblComment.Name = "lblComment";
      lblComment.Size = new System.Drawing.Size(81, 16);
      lblComment.TabIndex = 7;
      lblComment.Text = "_Kommentar";
      lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblText
      // 
      lblText.ForeColor = System.Drawing.SystemColors.ControlText;
      lblText.Location = new System.Drawing.Point(1, 27);
      lblText.Name = "lblText";
      lblText.Size = new System.Drawing.Size(81, 16);
      lblText.TabIndex = 2;
      lblText.Text = "_Text";
      lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtName
      // 
      txtName.ForeColor = System.Drawing.SystemColors.ControlText;
      txtName.LimitMax = 255D;
      txtName.Location = new System.Drawing.Point(83, 0);
      txtName.Name = "txtName";
      txtName.Size = new System.Drawing.Size(341, 20);
      txtName.TabIndex = 1;
      txtName.Text = "txtName";
      // 
      // lblName
      // 
      lblName.ForeColor = System.Drawing.SystemColors.ControlText;
      lblName.Location = new System.Drawing.Point(1, 3);
      lblName.Name = "lblName";
      lblName.Size = new System.Drawing.Size(81, 16);
      lblName.TabIndex = 0;
      lblName.Text = "_Name";
      lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // Right
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(btnText);
      this.Controls.Add(lstRights);
      this.Controls.Add(lblRights);
      this.Controls.Add(txtComment);
      this.Controls.Add(txtText);
      this.Controls.Add(lblComment);
      this.Controls.Add(lblText);
      this.Controls.Add(txtName);
      this.Controls.Add(lblName);
      this.Name = "Right";
      this.Size = new System.Drawing.Size(426, 182);
      ((System.ComponentModel.ISupportInitialize)(txtComment)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(txtText)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(txtName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    #endregion
  }
}
