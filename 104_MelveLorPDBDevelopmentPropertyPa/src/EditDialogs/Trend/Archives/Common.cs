/*
 * A WinForms property page that edits the general fields of an archive node: name, localized text
 * with its parameter names, comment and an active flag. Assigning DataSource detaches the change
 * handlers, fills the controls from the node, applies restrictions and then reattaches the
 * handlers, so filling the controls does not write back into the node. Each change handler writes
 * straight into the node; name and text are validated first and restored to the previous value
 * when rejected. SaveData commits the node through ApplyChanges, and it also runs when the page
 * loses focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development.Provider;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Archives
{
public class Common : PropertyDialogBase, IPropertyDialog
{
    #region Fields, Properties

    #region -> Fields

    /// <summary>
    /// Node being edited, set only through DataSource; SaveData does nothing while it is null.
    /// </summary>
    private ArchiveNode _archiveNode;

    #endregion

    #region -> Properties

    #region - (IPropertyDialog Members)

    public string Caption
    {
        get
        {
            // The caption is the localized text with the key "grpStandard", fetched through the
            // base class.
            return GetMyText("grpStandard");
        }
    }

    public object DataSource
    {
        set
        {
            // The `as` cast turns any value that is not an ArchiveNode into null; the handlers are
            // still detached, so the previous node receives no more edits, while the controls keep
            // showing its values.
            _archiveNode = value as ArchiveNode;
            // Detaching first keeps the assignments below from firing TextBoxChanged and rerunning
            // validation. It also prevents duplicate subscriptions, because
            // CreateGridRefreshEvents runs on every assignment; removing a handler that is not
            // subscribed has no effect.
            DeleteGridRefreshEvents();
            if (_archiveNode != null)
            {
                InitMe();

                txtName.Value = CGlobal.GetStringValue(_archiveNode.Name);
                txtComment.Value = CGlobal.GetStringValue(_archiveNode.Comment);
                txtText.Value = CGlobal.GetStringValue(_archiveNode.LocalizedText);
                txtText.ParamNames = CGlobal.GetStringValue(_archiveNode.ParamNames);

                chkEnabled.Checked = _archiveNode.DefinitionActive;

                // Restrictions are applied after the values are loaded and before the handlers
                // come back.
                RestrictionSetParameter();

                CreateGridRefreshEvents();
            }
        }
    }

    #endregion

    #endregion

    #endregion

    #region Constructors

    public Common()
    {
        InitializeComponent();
        this.InitTagProperties();

        CreateEvents();
    }

    /// <summary>
    /// Recognised keys are "Name", "Comment", "Text" and "Enabled"; unknown keys are ignored. For
    /// example, {"Name", "Foo"} disables only txtName. "Text" disables the text box but not
    /// btnText, and labels are never touched.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
        foreach (string controlName in disableControls)
        {
            switch (controlName)
            {
                case "Name":
                    txtName.Enabled = false;
                    break;
                case "Comment":
                    txtComment.Enabled = false;
                    break;
                case "Text":
                    txtText.Enabled = false;
                    break;
                case "Enabled":
                    chkEnabled.Enabled = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the same keys as SetControlsDisabled but hides the controls, so the matching labels
    /// stay visible.
    /// </summary>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
        foreach (string controlName in InvisibleControls)
        {
            switch (controlName)
            {
                case "Name":
                    txtName.Visible = false;
                    break;
                case "Comment":
                    txtComment.Visible = false;
                    break;
                case "Text":
                    txtText.Visible = false;
                    break;
                case "Enabled":
                    chkEnabled.Visible = false;
                    break;
            }
        }
    }

    #endregion

    #region Methods

    #region -> Offline: DisposeObjects ()

    ///	<summary>
    ///	Objekte die nicht im RaldeRen-Container liegen müssen hier disposed werden.
    ///	</summary>
    private void DisposeObjects( bool disposing )
    {
        // Handlers are detached only when disposing is true.
        if (disposing)
        {
            DeleteEvents();
        }
    }

    #endregion

    #region -> Offline: CreateEvents ()

    private void CreateEvents()
    {
        // The button handler is attached once for the lifetime of the page, unlike the value
        // handlers, which are reattached for each node.
        btnText.Click += new EventHandler(SelectText);
    }

    #endregion

    #region -> Offline: DeleteEvents ()

    private void DeleteEvents()
    {
        btnText.Click -= new EventHandler(SelectText);

        DeleteGridRefreshEvents();
    }

    #endregion

    #region -> Offline: SaveData ()

    /// <summary>
    /// Commits the edits that the change handlers have already written into the node.
    /// </summary>
    public void SaveData()
    {
        if (_archiveNode != null)
        {
            _archiveNode.ApplyChanges();
        }
    }

    #endregion

    #region -> Offline: InitTagProperties ()

    private void InitTagProperties()
    {
        // Replaces the designer's string Tag with the text box itself; the button is what
        // SelectText passes on to Global.SelectText.
        btnText.Tag = txtText;
    }

    #endregion

    #region -> Offline: GetMyText ()

    string GetMyText(string name)
    {
        return base.GetText(name);
    }

    #endregion

    #region -> Offline: InitMe ()

    /// <summary>
    /// InitMe Prozedur
    /// </summary>
    private void InitMe()
    {
    }

    #endregion

    #region -> Offline: SelectText ()

    private void SelectText(object sender, EventArgs e)
    {
        // The node's current parameter names are passed in together with the button.
        Global.SelectTextResult selectTextResult = Global.SelectText((Button)sender, _archiveNode.Project.Communicator, _archiveNode.ParamNames);

        // A null result leaves both the text and the parameter names unchanged. Setting
        // txtText.Value can fire TextBoxChanged, which validates the text and writes it to
        // LocalizedText.
        if (selectTextResult != null)
        {
            txtText.Value = selectTextResult.Text;
            _archiveNode.ParamNames = selectTextResult.TextAttachedParameterInfos;
        }
    }

    #endregion

    #region -> Offline: OnLeave ()

    protected override void OnLeave(EventArgs e)
    {
        // Committing on leave means that switching to another page keeps the edits already written
        // to the node.
        SaveData();

        base.OnLeave(e);
    }

    #region -> Offline: CreateGridRefreshEvents ()

    private void CreateGridRefreshEvents()
    {
        // Must stay paired line for line with DeleteGridRefreshEvents so that every handler added
        // here is removed again.
        txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        txtText.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        chkEnabled.CheckedChanged += new EventHandler(CheckBoxChanged);
        txtText.KeyUp += new KeyEventHandler(TxtText_KeyUp);
    }

    #endregion

    #region -> Offline: DeleteGridRefreshEvents ()

    private void DeleteGridRefreshEvents()
    {
        txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        txtText.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
        chkEnabled.CheckedChanged -= new EventHandler(CheckBoxChanged);
        txtText.KeyUp -= new KeyEventHandler(TxtText_KeyUp);
    }

    #endregion

    #region -> Offline: TextBoxChanged ()

    /// <summary>
    /// Prozedur für alle Textboxen
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e"></param>
    private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
    {
        MelveLor.Development.EditControl.EditControl textBox = sender as MelveLor.Development.EditControl.EditControl;

        if (textBox == null)
        {
            return;
        }
        // Name changes are checked by Global.IsInputAllowed against the node's table, and a
        // rejected value is put back from e.PreviousValue.
        if (textBox == txtName)
        {
            try
            {
                if (Global.IsInputAllowed("Name", _archiveNode.Table, textBox.Value, true))
                {
                    _archiveNode.Name = (string) textBox.Value;
                }
                else
                {
                    textBox.Value = (string) e.PreviousValue;
                }
            }
            catch (ConstraintException)
            {
                // System.Data raises ConstraintException for constraint violations such as a
                // duplicate key. The message shows the rejected name, and the previous name is
                // restored.
                MessageBox.Show(GTH.MessageDefinitionExists((string) textBox.Value), GTH.MessageDefinitionExistsCaption);
                textBox.Value = (string) e.PreviousValue;
            }
        }
        else if (textBox == txtText)
        {
            // Text goes through the same validation as the name, but a ConstraintException is not
            // caught here.
            if (Global.IsInputAllowed("Text", _archiveNode.Table, textBox.Value, true))
            {
                _archiveNode.LocalizedText = (string) textBox.Value;
            }
            else
            {
                textBox.Value = (string) e.PreviousValue;
            }
        }
        else if (textBox == txtComment)
        {
            // Comments are stored without validation.
            _archiveNode.Comment = (string) textBox.Value;
        }
    }

    #endregion

    #region -> Offline: CheckBoxChanged ()

    private void CheckBoxChanged(object sender, EventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;

        if (checkBox != null)
        {
            // Only chkEnabled is handled; any other checkbox sender is ignored.
            if (checkBox == chkEnabled)
            {
                _archiveNode.DefinitionActive = checkBox.Checked;
            }
        }
    }

    #endregion

    private void TxtText_KeyUp(object sender, KeyEventArgs e)
    {
        // Every key release in the text box is passed on with the node's current name, text and
        // parameter names; what a key does is decided inside Global.GoToText.
        Global.GoToText(e, _archiveNode, _archiveNode.Name, _archiveNode.LocalizedText, _archiveNode.ParamNames);
    }

    #endregion

    #region -> Offline: RestrictionSetParameter ()

    private void RestrictionSetParameter()
    {
        // When no helper is returned, no restrictions are applied and the controls stay as they
        // are. The name box is never included in these groups.
        RestrictionHelper restrictionHelper = RestrictionHelper.GetRestrictionHelper(_archiveNode.Project.Communicator);

        if (restrictionHelper != null)
        {
            // The "Text" group covers both the text box and its picker button.
            SetRestrictionControls
            (
                restrictionHelper,
                new Control[] {txtText, btnText},
                "Text"
            );

            SetRestrictionControls
            (
                restrictionHelper,
                new Control[] {txtComment},
                "Comment"
            );

            SetRestrictionControls
            (
                restrictionHelper,
                new Control[] {chkEnabled},
                "Enabled"
            );
        }
    }

    private void SetRestrictionControls(RestrictionHelper restrictionHelper, Control[] controls, string clipboardName)
    {
        // The group name is looked up together with a fixed system type and node type. With a null
        // helper, the `?.` passes null as the group parameter.
        Global.SetControlsRestrictions
        (
            restrictionHelper?.GetGroupParameter
            (
                SystemTypes.visiPROConfig, NodeTypes.visiPROConfArchive, clipboardName
            ),
            controls,
            _archiveNode
        );
    }

    #endregion

    #endregion

    #region -> Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only the designer container is disposed here, before the base class releases the control
        // itself.
        if (disposing)
        {
            if (components != null)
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
        this.txtComment.LimitMax = 255D;
        this.txtComment.Location = new System.Drawing.Point(91, 54);
        this.txtComment.Name = "txtComment";
        this.txtComment.Size = new System.Drawing.Size(473, 20);
        this.txtComment.TabIndex = 6;
        this.txtComment.Text = "txtComment";
        // 
        // lblComment
        // 
        this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblComment.Location = new System.Drawing.Point(1, 54);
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
        this.btnText.Image = MelveLor.PDB.Development.PropertyPages.Gifs.Find;
        this.btnText.Location = new System.Drawing.Point(570, 27);
        this.btnText.Name = "btnText";
        this.btnText.Size = new System.Drawing.Size(22, 21);
        this.btnText.TabIndex = 4;
        this.btnText.Tag = "NO";
        // 
        // txtText
        // 
        this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
        this.txtText.LimitMax = 255D;
        this.txtText.Location = new System.Drawing.Point(91, 27);
        this.txtText.Name = "txtText";
        this.txtText.Size = new System.Drawing.Size(473, 20);
        this.txtText.TabIndex = 3;
        this.txtText.Text = "txtText";
        // 
        // lblText
        // 
        this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
        this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblText.Location = new System.Drawing.Point(1, 28);
        this.lblText.Name = "lblText";
        this.lblText.Size = new System.Drawing.Size(89, 16);
        this.lblText.TabIndex = 2;
        this.lblText.Text = "_Text";
        this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // txtName
        // 
        this.txtName.LimitMax = 255D;
        this.txtName.Location = new System.Drawing.Point(91, 0);
        this.txtName.Name = "txtName";
        this.txtName.Size = new System.Drawing.Size(473, 20);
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
        this.Size = new System.Drawing.Size(598, 98);
        ((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    #region Variablendeklaration
    private IContainer components;
    private MelveLor.Development.EditControl.EditControl txtName;
    private MelveLor.Development.EditControl.EditControl txtText;
    private MelveLor.Development.EditControl.EditControl txtComment;
    private Label lblComment;
    private CheckBox chkEnabled;
    private Button btnText;
    private Label lblText;
    private Label lblName;
    #endregion
}
}
