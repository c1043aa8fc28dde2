/*
 * Edits the extended settings of one trend row: hysteresis mode and value, maximum, minimum,
 * filter mode and filter depth. Assigning DataSource loads a TrendDataRowObject into the controls
 * and fills the two combo boxes from the trend's configuration enumerations. It then applies
 * property restrictions and attaches handlers that copy every later control change straight into
 * the trend. The constructor attaches a second, permanent set of handlers. Those handlers only
 * switch controls on or off by the selected modes and open the item selection dialog from the find
 * buttons. Leaving the page calls SaveData, which applies the trend's pending changes.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Forms.ProjectProperties;
using MelveLor.Development.Helper;
using MelveLor.Development.PropertyPages.EditDialogs;
using MelveLor.Development.Resourcen;
using MelveLor.Development.Selection;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.DataRecords;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

#endregion

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Trends;

public class Extended : PropertyDialogBase, IPropertyDialog
{
    /// <summary>
    /// Null until DataSource receives a TrendDataRowObject. The write-back handlers use it without
    /// a null check, so they are only attached once it is set.
    /// </summary>
    private TrendDataRowObject _trend;
    private Button btnHysteresis;
    private Button btnMaximum;
    private Button btnMinimum;
    private ComboBox cboFilter;
    private ComboBox cboHysteresisMode;

    /// <summary>
    ///     Erforderliche Designervariable.
    /// </summary>
    private IContainer components;
    private EditControl numFilterDepth;
    private Label lblFilterDepth;
    private Label lblFilterMode;
    private Label lblHysteresisMode;
    private Label lblHysteresis;
    private Label lblMinimum;
    private Label lblMaximum;
    private Seperator sepHysteresisMode;
    private Seperator sepFilter;
    private EditControl txtHysteresis;
    private EditControl txtMaximum;
    private EditControl txtMinimum;

    /// <summary>
    /// InitTagProperties must run after InitializeComponent, because the designer code sets each
    /// find button's Tag to "NO" and this call replaces it with the button's edit control.
    /// </summary>
    public Extended()
    {
        //
        // Erforderlich für die Windows Form-Designerunterstützung
        //
        InitializeComponent();
        InitTagProperties();
        CreateEvents();
    }

    /// <summary>
    /// Only detaches handlers when disposing is true; with false it does nothing.
    /// </summary>
    private void DisposeObjects(bool disposing)
    {
        if (disposing)
        {
            DeleteEvents();
        }
    }

    private void CreateEvents()
    {
        btnMaximum.Click += SelectNumericItem;
        btnMinimum.Click += SelectNumericItem;
        btnHysteresis.Click += SelectNumericItem;
        cboFilter.SelectedIndexChanged += cboFilter_SelectedIndexChanged;
        cboHysteresisMode.SelectedIndexChanged += cboHysteresisMode_SelectedIndexChanged;
    }

    private void DeleteEvents()
    {
        btnMaximum.Click -= SelectNumericItem;
        btnMinimum.Click -= SelectNumericItem;
        btnHysteresis.Click -= SelectNumericItem;
        cboFilter.SelectedIndexChanged -= cboFilter_SelectedIndexChanged;
        cboHysteresisMode.SelectedIndexChanged -= cboHysteresisMode_SelectedIndexChanged;
        // The write-back handlers are detached here as well, so no handler is left pointing at
        // this page.
        DeleteGridRefreshEvents();
    }

    #region IDialog Interface

    public string Caption => GetMyText("grpExtended");

    public object DataSource
    {
        set
        {
            // Any value that is not a TrendDataRowObject becomes null, and the controls then keep
            // their previous contents with write-back left detached.
            _trend = value as TrendDataRowObject;
            // Write-back handlers are detached while the controls are loaded, so filling them
            // from the trend doesn't write the same values back into it. They are attached
            // again at the end of the if block below.
            DeleteGridRefreshEvents();
            if (_trend != null)
            {
                // The combo boxes must hold their items before SelectedIndex is set below,
                // otherwise the looked-up index would have no item to select.
                InitMe();
                txtMaximum.Value = CGlobal.GetStringValue(_trend.Maximum);
                txtMinimum.Value = CGlobal.GetStringValue(_trend.Minimum);

                // Changing the selection here still raises the permanent mode handler, which
                // switches the value fields on or off for the loaded mode. The write-back handler
                // is detached at this point, so the trend is not changed.
                cboHysteresisMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboHysteresisMode, _trend.HysteresisMode);
                txtHysteresis.Value = CGlobal.GetStringValue(_trend.Hysteresis);

                cboFilter.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFilter, _trend.Filter);
                numFilterDepth.Value = _trend.FilterDepth;

                // Runs after the mode handlers have set the enabled states, so whatever the
                // restrictions apply to these controls comes last.
                RestrictionSetParameter();

                CreateGridRefreshEvents();
            }
        }
    }

    public void SaveData()
    {
        // Before any data source is set this does nothing.
        _trend?.ApplyChanges();
    }

    #endregion

    /// <summary>
    /// Only the input controls are affected, not their labels or find buttons, and unknown names
    /// are ignored. A later mode selection can enable txtMaximum, txtMinimum or numFilterDepth
    /// again.
    /// </summary>
    internal void SetControlsDisabled(string[] disableControls)
    {
        foreach (var s in disableControls)
        {
            switch (s)
            {
                case "Maximum":
                    txtMaximum.Enabled = false;
                    break;

                case "Minimum":
                    txtMinimum.Enabled = false;
                    break;

                case "HysteresisMode":
                    cboHysteresisMode.Enabled = false;
                    break;

                case "Filter":
                    cboFilter.Enabled = false;
                    break;

                case "FilterDepth":
                    numFilterDepth.Enabled = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Hides only the input controls; labels and find buttons stay visible, and unknown names are
    /// ignored.
    /// </summary>
    internal void SetControlsInvisible(string[] InvisibleControls)
    {
        foreach (var s in InvisibleControls)
        {
            switch (s)
            {
                case "Maximum":
                    txtMaximum.Visible = false;
                    break;

                case "Minimum":
                    txtMinimum.Visible = false;
                    break;

                case "HysteresisMode":
                    cboHysteresisMode.Visible = false;
                    break;

                case "Filter":
                    cboFilter.Visible = false;
                    break;

                case "FilterDepth":
                    numFilterDepth.Visible = false;
                    break;
            }
        }
    }

    /// <summary>
    /// SelectNumericItem casts each button's Tag to EditControl, so the Tag must point at the field
    /// the button fills.
    /// </summary>
    private void InitTagProperties()
    {
        btnHysteresis.Tag = txtHysteresis;
        btnMaximum.Tag = txtMaximum;
        btnMinimum.Tag = txtMinimum;
    }

    /// <summary>
    ///     Initialisieren der
    /// </summary>
    private void InitMe()
    {
        FillHysteresisMode();
        FillFilter();
    }

    private void FillHysteresisMode()
    {
        // Filled only while the list is empty, so loading a second trend keeps the items taken
        // from the first trend's configuration.
        if (cboHysteresisMode.Items.Count == 0)
        {
            ComboBoxItemInt32.FillComboBoxEnums(cboHysteresisMode, _trend.Configuration["HysteresisMode"].EnumerationValues.ToArray());
        }
    }

    private void FillFilter()
    {
        if (cboFilter.Items.Count == 0)
        {
            ComboBoxItemInt32.FillComboBoxEnums(cboFilter, _trend.Configuration["Filter"].EnumerationValues.ToArray());
        }
    }

    private string GetMyText(string name)
    {
        return GetText(name);
    }

    /// <summary>
    /// Everything is disabled first, then re-enabled by mode. Value 0 enables only hysteresis and
    /// its button. Value 1 enables maximum and minimum with their buttons. Any other value leaves
    /// all six disabled.
    /// </summary>
    private void cboHysteresisMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        txtHysteresis.Enabled = false;
        txtMaximum.Enabled = false;
        txtMinimum.Enabled = false;
        btnHysteresis.Enabled = false;
        btnMaximum.Enabled = false;
        btnMinimum.Enabled = false;

        if (ComboBoxItemInt32.GetComboBoxValue(cboHysteresisMode) == 0)
        {
            txtHysteresis.Enabled = true;
            btnHysteresis.Enabled = true;
        }
        else if (ComboBoxItemInt32.GetComboBoxValue(cboHysteresisMode) == 1)
        {
            txtMaximum.Enabled = true;
            txtMinimum.Enabled = true;
            btnMaximum.Enabled = true;
            btnMinimum.Enabled = true;
        }
    }

    private void cboFilter_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Filter value 0 disables the depth field; every other value enables it.
        if (ComboBoxItemInt32.GetComboBoxValue(cboFilter) == 0) numFilterDepth.Enabled = false;
        else numFilterDepth.Enabled = true;
    }

    private void SelectNumericItem(object sender, EventArgs e)
    {
        var _btn = (Button)sender;

        if (_btn != null & _btn.Tag != null)
        {
            var txtBox = (EditControl)_btn.Tag;

            // The filter depends on the project type, the trend's system and node types, and the
            // parameter name of the pressed button.
            var dialogFilter =
                ItemSelectionDialogFilter.GetFilter(_trend.Project.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Variable, _trend.SystemType, _trend.NodeType, true, GetClipboardName(_btn));
            // Without a matching filter, the fallback offers unsigned 8, 16 and 32 bit, float and
            // enumerator items.
            if (dialogFilter == null)
            {
                dialogFilter = new ItemSelectionDialogSettings();
                dialogFilter.ItemDataTypeFilter = ItemDataTypeFilter.Unsigned8 | ItemDataTypeFilter.Unsigned16 | ItemDataTypeFilter.Unsigned32
                                                  | ItemDataTypeFilter.Float | ItemDataTypeFilter.Float | ItemDataTypeFilter.Enumerator;
            }

            // The dialog opens with the field's current text as the preselected item.
            dialogFilter.Item = (string)txtBox.Value;

            var settings = CommonDialogs.SelectItem(_trend.Project.Communicator, dialogFilter);

            // A null result leaves the field unchanged. Otherwise the new item goes into the
            // field, and the field's ValueChanged handler copies it into the trend while
            // write-back is attached.
            if (settings != null)
            {
                txtBox.Value = settings.Item;
            }
        }
    }

    /// <summary>
    /// Returns the same parameter names that RestrictionSetParameter uses for the three item
    /// fields. Any other button gives an empty string.
    /// </summary>
    private string GetClipboardName(Button btn)
    {
        var clipboardName = "";

        if (btn == btnMinimum)
        {
            clipboardName = "ItemMinimum";
        }
        else if (btn == btnMaximum)
        {
            clipboardName = "ItemMaximum";
        }
        else if (btn == btnHysteresis)
        {
            clipboardName = "ItemHysteresis";
        }

        return clipboardName;
    }

    /// <summary>
    ///     Überladene bzw. Ersetzte Funktion
    /// </summary>
    /// <param name="e">Der Event-Parameter,</param>
    protected override void OnLeave(EventArgs e)
    {
        // SaveData runs before the base call, so the trend's changes are applied as the page loses
        // focus.
        SaveData();
        base.OnLeave(e);
    }

    #region Refresh-Grid Bei Änderung des Wertes

    /// <summary>
    /// Must be paired with DeleteGridRefreshEvents. DataSource detaches first on every assignment,
    /// so repeated assignments do not stack handlers that would write the same value twice.
    /// </summary>
    private void CreateGridRefreshEvents()
    {
        cboFilter.SelectedIndexChanged += ComboBoxChanged;
        cboHysteresisMode.SelectedIndexChanged += ComboBoxChanged;

        txtHysteresis.ValueChanged += TextBoxChanged;
        txtMaximum.ValueChanged += TextBoxChanged;
        txtMinimum.ValueChanged += TextBoxChanged;
        numFilterDepth.ValueChanged += TextBoxChanged;

        txtMaximum.KeyUp += TxtItem_KeyUp;
        txtMinimum.KeyUp += TxtItem_KeyUp;
        txtHysteresis.KeyUp += TxtItem_KeyUp;
    }

    private void DeleteGridRefreshEvents()
    {
        cboFilter.SelectedIndexChanged -= ComboBoxChanged;
        cboHysteresisMode.SelectedIndexChanged -= ComboBoxChanged;

        txtHysteresis.ValueChanged -= TextBoxChanged;
        txtMaximum.ValueChanged -= TextBoxChanged;
        txtMinimum.ValueChanged -= TextBoxChanged;
        numFilterDepth.ValueChanged -= TextBoxChanged;

        txtMaximum.KeyUp -= TxtItem_KeyUp;
        txtMinimum.KeyUp -= TxtItem_KeyUp;
        txtHysteresis.KeyUp -= TxtItem_KeyUp;
    }

    /// <summary>
    /// The three item fields are stored as the raw string in Value. Filter depth is converted to a
    /// number with CGlobal.GetNumericValue before it is stored.
    /// </summary>
    private void TextBoxChanged(object sender, ValueChangedEventArgs e)
    {
        var txt = sender as EditControl;
        if (txt != null)
        {
            if (txt == txtHysteresis)
            {
                _trend.Hysteresis = (string)txt.Value;
                return;
            }

            if (txt == txtMaximum)
            {
                _trend.Maximum = (string)txt.Value;
                return;
            }

            if (txt == txtMinimum)
            {
                _trend.Minimum = (string)txt.Value;
                return;
            }

            if (txt == numFilterDepth)
                _trend.FilterDepth = CGlobal.GetNumericValue(txt.Value, 0);
        }
    }

    /// <summary>
    /// Stores the integer value of the selected item, not its index, in the matching trend
    /// property.
    /// </summary>
    private void ComboBoxChanged(object sender, EventArgs e)
    {
        var cbo = sender as ComboBox;
        if (cbo != null)
        {
            if (cbo == cboFilter)
            {
                _trend.Filter = ComboBoxItemInt32.GetComboBoxValue(cbo);
                return;
            }

            if (cbo == cboHysteresisMode)
                _trend.HysteresisMode = ComboBoxItemInt32.GetComboBoxValue(cbo);
        }
    }

    private void TxtItem_KeyUp(object sender, KeyEventArgs e)
    {
        // Hands the key event and the current trend to Global.GoToVariable for each of the three
        // item fields.
        Global.GoToVariable(sender, e, _trend);
    }

    #endregion

    #region Eigenschaftseinschränkungen

    /// <summary>
    /// Without a restriction helper, no restrictions are applied. Each control group is keyed by
    /// the same parameter name used for the item selection filter.
    /// </summary>
    private void RestrictionSetParameter()
    {
        var restrictionHelper = RestrictionHelper.GetRestrictionHelper(_trend.Project.Communicator);
        if (restrictionHelper != null)
        {
            SetRestrictionControls(restrictionHelper, new Control[] { cboHysteresisMode }, "HysteresisMode");
            SetRestrictionControls(restrictionHelper, new Control[] { txtHysteresis, btnHysteresis }, "ItemHysteresis");
            SetRestrictionControls(restrictionHelper, new Control[] { txtMaximum, btnMaximum }, "ItemMaximum");
            SetRestrictionControls(restrictionHelper, new Control[] { txtMinimum, btnMinimum }, "ItemMinimum");
            SetRestrictionControls(restrictionHelper, new Control[] { cboFilter }, "Filter");
            SetRestrictionControls(restrictionHelper, new Control[] { numFilterDepth }, "FilterDepth");
        }
    }

    private void SetRestrictionControls(RestrictionHelper restrictionHelper, Control[] controls, string clipboardName)
    {
        // The lookup always uses the Runtime system type and the NamedMomentaryTrend node type,
        // not the trend's own SystemType and NodeType used for the selection filter.
        Global.SetControlsRestrictions(restrictionHelper?.GetItemParameter(SystemTypes.Runtime, NodeTypes.NamedMomentaryTrend, clipboardName), controls, _trend);
    }

    #endregion

    #region Vom Komponenten-Designer generierter Code

    /// <summary>
    ///     Die aktuell verwendeten Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only the designer container is disposed here; the event handlers are detached by
        // DisposeObjects.
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    ///     Erforderliche Methode für die Designerunterstützung.
    ///     Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
        lblFilterDepth = new Label();
        cboFilter = new ComboBox();
        lblFilterMode = new Label();
        cboHysteresisMode = new ComboBox();
        lblHysteresisMode = new Label();
        txtHysteresis = new EditControl();
        btnHysteresis = new Button();
        lblHysteresis = new Label();
        txtMinimum = new EditControl();
        btnMinimum = new Button();
        lblMinimum = new Label();
        txtMaximum = new EditControl();
        btnMaximum = new Button();
        lblMaximum = new Label();
        numFilterDepth = new EditControl();
        sepHysteresisMode = new Seperator();
        sepFilter = new Seperator();
        ((ISupportInitialize)txtHysteresis).BeginInit();
        ((ISupportInitialize)txtMinimum).BeginInit();
        ((ISupportInitialize)txtMaximum).BeginInit();
        ((ISupportInitialize)numFilterDepth).BeginInit();
        ((ISupportInitialize)this).BeginInit();
        SuspendLayout();
        // 
        // lblFilterDepth
        // 
        lblFilterDepth.ForeColor = SystemColors.ControlText;
        lblFilterDepth.Location = new Point(402, 155);
        lblFilterDepth.Name = "lblFilterDepth";
        lblFilterDepth.Size = new Size(98, 16);
        lblFilterDepth.TabIndex = 15;
        lblFilterDepth.Text = "_Filtertiefe";
        lblFilterDepth.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cboFilter
        // 
        cboFilter.DropDownStyle = ComboBoxStyle.DropDownList;
        cboFilter.ForeColor = SystemColors.ControlText;
        cboFilter.FormattingEnabled = true;
        cboFilter.Location = new Point(143, 153);
        cboFilter.Name = "cboFilter";
        cboFilter.Size = new Size(252, 21);
        cboFilter.TabIndex = 14;
        // 
        // lblFilterMode
        // 
        lblFilterMode.ForeColor = SystemColors.ControlText;
        lblFilterMode.Location = new Point(28, 156);
        lblFilterMode.Name = "lblFilterMode";
        lblFilterMode.Size = new Size(113, 16);
        lblFilterMode.TabIndex = 13;
        lblFilterMode.Text = "_Modus";
        lblFilterMode.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cboHysteresisMode
        // 
        cboHysteresisMode.DropDownStyle = ComboBoxStyle.DropDownList;
        cboHysteresisMode.ForeColor = SystemColors.ControlText;
        cboHysteresisMode.FormattingEnabled = true;
        cboHysteresisMode.Location = new Point(143, 22);
        cboHysteresisMode.Name = "cboHysteresisMode";
        cboHysteresisMode.Size = new Size(423, 21);
        cboHysteresisMode.TabIndex = 2;
        // 
        // lblHysteresisMode
        // 
        lblHysteresisMode.ForeColor = SystemColors.ControlText;
        lblHysteresisMode.Location = new Point(28, 23);
        lblHysteresisMode.Name = "lblHysteresisMode";
        lblHysteresisMode.Size = new Size(113, 16);
        lblHysteresisMode.TabIndex = 1;
        lblHysteresisMode.Text = "_Modus";
        lblHysteresisMode.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtHysteresis
        // 
        txtHysteresis.LimitMax = 255D;
        txtHysteresis.Location = new Point(143, 49);
        txtHysteresis.Name = "txtHysteresis";
        txtHysteresis.Size = new Size(423, 20);
        txtHysteresis.TabIndex = 4;
        txtHysteresis.Text = "txtHysteresis";
        // 
        // btnHysteresis
        // 
        btnHysteresis.Image = Gifs.Find;
        btnHysteresis.Location = new Point(570, 48);
        btnHysteresis.Name = "btnHysteresis";
        btnHysteresis.Size = new Size(22, 21);
        btnHysteresis.TabIndex = 5;
        btnHysteresis.Tag = "NO";
        // 
        // lblHysteresis
        // 
        lblHysteresis.ForeColor = SystemColors.ControlText;
        lblHysteresis.Location = new Point(28, 50);
        lblHysteresis.Name = "lblHysteresis";
        lblHysteresis.Size = new Size(113, 16);
        lblHysteresis.TabIndex = 3;
        lblHysteresis.Text = "_Hysterese";
        lblHysteresis.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtMinimum
        // 
        txtMinimum.LimitMax = 255D;
        txtMinimum.Location = new Point(143, 101);
        txtMinimum.Name = "txtMinimum";
        txtMinimum.Size = new Size(423, 20);
        txtMinimum.TabIndex = 10;
        txtMinimum.Text = "txtMinimum";
        // 
        // btnMinimum
        // 
        btnMinimum.Image = Gifs.Find;
        btnMinimum.Location = new Point(570, 100);
        btnMinimum.Name = "btnMinimum";
        btnMinimum.Size = new Size(22, 21);
        btnMinimum.TabIndex = 11;
        btnMinimum.Tag = "NO";
        // 
        // lblMinimum
        // 
        lblMinimum.ForeColor = SystemColors.ControlText;
        lblMinimum.Location = new Point(28, 102);
        lblMinimum.Name = "lblMinimum";
        lblMinimum.Size = new Size(113, 16);
        lblMinimum.TabIndex = 9;
        lblMinimum.Text = "_Minimum";
        lblMinimum.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtMaximum
        // 
        txtMaximum.LimitMax = 255D;
        txtMaximum.Location = new Point(143, 75);
        txtMaximum.Name = "txtMaximum";
        txtMaximum.Size = new Size(423, 20);
        txtMaximum.TabIndex = 7;
        txtMaximum.Text = "txtMaximum";
        // 
        // btnMaximum
        // 
        btnMaximum.Image = Gifs.Find;
        btnMaximum.Location = new Point(570, 74);
        btnMaximum.Name = "btnMaximum";
        btnMaximum.Size = new Size(22, 21);
        btnMaximum.TabIndex = 8;
        btnMaximum.Tag = "NO";
        // 
        // lblMaximum
        // 
        lblMaximum.ForeColor = SystemColors.ControlText;
        lblMaximum.Location = new Point(28, 77);
        lblMaximum.Name = "lblMaximum";
        lblMaximum.Size = new Size(113, 16);
        lblMaximum.TabIndex = 6;
        lblMaximum.Text = "_Maximum";
        lblMaximum.TextAlign = ContentAlignment.MiddleRight;
        // 
        // numFilterDepth
        // 
        numFilterDepth.DataType = DataTypes.UInteger4;
        numFilterDepth.LimitCheck = LimitCheckMode.Check;
        numFilterDepth.LimitMax = 2147483647D;
        numFilterDepth.Location = new Point(502, 153);
        numFilterDepth.Name = "numFilterDepth";
        numFilterDepth.Size = new Size(64, 20);
        numFilterDepth.TabIndex = 16;
        numFilterDepth.Text = "numFilterDepth";
        // 
        // sepHysteresisMode
        // 
        sepHysteresisMode.Location = new Point(8, 3);
        sepHysteresisMode.Name = "sepHysteresisMode";
        sepHysteresisMode.Size = new Size(584, 13);
        sepHysteresisMode.TabIndex = 0;
        sepHysteresisMode.Text = "_HysteresisMode";
        // 
        // sepFilter
        // 
        sepFilter.Location = new Point(8, 134);
        sepFilter.Name = "sepFilter";
        sepFilter.Size = new Size(584, 13);
        sepFilter.TabIndex = 12;
        sepFilter.Text = "_Filter";
        // 
        // Extended
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(sepHysteresisMode);
        Controls.Add(sepFilter);
        Controls.Add(numFilterDepth);
        Controls.Add(cboFilter);
        Controls.Add(cboHysteresisMode);
        Controls.Add(txtHysteresis);
        Controls.Add(btnHysteresis);
        Controls.Add(txtMinimum);
        Controls.Add(btnMinimum);
        Controls.Add(txtMaximum);
        Controls.Add(btnMaximum);
        Controls.Add(lblHysteresisMode);
        Controls.Add(lblHysteresis);
        Controls.Add(lblMinimum);
        Controls.Add(lblMaximum);
        Controls.Add(lblFilterDepth);
        Controls.Add(lblFilterMode);
        Name = "Extended";
        Size = new Size(610, 180);
        ((ISupportInitialize)txtHysteresis).EndInit();
        ((ISupportInitialize)txtMinimum).EndInit();
        ((ISupportInitialize)txtMaximum).EndInit();
        ((ISupportInitialize)numFilterDepth).EndInit();
        ((ISupportInitialize)this).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
