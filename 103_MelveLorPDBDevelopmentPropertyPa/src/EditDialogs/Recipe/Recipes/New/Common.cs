/*
 * Edits the general fields of a RecipeNode: name, localized text with its parameter names, the PLC
 * and buffer item references, the comment and the active flag. Setting DataSource copies the
 * node's values into the controls and only then subscribes the change handlers, which write each
 * edit straight back into the node. Name and text edits are checked with Global.IsInputAllowed and
 * reset to the previous value when refused. The search buttons find their target edit control
 * through Tag, and leaving the control calls SaveData so the node applies its changes.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
  public class Common : PropertyDialogBase, IPropertyDialog
  {
    /// <summary>
    /// The node being edited; it is set only by DataSource and stays null until a RecipeNode is
    /// assigned. The change handlers are subscribed only while it is non-null.
    /// </summary>
    private RecipeNode _recipeNode = null;
    #region " Windows Form Designer generated code "

    private System.ComponentModel.IContainer components = null;
    private MelveLor.Development.EditControl.EditControl txtName;
    private MelveLor.Development.EditControl.EditControl txtComment;
    private System.Windows.Forms.Label lblComment;
    private System.Windows.Forms.CheckBox chkEnabled;
    private System.Windows.Forms.Label lblName;
    private System.Windows.Forms.Button btnText;
    private MelveLor.Development.EditControl.EditControl txtText;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.Label lblNameInPlcItem;
    private System.Windows.Forms.Button btnNameInPlcItem;
    private MelveLor.Development.EditControl.EditControl txtNameInPlcItem;
    private System.Windows.Forms.Button btnNameInBufferItem;
    private MelveLor.Development.EditControl.EditControl txtNameInBufferItem;
    private System.Windows.Forms.Label lblNameInBufferItem;

    public Common()
    {
      //Diese Methode ist für die Windows Form-Designerunterstützung erforderlich.
      InitializeComponent();

      // Both calls need the controls that InitializeComponent creates, so they must follow it.
      CreateEvents();
      // Replaces the designer's "NO" tags with references to the edit controls that the buttons
      // fill.
      InitTagProperties();
    }

    private void CreateEvents()
    {
      // Both item buttons share SelectItem, and GetClipboardName tells them apart by reference.
      this.btnNameInPlcItem.Click += new System.EventHandler(this.SelectItem);
      this.btnNameInBufferItem.Click += new System.EventHandler(this.SelectItem);
    }

    private void DeleteEvents()
    {
      // Removing with a new delegate works because delegates compare equal by target and method.
      this.btnNameInPlcItem.Click -= new System.EventHandler(this.SelectItem);
      this.btnNameInBufferItem.Click -= new System.EventHandler(this.SelectItem);
      // Also drops the data-change handlers, so a disposed control no longer writes into the node.
      DeleteGridRefreshEvents();
    }

    private void DisposeObjects(bool disposing)
    {
      // Handlers are detached only on an explicit dispose, not during finalization.
      if (disposing)
      {
        this.DeleteEvents();
      }
    }
   
    internal void SetControlsDisabled(string[] disableControls)
    {
      // Only "Enabled", "Comment" and "Name" are recognised and other strings are ignored. The
      // text and item fields cannot be disabled this way.
      foreach (string control in disableControls)
      {
        switch (control)
        {
          case "Enabled":
            this.chkEnabled.Enabled = false;
            break;
          case "Comment":
            this.txtComment.Enabled = false;
            break;
          case "Name":
            this.txtName.Enabled = false;
            break;
        }
      }
    }

    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      // Uses the same three keys as SetControlsDisabled. The matching labels stay visible.
      foreach (string control in InvisibleControls)
      {
        switch (control)
        {
          case "Enabled":
            this.chkEnabled.Visible = false;
            break;
          case "Comment":
            this.txtComment.Visible = false;
            break;
          case "Name":
            this.txtName.Visible = false;
            break;
        }
      }
    }

    /// <summary>
    /// Disposes the designer components first, then detaches the events, then calls the base
    /// dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      DisposeObjects(disposing);
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.txtName = new MelveLor.Development.EditControl.EditControl();
      this.txtComment = new MelveLor.Development.EditControl.EditControl();
      this.lblComment = new System.Windows.Forms.Label();
      this.chkEnabled = new System.Windows.Forms.CheckBox();
      this.lblName = new System.Windows.Forms.Label();
      this.btnText = new System.Windows.Forms.Button();
      this.txtText = new MelveLor.Development.EditControl.EditControl();
      this.lblText = new System.Windows.Forms.Label();
      this.lblNameInPlcItem = new System.Windows.Forms.Label();
      this.btnNameInPlcItem = new System.Windows.Forms.Button();
      this.txtNameInPlcItem = new MelveLor.Development.EditControl.EditControl();
      this.btnNameInBufferItem = new System.Windows.Forms.Button();
      this.txtNameInBufferItem = new MelveLor.Development.EditControl.EditControl();
      this.lblNameInBufferItem = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtNameInPlcItem)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtNameInBufferItem)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // txtName
      // 
      this.txtName.LimitMax = 255D;
      this.txtName.Location = new System.Drawing.Point(184, 0);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(418, 20);
      this.txtName.TabIndex = 1;
      this.txtName.Text = "txtName";
      // 
      // txtComment
      // 
      this.txtComment.LimitMax = 255D;
      this.txtComment.Location = new System.Drawing.Point(184, 104);
      this.txtComment.Name = "txtComment";
      this.txtComment.Size = new System.Drawing.Size(418, 20);
      this.txtComment.TabIndex = 12;
      this.txtComment.Text = "txtComment";
      // 
      // lblComment
      // 
      this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblComment.Location = new System.Drawing.Point(2, 105);
      this.lblComment.Name = "lblComment";
      this.lblComment.Size = new System.Drawing.Size(180, 16);
      this.lblComment.TabIndex = 11;
      this.lblComment.Text = "_Kommentar";
      this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // chkEnabled
      // 
      this.chkEnabled.AutoSize = true;
      this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkEnabled.Location = new System.Drawing.Point(184, 130);
      this.chkEnabled.Name = "chkEnabled";
      this.chkEnabled.Size = new System.Drawing.Size(102, 17);
      this.chkEnabled.TabIndex = 13;
      this.chkEnabled.Text = "_Definition aktiv";
      this.chkEnabled.UseVisualStyleBackColor = true;
      // 
      // lblName
      // 
      this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblName.Location = new System.Drawing.Point(2, 1);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(180, 16);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "_Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnText
      // 
      this.btnText.Image = Gifs.Find;
      this.btnText.Location = new System.Drawing.Point(580, 26);
      this.btnText.Name = "btnText";
      this.btnText.Size = new System.Drawing.Size(22, 21);
      this.btnText.TabIndex = 4;
      this.btnText.Tag = "NO";
      this.btnText.Click += new System.EventHandler(this.btnText_Click);
      // 
      // txtText
      // 
      this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtText.LimitMax = 255D;
      this.txtText.Location = new System.Drawing.Point(184, 26);
      this.txtText.Name = "txtText";
      this.txtText.Size = new System.Drawing.Size(393, 20);
      this.txtText.TabIndex = 3;
      this.txtText.Text = "txtText";
      // 
      // lblText
      // 
      this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblText.Location = new System.Drawing.Point(2, 27);
      this.lblText.Name = "lblText";
      this.lblText.Size = new System.Drawing.Size(180, 16);
      this.lblText.TabIndex = 2;
      this.lblText.Text = "_Text";
      this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblNameInPlcItem
      // 
      this.lblNameInPlcItem.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblNameInPlcItem.Location = new System.Drawing.Point(2, 53);
      this.lblNameInPlcItem.Name = "lblNameInPlcItem";
      this.lblNameInPlcItem.Size = new System.Drawing.Size(180, 16);
      this.lblNameInPlcItem.TabIndex = 5;
      this.lblNameInPlcItem.Text = "_Rezeptnamenvariable SPS";
      this.lblNameInPlcItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnNameInPlcItem
      // 
      this.btnNameInPlcItem.Image = Gifs.Find;
      this.btnNameInPlcItem.Location = new System.Drawing.Point(580, 50);
      this.btnNameInPlcItem.Name = "btnNameInPlcItem";
      this.btnNameInPlcItem.Size = new System.Drawing.Size(22, 22);
      this.btnNameInPlcItem.TabIndex = 7;
      this.btnNameInPlcItem.Tag = "NO";
      // 
      // txtNameInPlcItem
      // 
      this.txtNameInPlcItem.LimitMax = 255D;
      this.txtNameInPlcItem.Location = new System.Drawing.Point(184, 52);
      this.txtNameInPlcItem.Name = "txtNameInPlcItem";
      this.txtNameInPlcItem.Size = new System.Drawing.Size(393, 20);
      this.txtNameInPlcItem.TabIndex = 6;
      this.txtNameInPlcItem.Tag = "NameInPlcVariableFullName";
      this.txtNameInPlcItem.Text = "txtNameInPlcItem";
      // 
      // btnNameInBufferItem
      // 
      this.btnNameInBufferItem.Image = Gifs.Find;
      this.btnNameInBufferItem.Location = new System.Drawing.Point(580, 76);
      this.btnNameInBufferItem.Name = "btnNameInBufferItem";
      this.btnNameInBufferItem.Size = new System.Drawing.Size(22, 22);
      this.btnNameInBufferItem.TabIndex = 10;
      this.btnNameInBufferItem.Tag = "NO";
      // 
      // txtNameInBufferItem
      // 
      this.txtNameInBufferItem.LimitMax = 255D;
      this.txtNameInBufferItem.Location = new System.Drawing.Point(184, 78);
      this.txtNameInBufferItem.Name = "txtNameInBufferItem";
      this.txtNameInBufferItem.Size = new System.Drawing.Size(393, 20);
      this.txtNameInBufferItem.TabIndex = 9;
      this.txtNameInBufferItem.Tag = "NameInBufferVariableFullName";
      this.txtNameInBufferItem.Text = "txtNameInBufferItem";
      // 
      // lblNameInBufferItem
      // 
      this.lblNameInBufferItem.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblNameInBufferItem.Location = new System.Drawing.Point(2, 80);
      this.lblNameInBufferItem.Name = "lblNameInBufferItem";
      this.lblNameInBufferItem.Size = new System.Drawing.Size(180, 16);
      this.lblNameInBufferItem.TabIndex = 8;
      this.lblNameInBufferItem.Text = "_Rezeptnamenvariable Puffer";
      this.lblNameInBufferItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // Common
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnNameInBufferItem);
      this.Controls.Add(this.txtNameInBufferItem);
      this.Controls.Add(this.btnNameInPlcItem);
      this.Controls.Add(this.txtNameInPlcItem);
      this.Controls.Add(this.btnText);
      this.Controls.Add(this.txtText);
      this.Controls.Add(this.txtComment);
      this.Controls.Add(this.chkEnabled);
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.lblNameInBufferItem);
      this.Controls.Add(this.lblNameInPlcItem);
      this.Controls.Add(this.lblText);
      this.Controls.Add(this.lblComment);
      this.Controls.Add(this.lblName);
      this.Name = "Common";
      this.Size = new System.Drawing.Size(607, 151);
      ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtNameInPlcItem)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtNameInBufferItem)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion


    #region Eigenschaften
    public string Caption
    {
      // The caption is the text looked up under the key "grpCommon".
      get { return this.GetMyText("grpCommon"); }
    }

    public object DataSource
    {
      set
      {
        // Handlers are removed before any value is assigned, so the loading assignments are not
        // routed into the previous node.
        DeleteGridRefreshEvents();
        // Any object that is not a RecipeNode yields null. In that case the controls keep their
        // old values and stay unsubscribed.
        _recipeNode = value as RecipeNode;
        if (_recipeNode != null)
        {
          this.chkEnabled.Checked         = _recipeNode.DefinitionActive;
          this.txtComment.Value           = CGlobal.GetStringValue(_recipeNode.Comment);
          this.txtName.Value              = CGlobal.GetStringValue(_recipeNode.Name);
          this.txtText.Value              = CGlobal.GetStringValue(_recipeNode.LocalizedText);
          // The parameter names belong to the localized text and are loaded with it into txtText.
          this.txtText.ParamNames         = CGlobal.GetStringValue(_recipeNode.ParamNames);
          this.txtNameInPlcItem.Value     = CGlobal.GetStringValue(_recipeNode.VarRecipeNamePLC);
          this.txtNameInBufferItem.Value  = CGlobal.GetStringValue(_recipeNode.VarRecipeNameBuffer);

          // Subscribed last, after every control holds the node's values.
          CreateGridRefreshEvents();
        }
      }
    }
    #endregion


    #region Operations

    public void SaveData()
    {
      // Does nothing while no node is loaded.
      if (_recipeNode != null)
      {
        _recipeNode.ApplyChanges();
      }
    }

    #endregion


    private void InitTagProperties()
    {
      this.btnText.Tag = this.txtText;
      this.btnNameInPlcItem.Tag = this.txtNameInPlcItem;
      this.btnNameInBufferItem.Tag = this.txtNameInBufferItem;
    }

    private string GetMyText(string name)
    {
      return this.GetText(name);
    }

    #region Ereignisroutinen
    private void btnText_Click(object sender, System.EventArgs e)
    {
      Button btn = (Button)sender;
      if ((btn != null) && (btn.Tag != null))
      {
        MelveLor.Development.EditControl.EditControl edit = (MelveLor.Development.EditControl.EditControl)btn.Tag;

        // Opens the localized-text picker pre-filled with the field's current text and parameter
        // names. It is shown in the field's font.
        CommonDialogs.LocalizedTextInfo textInfo = CommonDialogs.SelectLocalizedText(
                                      this._recipeNode.Project.Communicator, 
                                      new CommonDialogs.LocalizedTextInfo((string)edit.Value, edit.ParamNames),
                                      edit.Font);

        // A null result leaves the field unchanged. No node property is set directly in this
        // method.
        if (textInfo != null)
        {
          edit.Value = textInfo.Text;
          edit.ParamNames = textInfo.Paramnames;
        }
      }
    }

    private void SelectItem(object sender, System.EventArgs e)
    {
      Button btn = (Button)sender;
      if ((btn != null) && (btn.Tag != null))
      {
        MelveLor.Development.EditControl.EditControl edit = (MelveLor.Development.EditControl.EditControl)btn.Tag;

        // The filter depends on the project type, the node's system and node type, and the
        // clipboard name of the clicked button.
        ItemSelectionDialogSettings dialogSettings = ItemSelectionDialogFilter.GetFilter(
          this._recipeNode.Project.ProjectInfo.ProjectType,
          ItemSelectionDialogFilter.ProviderType.Items,
          this._recipeNode.SystemType,
          this._recipeNode.NodeType,
          false,
          GetClipboardName(btn));
        // Falls back to default settings when no filter is defined for this combination.
        if (dialogSettings == null)
        {
          dialogSettings = new ItemSelectionDialogSettings();
        }
        // Preselects the item currently in the field.
        dialogSettings.Item = (string)edit.Value;

        ItemSelectionDialogSettings itemInfo = CommonDialogs.SelectItem(this._recipeNode.Project.Communicator, dialogSettings);

        if (itemInfo != null)
        {
          edit.Value = itemInfo.Item;
        }
      }
    }

    private string GetClipboardName(Button btn)
    {
      // Any other button, such as btnText, gets the empty name.
      string clipboardName = "";
      if (btn == this.btnNameInPlcItem)
      {
        clipboardName = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarRecipeNamePLC.ClipboardName;
      }
      else
        if (btn == this.btnNameInBufferItem)
        {
          clipboardName = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarRecipeNameBuffer.ClipboardName;
        }
      return clipboardName;
    }

    protected override void OnLeave(EventArgs e)
    {
      // Saves before the base handling, so the node applies its changes whenever focus leaves this
      // page.
      SaveData();
      base.OnLeave(e);
    }
    #endregion


    #region Datenänderungen
    private void CreateGridRefreshEvents()
    {
      // Every subscription here has a matching removal in DeleteGridRefreshEvents. The two lists
      // must stay in sync, or repeated DataSource assignments would stack handlers.
      this.chkEnabled.CheckedChanged += new EventHandler(CheckBoxChanged);
      this.txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ParamNamesChanged += new EventHandler(ParamNamesChanged);
      this.txtNameInPlcItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtNameInBufferItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
      this.txtNameInPlcItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
      this.txtNameInBufferItem.KeyUp += new KeyEventHandler(TxtItem_KeyUp);
    }

    private void DeleteGridRefreshEvents()
    {
      this.chkEnabled.CheckedChanged -= new EventHandler(CheckBoxChanged);
      this.txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ParamNamesChanged -= new EventHandler(ParamNamesChanged);
      this.txtNameInPlcItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtNameInBufferItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
      this.txtText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
      this.txtNameInPlcItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
      this.txtNameInBufferItem.KeyUp -= new KeyEventHandler(TxtItem_KeyUp);
    }

    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
      MelveLor.Development.EditControl.EditControl txtbox = sender as MelveLor.Development.EditControl.EditControl;
      if (txtbox != null)
      {
        if (txtbox == txtName)
        {
          try
          {
            // The name is checked against the node's Table. A refused value is rolled back to
            // e.PreviousValue and the node keeps its old name.
            if (Global.IsInputAllowed("Name", _recipeNode.Table, txtbox.Value, true))
            {
              _recipeNode.Name = (string)txtbox.Value;
            }
            else
            {
              txtbox.Value = (string)e.PreviousValue;
            }
          }
          catch (System.Data.ConstraintException)
          {
            // A constraint violation from either call is reported as an existing definition, and
            // the field is restored.
            MessageBox.Show(GTH.MessageDefinitionExists((string)txtbox.Value), GTH.MessageDefinitionExistsCaption);
            txtbox.Value = (string)e.PreviousValue;
          }
        }
        else if (txtbox == txtComment)
        {
          this._recipeNode.Comment = (string)txtbox.Value;
        }
        else if (txtbox == txtText)
        {
          // The text is validated under the clipboard name for texts, obtained from the project
          // communicator.
          if (Global.IsInputAllowed(Global.GetTextClipBoardName(this._recipeNode.Project.Communicator),
                                                                               this._recipeNode.Table, txtbox.Value, true))
          {
            this._recipeNode.LocalizedText = (string)txtbox.Value;
          }
          else
          {
            txtbox.Value = (string)e.PreviousValue;
          }
        }
        else if (txtbox == txtNameInPlcItem)
        {
          // The item references are stored without validation.
          this._recipeNode.VarRecipeNamePLC = (string)txtbox.Value;
        }
        else if (txtbox == txtNameInBufferItem)
        {
          this._recipeNode.VarRecipeNameBuffer = (string)txtbox.Value;
        }
      }      
    }

    private void ParamNamesChanged(object sender, EventArgs e)
    {
      MelveLor.Development.EditControl.EditControl txtbox = sender as MelveLor.Development.EditControl.EditControl;
      if ((txtbox != null) && (txtbox == txtText))
      {
        // The parameter names are only taken from txtText, matching the single ParamNamesChanged
        // subscription.
        _recipeNode.ParamNames = txtbox.ParamNames;
      }
    }

    private void CheckBoxChanged(object sender, EventArgs e)
    {
      CheckBox checkbox = sender as CheckBox;
      if ((checkbox != null) && (checkbox == chkEnabled))
      {
        this._recipeNode.DefinitionActive = checkbox.Checked;
      }
    }

    private void TxtItem_KeyUp(object sender, KeyEventArgs e)
    {
      // Passes the sender so Global.GoToVariable can act on whichever item field received the key.
      Global.GoToVariable(sender, e, this._recipeNode);      
    }
    
    private void TxtText_KeyUp(object sender, KeyEventArgs e)
    {
      // Jumps to text using the node and its name. The parameter names are not passed.
      Global.GoToText(e, this._recipeNode, this._recipeNode.Name, this._recipeNode.Name, null);
    }


    #endregion

  }
}
