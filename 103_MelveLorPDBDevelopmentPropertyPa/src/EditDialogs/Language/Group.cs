/*
 * A WinForms user control that shows and edits the name of a text group node on a property page.
 * Assigning DataSource does the setup, but only when the value is a TextGroupNode: it detaches the
 * txtName handlers, decides whether the name may be edited, loads the current name and attaches
 * the handlers again. Typed keys and finished edits are checked against the node's configuration.
 * Each accepted value is written to the node's Name, and a rejected one is replaced by the
 * previous value. SaveData, which also runs when focus leaves the control, commits the node's
 * pending changes with ApplyChanges.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Language;
using System.ComponentModel;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.EditDialogs;
using System.Data;
using PDB = MelveLor.PDB;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Language
{
  /// <summary>
	/// Summary description for Group.
	/// </summary>
  public class Group : PropertyDialogBase, IPropertyDialog
  {
    /// <summary>
    /// The node being edited. It stays null until DataSource receives a TextGroupNode, and the
    /// txtName handlers are attached only after it has been set.
    /// </summary>
    private MelveLor.PDB.Development.PropertyPages.PropertyObjects.TextGroupNode _textgroup = null;
    private System.ComponentModel.IContainer components = null;
    #region Controls

    private MelveLor.Development.EditControl.EditControl txtName;
    private System.Windows.Forms.Label lblName;
    #endregion

    #region Constructor

		public Group()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// CreateEvents is empty, so no txtName handler is live until DataSource is assigned.
			CreateEvents();
		}

    #endregion

    #region Control-Events
		private void CreateEvents()
		{
		}
		private void DeleteEvents()
		{
			// Removing a delegate that was never added has no effect, so this is harmless even
			// when DataSource was never set.
			DeleteGridRefreshEvents();
		}
    #endregion

    #region Dispose
    private void DisposeObjects(bool disposing)
		{
			if(disposing == true)
			{
        DeleteEvents();
      }
		}
    #endregion

    #region Set-Methods
    /// <summary>
    /// Entries are matched exactly. "Name" is the only entry recognised, other strings are ignored,
    /// and an empty array changes nothing.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach(string str in disableControls)
      {
        if( str == "Name" ) this.txtName.Enabled = false;
      }
    }

    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach(string str in InvisibleControls)
      {
        if( str == "Name" ) this.txtName.Visible = false;
      }
    }
    #endregion

    #region Interface members
    public string Caption
    {
      get 
      {
        return GetMyText("grpStandard"); 
      }
    }

    public object DataSource
    {
      set
      {
        // For any other type, `as` gives null, which clears the field and skips the rest of the
        // setup.
        _textgroup = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.TextGroupNode;
        if(_textgroup != null)
        {
          // Handlers are detached first so that loading the stored name into txtName is not
          // handled as a user edit.
          DeleteGridRefreshEvents();
          InitMe();
          this.txtName.Value = CGlobal.GetStringValue(_textgroup.Name);
          CreateGridRefreshEvents();
        }
      }
    }

    public void SaveData()
    {
      if (_textgroup != null)
      {
        _textgroup.ApplyChanges();
      }
    }
    #endregion

    #region Init
    private void InitMe()
    {
      // The name is editable only when Functions contains the Translatable flag. Even then,
      // IsTextGroupAllowed can still turn editing off.
      txtName.Enabled = ((_textgroup.Functions & eDataPageFunctions.Translatable) == eDataPageFunctions.Translatable);

      if (txtName.Enabled)
      {
        txtName.Enabled = IsTextGroupAllowed(_textgroup);
      }
    }

    private bool IsTextGroupAllowed(TextGroupNode textGroupNode)
    {
      if (textGroupNode?.Project.Communicator != null)
      {
        EditorTable table = textGroupNode.Table;

        if (table != null && table.ParentNode != null)
          return IsTextGroupAllowed(textGroupNode.Project.Communicator, table, textGroupNode);
      }
      // Editing is allowed when there is no communicator, no table or no parent node to check
      // against.
      return true;
    }
    private bool IsTextGroupAllowed(ICommunicator communicator, EditorTable editorTable, TextGroupNode textGroupNode)
    {
      // For a plug-in configuration project the name is always locked. For a plug-in project only
      // InstanceTexts and InstanceTextsServer are checked. Any other project type leaves editing
      // enabled.
      bool enabled = true;

      if ((editorTable?.ParentNode != null)
        && (communicator?.ProjectInfo != null)
        && (communicator.ProjectInfo.ProjectType.IsPlugInConfig()))
      {
        enabled = false;
      }
      else
      if ((editorTable?.ParentNode != null)
        && (communicator?.ProjectInfo != null)
        && (communicator.ProjectInfo.ProjectType.IsPlugIn()))
      {
        if (textGroupNode.Name == "InstanceTexts" || textGroupNode.Name == "InstanceTextsServer")
        {
          var rootNode = communicator.GetSystemRoot(SystemTypes.Instance);

          // Looks up the table's parent by ParentKey in the instance root's flat node list. A null
          // or non-Node result skips both checks and keeps editing enabled.
          if (rootNode?.FlatNodes[editorTable.ParentNode.ParentKey] is Node node)
          {
            // Both comparisons cast to object, so they test reference identity: is this node the
            // root itself, or is its parent the root?
            if (textGroupNode.DataPage.SubGroups != null && (object)node == (object)rootNode) 
              enabled = false;

            if (textGroupNode.DataPage.Parameter != null && (object)rootNode.FlatNodes[node.ParentKey] == (object)rootNode) 
              enabled = false;
          }
        }
      }
      return enabled;
    }

    #endregion
    #region Helper
    private string GetMyText(string name)
    {
      return GetText(name);
    }
    #endregion

    protected override void OnLeave(EventArgs e)
    {
      // Leaving the control commits pending changes, so edits are kept without an explicit save.
      SaveData();
      base.OnLeave (e);
    }

    #region Events
    private void CreateGridRefreshEvents()
    {
      this.txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
      this.txtName.KeyPress += new KeyPressEventHandler(txtName_KeyPress);
      this.txtName.VerifyEditValue += new MelveLor.Development.EditControl.VerifyEditValueEventHandler(this.txtName_VerifyEditValue);
    }

    private void DeleteGridRefreshEvents()
    {
      this.txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
      txtName.KeyPress -= new KeyPressEventHandler(txtName_KeyPress);
      this.txtName.VerifyEditValue -= new MelveLor.Development.EditControl.VerifyEditValueEventHandler(this.txtName_VerifyEditValue);
    }

    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      EditControl edit = sender as EditControl;

      if (edit != null)
      {
        if (edit==this.txtName)
        {
          try
          {
            // If IsInputAllowed refuses the new name, the node is not changed and the box shows
            // the earlier value again.
            if (Global.IsInputAllowed("Name", this._textgroup.Table, edit.Value, true))
            {
              _textgroup.Name = (string)edit.Value;               
            }
            else
            {
              edit.Value = (string)e.PreviousValue;
            }
          }
          catch(ConstraintException)
          {
            // A ConstraintException raised while checking or assigning the name shows a message
            // built from the rejected value, and then the previous value is restored.
            MessageBox.Show(GTH.MessageDefinitionExists((string)edit.Value),GTH.MessageDefinitionExistsCaption);
            edit.Value = (string)e.PreviousValue;
          }
        }
      }
    }

    private void txtName_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Setting Handled to true drops the key when its character is invalid for "Name" under the
      // node's configuration.
      e.Handled = CGlobal.HasStringInValidChars(_textgroup.Configuration, "Name", e.KeyChar);
    }

    private void txtName_VerifyEditValue(object sender, VerifyEditValueEventArgs e)
    {
      // Applies the same character check to the whole edited value, and cancels the edit if the
      // value contains an invalid character.
      e.Cancel = CGlobal.HasStringInValidChars(_textgroup.Configuration, "Name", (string)e.EditValue);
    }
    #endregion
  #region Component Designer generated code
    /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
      // The designer components are released only on explicit disposal, not when called from a
      // finalizer.
      if (disposing)
      {
        if ( components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.txtName = new MelveLor.Development.EditControl.EditControl();
      this.lblName = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // txtName
      // 
      this.txtName.LimitMax = 255D;
      this.txtName.Location = new System.Drawing.Point(85, 0);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(341, 20);
      this.txtName.TabIndex = 1;
      this.txtName.Text = "txtName";
      // 
      // lblName
      // 
      this.lblName.Location = new System.Drawing.Point(0, 2);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(84, 16);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "_Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // Group
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.lblName);
      this.Name = "Group";
      this.Size = new System.Drawing.Size(426, 22);
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
		#endregion
  }
}
