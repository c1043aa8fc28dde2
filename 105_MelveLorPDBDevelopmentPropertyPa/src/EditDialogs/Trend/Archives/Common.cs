/*
 * Shows a property page for an ArchiveNode, with fields for its name, its localized text with
 * parameter names, its comment and its enabled flag. Assigning DataSource detaches the change
 * handlers, copies the node's values into the controls and then reattaches the handlers, so
 * loading never writes back to the node. After that, each control edit is written straight onto
 * the node. SaveData, which also runs when focus leaves the page, calls ApplyChanges. Name edits
 * are validated and reverted to the previous value when rejected, and the button beside the text
 * field opens a localized-text picker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.PropertyPages;
using MelveLor.Development.EditControl;
using MelveLor.Development.ObjectViewer;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.Selection.Dialogs.Specialized;
using C1.Win.C1FlexGrid;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Archives
{
  public class Common: MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
  {
    #region attributes
    #region controls
    /// <summary>
    /// Set by DataSource; it becomes null when a non-ArchiveNode is assigned, and the change
    /// handlers are attached only while it is non-null.
    /// </summary>
    private        MelveLor.PDB.Development.PropertyPages.PropertyObjects.ArchiveNode	        _archiveNode;        // DataSource of the form
    #endregion  // controls
    #endregion // attributes
    
    #region controls
    private System.ComponentModel.IContainer components;
    private MelveLor.Development.EditControl.EditControl txtName;
    private MelveLor.Development.EditControl.EditControl txtText;
    private MelveLor.Development.EditControl.EditControl txtComment;
    private System.Windows.Forms.Label lblComment;
    private System.Windows.Forms.CheckBox chkEnabled;
    private System.Windows.Forms.Button btnText;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.Label lblName;
    #endregion // controls
    
    #region construction / destruction
    /// <summary>
    /// Controls must exist before InitTagProperties replaces the designer's Tag on btnText; the
    /// change handlers are wired later, by DataSource.
    /// </summary>
    public Common()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      
      InitTagProperties();
    
      CreateEvents();
    }
    #region set inactive controls
    /// <summary>
    /// Accepts only the keys "Name", "Comment", "Text" and "Enabled" and silently ignores any
    /// others; the labels and btnText are left unchanged, so disabling "Text" still leaves the
    /// picker button active.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
      foreach (string ctrlName in disableControls)
      {
        switch (ctrlName)
        {
            case "Name" : 
                this.txtName.Enabled = false;
                break;
            case "Comment" : 
                this.txtComment.Enabled = false;
                break;
            case "Text" : 
                this.txtText.Enabled = false;
                break;
            case "Enabled" : 
                this.chkEnabled.Enabled = false;
                break;
            default :
                break;
        }
      }
    }
    #endregion // set inactive controls
    #region set invisible controls
    /// <summary>
    /// Uses the same keys and rules as SetControlsDisabled, but hides the controls instead of
    /// disabling them.
    /// </summary>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
      foreach (string ctrlName in InvisibleControls)
      {
        switch (ctrlName)
        {
            case "Name" : 
                this.txtName.Visible = false;
                break;
            case "Comment" : 
                this.txtComment.Visible = false;
                break;
            case "Text" : 
                this.txtText.Visible = false;
                break;
            case "Enabled" : 
                this.chkEnabled.Visible = false;
                break;
            default :
                break;
        }
      }
    }
    #endregion // set invisible controls
    #region Dispose
    /// <summary>
    /// Unhooks the picker button and every change handler from the controls when managed disposal
    /// is requested.
    /// </summary>
    private void DisposeObjects(bool disposing)
    {
      if (disposing)
      {
        DeleteEvents();
      }
    }

    #endregion //Dispose
    
 
    #region Events
    private void CreateEvents()
    {
      this.btnText.Click                       +=new System.EventHandler(SelectText);
    }

    private void DeleteEvents()
    {
      // Removing a freshly created delegate works because delegates compare equal by target and
      // method.
      this.btnText.Click                       -=new System.EventHandler(SelectText);

      DeleteGridRefreshEvents();
    }
    #endregion // Events
    #endregion // construction / destruction

    #region properties

    #region IPropertyDialog

    #region Caption
    public string Caption
    {
      get  
      {
        return (GetMyText("grpStandard"));
      }
    }
    #endregion // Caption
    #region DataSource
    public object DataSource
    {
       set
		{
		  _archiveNode = value as ArchiveNode;
		  // Unsubscribing handlers that are not attached does nothing, so calling this on every
		  // assignment is harmless and prevents handlers from stacking up when DataSource is set
		  // repeatedly.
		  DeleteGridRefreshEvents();
		  if (_archiveNode != null)
		  {
			InitMe(); // load initial values
			// The handlers are detached at this point, so filling the controls neither writes to
			// the node nor triggers name validation.
			chkEnabled.Checked = _archiveNode.Enabled;
			txtName.Value = CGlobal.GetStringValue(_archiveNode.Name);
			txtComment.Value = CGlobal.GetStringValue(_archiveNode.Comment);
			txtText.Value = CGlobal.GetStringValue(_archiveNode.LocalizedText);
			txtText.ParamNames = CGlobal.GetStringValue(_archiveNode.ParamNames);

			// Once this runs, every later edit in a control updates _archiveNode immediately.
			CreateGridRefreshEvents();

		  } // if
			}
		} 
    #endregion // DataSource


    #region SaveData

    public void SaveData()
    {
      if (_archiveNode != null)
      {
        // Edits are already on the node; this commits them.
        _archiveNode.ApplyChanges();
      }//if
    }
    #endregion // SaveData

    #endregion // IPropertyDialog

    #endregion // properties


    #region methods
    private void InitTagProperties()
    {
      // Overrides the designer value "NO"; SelectText casts this Tag to EditControl, so the cast
      // depends on this assignment.
      this.btnText.Tag = this.txtText;
    }

    private void InitMe()
    {
    }

    private string GetMyText(string name)
    {
      return base.GetText(name);
    }

    #region select Text
    private void SelectText(object sender, System.EventArgs e)
    {
      // first get the EditControl
      System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;

      if (btn != null && btn.Tag != null)
      {
        EditControl ctrl = (EditControl)btn.Tag;

            // The picker is seeded with the control's current text, parameter names and font. A
            // null result leaves the control unchanged.
            CommonDialogs.LocalizedTextInfo LocTextInfo = CommonDialogs.SelectLocalizedText(_archiveNode.Project.Communicator,
                                                                new CommonDialogs.LocalizedTextInfo((string)ctrl.Value, ctrl.ParamNames), 
                                                                ctrl.Font);

            if (LocTextInfo != null)
            {
                // Because the change handlers are attached, these assignments raise ValueChanged
                // and ParamNamesChanged, which write the chosen text and parameter names to the
                // node.
                ctrl.Value = LocTextInfo.Text;
                ctrl.ParamNames = LocTextInfo.Paramnames;
            }
        } // if (btn != null)
    }
    #endregion // select Text
    #region FlexGrid Events for UI


    /// <summary>
    /// Saves on leaving, so switching away from the page commits pending edits without an explicit
    /// save.
    /// </summary>
    protected override void OnLeave(System.EventArgs e)
    {
      SaveData();

      base.OnLeave( e );
    }
 
    #region Events for UI-Controls
    private void CreateGridRefreshEvents()
    {
      this.chkEnabled.CheckedChanged         +=new System.EventHandler(CheckBoxChanged);
      this.txtName.ValueChanged              +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ValueChanged              +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ParamNamesChanged         +=new System.EventHandler(ParamNamesChanged);
      this.txtComment.ValueChanged           +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
    }

    private void DeleteGridRefreshEvents()
    {
      this.chkEnabled.CheckedChanged         -=new System.EventHandler(CheckBoxChanged);
      this.txtName.ValueChanged              -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ValueChanged              -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
      this.txtText.ParamNamesChanged         -=new System.EventHandler(ParamNamesChanged);
      this.txtComment.ValueChanged           -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
    }


    /// <summary>
    /// One handler serves all three edit controls and chooses the node property by comparing the
    /// sender with each field.
    /// </summary>
    private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
    {
      // get control
      MelveLor.Development.EditControl.EditControl tBox = sender as MelveLor.Development.EditControl.EditControl;

      // tests
      if (tBox != null)
      {
        // Name
        if (tBox == this.txtName)
        {
          try
          {
            // When Global.IsInputAllowed rejects the new name, the node keeps its old name and the
            // field is set back to e.PreviousValue.
            if (Global.IsInputAllowed("Name", _archiveNode.Table, tBox.Value, true))
            {
                _archiveNode.Name = (string)tBox.Value;
            }
            else
            {
              tBox.Value = (string)e.PreviousValue;
            }//if
          }//try
          catch (System.Data.ConstraintException)
          {
            // A ConstraintException raised while setting Name is reported with GTH's message, and
            // the field reverts to the previous value.
            MessageBox.Show(GTH.MessageDefinitionExists((string)tBox.Value), GTH.MessageDefinitionExistsCaption);
            tBox.Value = (string)e.PreviousValue;
          }
        }//if
        else
        // Text
        if (tBox == this.txtText)
        {
          _archiveNode.LocalizedText = (string)tBox.Value;
        }//if
        else
        // Comment
        if (tBox == this.txtComment)
        {
           _archiveNode.Comment = (string)tBox.Value;
        }//if
      }//if
    }//TextBoxChanged

    private void ParamNamesChanged(object sender, System.EventArgs e)
    {
      // get control
      MelveLor.Development.EditControl.EditControl tBox = sender as MelveLor.Development.EditControl.EditControl;

      // tests
      if (tBox != null)
      {
        // Text
        if (tBox == this.txtText)
        {
          // Only txtText has its ParamNamesChanged event wired, so any other sender is ignored.
          _archiveNode.ParamNames = tBox.ParamNames;
        }//if
      }//if
    }//ParamNamesChanged

    private void CheckBoxChanged(object sender, System.EventArgs e)
    {
      // get control
      System.Windows.Forms.CheckBox ctrl = sender as System.Windows.Forms.CheckBox;

      // common test part
      if (ctrl != null)
      {
        // Enabled
        if (ctrl == this.chkEnabled)
        {
          // Mirrors the checkbox state onto the node's Enabled flag.
          _archiveNode.Enabled = ctrl.Checked;
        }//if
      }
    }//CheckBoxChanged
    #endregion // Events for UI-Controls
    #region Events for FlexGrid
    #endregion // Events for FlexGrid
    #endregion // FlexGrid Events for UI
    #endregion // methods
    #region Windows Form Designer generated code
		/// <summary>
		/// Disposes only what was registered in the components container, then the base control.
		/// </summary>
		protected override void Dispose( bool disposing )
	    {
		    if( disposing )
		    {
			    if (components != null) 
			    {
				    components.Dispose();
			    }
          }
          base.Dispose( disposing );
	    }
        #region InitializeComponent

    /// <summary>
    /// Rows sit at y 0, 26 and 53 for name, text and comment, with the checkbox at 79. The text
    /// field is 355 wide instead of 380 to leave room for the 22-pixel button at x 449.
    /// </summary>
    private void InitializeComponent()
    {
            this.txtComment = new MelveLor.Development.EditControl.EditControl();
            this.lblComment = new System.Windows.Forms.Label();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.btnText = new System.Windows.Forms.Button();
            this.txtText = new MelveLor.Development.EditControl.EditControl();
            this.lblText = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            this.txtComment.LimitMax = 255;
            this.txtComment.Location = new System.Drawing.Point(91, 53);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(380, 20);
            this.txtComment.TabIndex = 6;
            this.txtComment.Text = "txtComment";
            // 
            // lblComment
            // 
            this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblComment.Location = new System.Drawing.Point(1, 53);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(89, 16);
            this.lblComment.TabIndex = 5;
            this.lblComment.Text = "_Kommentar";
            this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEnabled.Location = new System.Drawing.Point(91, 79);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(102, 17);
            this.chkEnabled.TabIndex = 7;
            this.chkEnabled.Text = "_Definition aktiv";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // btnText
            // 
            this.btnText.Image = Gifs.Find;
            this.btnText.Location = new System.Drawing.Point(449, 26);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(22, 21);
            this.btnText.TabIndex = 4;
            this.btnText.Tag = "NO";
            // 
            // txtText
            // 
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.LimitMax = 255;
            this.txtText.Location = new System.Drawing.Point(91, 26);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(355, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "txtText";
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblText.Location = new System.Drawing.Point(1, 27);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(89, 16);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "_Text";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.LimitMax = 255;
            this.txtName.Location = new System.Drawing.Point(91, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(380, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(89, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(473, 95);
            ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion // InitializeComponent
    #endregion // Windows Form Designer generated code
  }
}
