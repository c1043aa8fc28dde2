/*
 * Edits the display settings of one trend row object: the curve draw mode, line color and width,
 * the display minimum and maximum, and the upper and lower tolerance values with their colors.
 * Assigning DataSource first detaches the change handlers, fills the draw-mode list from the row's
 * configuration, loads every value into its editor and only then reattaches the handlers, so
 * loading never writes back into the row. After that, each edit is written at once to the row
 * object. SaveData, which also runs whenever focus leaves the control, calls ApplyChanges on the
 * row. Callers can disable or hide single editors by passing key strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using C1.Win.C1FlexGrid;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Trends
{
    public class Display : PropertyDialogBase, IPropertyDialog
	{
		private const string mcsResourceName = "EditDialogs.Trend.Resources.Trend";

		/// <summary>
		/// The row being edited. It is null when DataSource receives anything that is not a
		/// TrendDataRowObject; the handlers then stay detached, because they use this field without
		/// a null check, and SaveData does nothing.
		/// </summary>
		private TrendDataRowObject _trend;

		private System.ComponentModel.IContainer components;
		private EditControl numDisplayMinimum;
		private EditControl numDisplayMaximum;
		private EditControl numToleranzeUpper;
		private EditControl numPenWidth;
		private EditControl numToleranzeLower;
		private ColorPicker colColor;
		private ColorPicker colToleranzeLowerColor;
		private ColorPicker colToleranzeUpperColor;
		private ComboBox cboCurveMode;
		private Label lblCurveMode;
		private Label lblColor;
		private Label lblDisplayMinimum;
		private Label lblDisplayMaximum;
		private Label lblPenWidth;
		private Label lblToleranzeLower;
		private Label lblToleranzeUpper;
		private Label lblToleranzeUpperColor;
		private Label lblToleranzeLowerColor;

		#region Propertys
		public string Caption
		{
			// The caption text is looked up by the key grpDisplay through GetText rather than
			// stored on the control.
			get { return GetText("grpDisplay"); }
		}

		public object DataSource
		{
			set
			{
				_trend = value as TrendDataRowObject;
				// Handlers are removed before anything else. Otherwise loading the values below
				// would fire them and write into the new row, and a second assignment would attach
				// them twice. Removing a handler that is not attached has no effect, so this is
				// harmless on the first call.
				DeleteGridRefreshEvents();

				if (_trend != null)
				{
					// The combo items must exist before the stored draw mode can be turned into a
					// selected index on the next line.
					this.InitMe();
					cboCurveMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboCurveMode, _trend.VDrawMode);

					numPenWidth.Value = _trend.VLineWidth;
					numDisplayMaximum.Value = _trend.VMax;
					numDisplayMinimum.Value = _trend.VMin;
					// Colors are kept on the row as Win32 integers in 0x00BBGGRR order; for
					// example, 255 converts to pure red here, and ColorChanged converts back with
					// ToWin32.
					colColor.Value = ColorTranslator.FromWin32(_trend.VLineColor);

					numToleranzeUpper.Value = _trend.VUpper;
					numToleranzeLower.Value = _trend.VLower;
					colToleranzeUpperColor.Value = ColorTranslator.FromWin32(_trend.VUpperColor);
					colToleranzeLowerColor.Value = ColorTranslator.FromWin32(_trend.VLowerColor);

					// Reattached only after all nine editors hold the row's values, so from now on
					// only user edits reach the row.
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Changes made through the handlers are committed by the row's ApplyChanges.
		/// </summary>
		public void SaveData()
		{
			if (_trend != null)
				_trend.ApplyChanges();
		}

		#endregion

        #region Designer vordefinierte Styles verändern

        /// <summary>
        /// Keys are compared case-sensitively, and unknown keys are ignored. Only the editor is
        /// disabled; its label stays as it is.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string Control in disableControls)
            {
                switch (Control)
                {
                    case "DisplayMaximum":
                        numDisplayMaximum.Enabled = false;
                        break;
                    case "DisplayMinimum":
                        numDisplayMinimum.Enabled = false;
                        break;
                    case "Color":
                        colColor.Enabled = false;
                        break;
                    case "PenWidth":
                        numPenWidth.Enabled = false;
                        break;
                    case "CurveMode":
                        cboCurveMode.Enabled = false;
                        break;
                    case "VUpper":
                        numToleranzeUpper.Enabled = false;
                        break;                    
                    case "VLower":
                        numToleranzeLower.Enabled = false;
                        break;
                    case "VUpperColor":
                        colToleranzeUpperColor.Enabled = false;
                        break;
                    case "VLowerColor":
                        colToleranzeLowerColor.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same keys as SetControlsDisabled. Only the editor is hidden, so its label stays
        /// visible unless the caller hides it separately.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string Control in InvisibleControls)
            {
                switch (Control)
                {
                    case "DisplayMaximum":
                        numDisplayMaximum.Visible = false;
                        break;
                    case "DisplayMinimum":
                        numDisplayMinimum.Visible = false;
                        break;
                    case "Color":
                        colColor.Visible = false;
                        break;
                    case "PenWidth":
                        numPenWidth.Visible = false;
                        break;
                    case "CurveMode":
                        cboCurveMode.Visible = false;
                        break;
                    case "VUpper":
                        numToleranzeUpper.Visible = false;
                        break;
                    case "VLower":
                        numToleranzeLower.Visible = false;
                        break;
                    case "VUpperColor":
                        colToleranzeUpperColor.Visible = false;
                        break;
                    case "VLowerColor":
                        colToleranzeLowerColor.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region Constructor

        public Display()
		{
			InitializeComponent();
		}

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
				this.DeleteEvents();
		}

		private void CreateEvents()
		{

		}

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}
		#endregion

	    #region Private Methods
	    private void InitMe()
	    {
            FillCurveModus();
	    }

	    /// <summary>
	    /// The items are the enumeration values of the row configuration's VDrawMode entry. This
	    /// needs a non-null _trend, which the DataSource setter ensures before calling InitMe.
	    /// </summary>
	    private void FillCurveModus()
	    {
            ComboBoxItemInt32.FillComboBoxEnums(cboCurveMode, _trend.Configuration["VDrawMode"].EnumerationValues.ToArray());
	    }

	    /// <summary>
	    /// Saving happens before the base class raises Leave, so Leave handlers already see the
	    /// committed row.
	    /// </summary>
	    protected override void OnLeave(EventArgs e)
	    {
	        SaveData();
	        base.OnLeave(e);
	    }
        #endregion

        #region Refresh Grid Events

        /// <summary>
        /// Numeric editors, the combo and the color pickers each share one handler per kind; the
        /// handler tells the controls apart by reference.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            numDisplayMaximum.ValueChanged += TextBoxChanged;
            numDisplayMinimum.ValueChanged += TextBoxChanged;
            numToleranzeLower.ValueChanged += TextBoxChanged;
            numToleranzeUpper.ValueChanged += TextBoxChanged;
            numPenWidth.ValueChanged += TextBoxChanged;

            cboCurveMode.SelectedIndexChanged += ComboBoxChanged;

            colColor.ColorChanged += ColorChanged;
            colToleranzeLowerColor.ColorChanged += ColorChanged;
            colToleranzeUpperColor.ColorChanged += ColorChanged;
        }

        private void DeleteGridRefreshEvents()
        {
            numDisplayMaximum.ValueChanged -= TextBoxChanged;
            numDisplayMinimum.ValueChanged -= TextBoxChanged;
            numToleranzeLower.ValueChanged -= TextBoxChanged;
            numToleranzeUpper.ValueChanged -= TextBoxChanged;
            numPenWidth.ValueChanged -= TextBoxChanged;

            cboCurveMode.SelectedIndexChanged -= ComboBoxChanged;

            colColor.ColorChanged -= ColorChanged;
            colToleranzeLowerColor.ColorChanged -= ColorChanged; 
            colToleranzeUpperColor.ColorChanged -= ColorChanged; 
        }

        /// <summary>
        /// Each numeric editor maps to one row property. The second argument to GetNumericValue is
        /// 0d for the four double fields and 0 for the integer pen width, matching each property's
        /// type. A sender that matches none of the editors changes nothing.
        /// </summary>
        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl tb = sender as EditControl;
            if (tb != null)
            {
                if (tb == numDisplayMaximum)
                {
                    _trend.VMax = CGlobal.GetNumericValue(tb.Value, 0d);
                }
                else if (tb == numDisplayMinimum)
                {
                    _trend.VMin = CGlobal.GetNumericValue(tb.Value, 0d);
                }
                else if (tb == numToleranzeLower)
                {
                    _trend.VLower = CGlobal.GetNumericValue(tb.Value, 0d);
                }
                else if (tb == numToleranzeUpper)
                {
                    _trend.VUpper = CGlobal.GetNumericValue(tb.Value, 0d);
                }
                else if (tb == numPenWidth)
                {
                    _trend.VLineWidth = CGlobal.GetNumericValue(tb.Value, 0);
                }
            }
        }

        /// <summary>
        /// Uses separate ifs rather than else-if, but a sender can match at most one picker, so at
        /// most one row color changes per event.
        /// </summary>
        private void ColorChanged(object sender, EventArgs e)
        {
            ColorPicker tb = sender as ColorPicker;
            if (tb != null)
            {
                if (tb == colColor)
                {
                    _trend.VLineColor = ColorTranslator.ToWin32(tb.Value);
                }
                if (tb == colToleranzeLowerColor)
                {
                    _trend.VLowerColor = ColorTranslator.ToWin32(tb.Value);
                }
                if (tb == colToleranzeUpperColor)
                {
                    _trend.VUpperColor = ColorTranslator.ToWin32(tb.Value);
                }
            }
        }

        /// <summary>
        /// The selected item's integer value, not its index, is written back as the draw mode.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (comboBox == cboCurveMode)
                {
                    _trend.VDrawMode = ComboBoxItemInt32.GetComboBoxValue(comboBox);
                }
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two columns: the curve settings with editors at x 102 and the tolerance
        /// settings with editors at x 420. The four value editors are doubles limited to the full
        /// double range. The pen width editor is Int32, capped at int.MaxValue, with no minimum set
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboCurveMode = new ComboBox();
            this.lblCurveMode = new Label();
            this.numDisplayMinimum = new EditControl();
            this.lblColor = new Label();
            this.lblDisplayMinimum = new Label();
            this.numDisplayMaximum = new EditControl();
            this.lblDisplayMaximum = new Label();
            this.lblPenWidth = new Label();
            this.numToleranzeLower = new EditControl();
            this.lblToleranzeLower = new Label();
            this.numToleranzeUpper = new EditControl();
            this.lblToleranzeUpper = new Label();
            this.lblToleranzeUpperColor = new Label();
            this.lblToleranzeLowerColor = new Label();
            this.numPenWidth = new EditControl();
            this.colToleranzeLowerColor = new ColorPicker();
            this.colToleranzeUpperColor = new ColorPicker();
            this.colColor = new ColorPicker();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayMinimum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayMaximum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numToleranzeLower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numToleranzeUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPenWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboCurveMode
            // 
            this.cboCurveMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboCurveMode.ForeColor = SystemColors.ControlText;
            this.cboCurveMode.FormattingEnabled = true;
            this.cboCurveMode.Location = new Point(102, 0);
            this.cboCurveMode.Name = "cboCurveMode";
            this.cboCurveMode.Size = new Size(149, 21);
            this.cboCurveMode.TabIndex = 1;
            // 
            // lblCurveMode
            // 
            this.lblCurveMode.ForeColor = SystemColors.ControlText;
            this.lblCurveMode.Location = new Point(3, 2);
            this.lblCurveMode.Name = "lblCurveMode";
            this.lblCurveMode.Size = new Size(99, 16);
            this.lblCurveMode.TabIndex = 0;
            this.lblCurveMode.Text = "_Kurvenmodus";
            this.lblCurveMode.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numDisplayMinimum
            // 
            this.numDisplayMinimum.DataType = DataTypes.Double;
            this.numDisplayMinimum.ForeColor = SystemColors.WindowText;
            this.numDisplayMinimum.Format = Format.Number;
            this.numDisplayMinimum.LimitCheck = LimitCheckMode.Limits;
            this.numDisplayMinimum.LimitMax = double.MaxValue;
            this.numDisplayMinimum.LimitMin = double.MinValue;
            this.numDisplayMinimum.Location = new Point(102, 104);
            this.numDisplayMinimum.Name = "numDisplayMinimum";
            this.numDisplayMinimum.Size = new Size(149, 20);
            this.numDisplayMinimum.TabIndex = 9;
            this.numDisplayMinimum.Text = "numDisplayMinimum";
            // 
            // lblColor
            // 
            this.lblColor.ForeColor = SystemColors.ControlText;
            this.lblColor.Location = new Point(3, 28);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new Size(99, 16);
            this.lblColor.TabIndex = 2;
            this.lblColor.Text = "_Kurvenfarbe";
            this.lblColor.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblDisplayMinimum
            // 
            this.lblDisplayMinimum.ForeColor = SystemColors.ControlText;
            this.lblDisplayMinimum.Location = new Point(3, 105);
            this.lblDisplayMinimum.Name = "lblDisplayMinimum";
            this.lblDisplayMinimum.Size = new Size(99, 16);
            this.lblDisplayMinimum.TabIndex = 8;
            this.lblDisplayMinimum.Text = "_Minimum";
            this.lblDisplayMinimum.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numDisplayMaximum
            // 
            this.numDisplayMaximum.DataType = DataTypes.Double;
            this.numDisplayMaximum.ForeColor = SystemColors.WindowText;
            this.numDisplayMaximum.Format = Format.Number;
            this.numDisplayMaximum.LimitCheck = LimitCheckMode.Limits;
            this.numDisplayMaximum.LimitMax = double.MaxValue;
            this.numDisplayMaximum.LimitMin = double.MinValue;
            this.numDisplayMaximum.Location = new Point(102, 79);
            this.numDisplayMaximum.Name = "numDisplayMaximum";
            this.numDisplayMaximum.Size = new Size(149, 20);
            this.numDisplayMaximum.TabIndex = 7;
            this.numDisplayMaximum.Text = "numDisplayMaximum";
            // 
            // lblDisplayMaximum
            // 
            this.lblDisplayMaximum.ForeColor = SystemColors.ControlText;
            this.lblDisplayMaximum.Location = new Point(3, 80);
            this.lblDisplayMaximum.Name = "lblDisplayMaximum";
            this.lblDisplayMaximum.Size = new Size(99, 16);
            this.lblDisplayMaximum.TabIndex = 6;
            this.lblDisplayMaximum.Text = "_Maximum";
            this.lblDisplayMaximum.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPenWidth
            // 
            this.lblPenWidth.ForeColor = SystemColors.ControlText;
            this.lblPenWidth.Location = new Point(3, 55);
            this.lblPenWidth.Name = "lblPenWidth";
            this.lblPenWidth.Size = new Size(99, 16);
            this.lblPenWidth.TabIndex = 4;
            this.lblPenWidth.Text = "_Kurvenstärke";
            this.lblPenWidth.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numToleranzeLower
            // 
            this.numToleranzeLower.DataType = DataTypes.Double;
            this.numToleranzeLower.ForeColor = SystemColors.WindowText;
            this.numToleranzeLower.Format = Format.Number;
            this.numToleranzeLower.LimitCheck = LimitCheckMode.Limits;
            this.numToleranzeLower.LimitMax = double.MaxValue;
            this.numToleranzeLower.LimitMin = double.MinValue;
            this.numToleranzeLower.Location = new Point(420, 28);
            this.numToleranzeLower.Name = "numToleranzeLower";
            this.numToleranzeLower.Size = new Size(149, 20);
            this.numToleranzeLower.TabIndex = 15;
            this.numToleranzeLower.Text = "numToleranzeLower";
            // 
            // lblToleranzeLower
            // 
            this.lblToleranzeLower.ForeColor = SystemColors.ControlText;
            this.lblToleranzeLower.Location = new Point(271, 29);
            this.lblToleranzeLower.Name = "lblToleranzeLower";
            this.lblToleranzeLower.Size = new Size(149, 16);
            this.lblToleranzeLower.TabIndex = 14;
            this.lblToleranzeLower.Text = "_Unteres Toleranzband";
            this.lblToleranzeLower.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numToleranzeUpper
            // 
            this.numToleranzeUpper.DataType = DataTypes.Double;
            this.numToleranzeUpper.ForeColor = SystemColors.WindowText;
            this.numToleranzeUpper.Format = Format.Number;
            this.numToleranzeUpper.LimitCheck = LimitCheckMode.Limits;
            this.numToleranzeUpper.LimitMax = double.MaxValue;
            this.numToleranzeUpper.LimitMin = double.MinValue;
            this.numToleranzeUpper.Location = new Point(420, 3);
            this.numToleranzeUpper.Name = "numToleranzeUpper";
            this.numToleranzeUpper.Size = new Size(149, 20);
            this.numToleranzeUpper.TabIndex = 13;
            this.numToleranzeUpper.Text = "numToleranzeUpper";
            // 
            // lblToleranzeUpper
            // 
            this.lblToleranzeUpper.ForeColor = SystemColors.ControlText;
            this.lblToleranzeUpper.Location = new Point(271, 4);
            this.lblToleranzeUpper.Name = "lblToleranzeUpper";
            this.lblToleranzeUpper.Size = new Size(149, 16);
            this.lblToleranzeUpper.TabIndex = 12;
            this.lblToleranzeUpper.Text = "_Oberes Toleranzband ";
            this.lblToleranzeUpper.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblToleranzeUpperColor
            // 
            this.lblToleranzeUpperColor.ForeColor = SystemColors.ControlText;
            this.lblToleranzeUpperColor.Location = new Point(271, 85);
            this.lblToleranzeUpperColor.Name = "lblToleranzeUpperColor";
            this.lblToleranzeUpperColor.Size = new Size(149, 16);
            this.lblToleranzeUpperColor.TabIndex = 18;
            this.lblToleranzeUpperColor.Text = "_Farbe unteres Toleranzband";
            this.lblToleranzeUpperColor.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblToleranzeLowerColor
            // 
            this.lblToleranzeLowerColor.ForeColor = SystemColors.ControlText;
            this.lblToleranzeLowerColor.Location = new Point(271, 56);
            this.lblToleranzeLowerColor.Name = "lblToleranzeLowerColor";
            this.lblToleranzeLowerColor.Size = new Size(149, 16);
            this.lblToleranzeLowerColor.TabIndex = 16;
            this.lblToleranzeLowerColor.Text = "_Farbe oberes Toleranzband";
            this.lblToleranzeLowerColor.TextAlign = ContentAlignment.MiddleRight;
            // 
            // numPenWidth
            // 
            this.numPenWidth.DataType = DataTypes.Int32;
            this.numPenWidth.LimitCheck = LimitCheckMode.Limits;
            this.numPenWidth.LimitMax = 2147483647D;
            this.numPenWidth.Location = new Point(102, 54);
            this.numPenWidth.Name = "numPenWidth";
            this.numPenWidth.Size = new Size(149, 20);
            this.numPenWidth.TabIndex = 5;
            this.numPenWidth.Text = "numPenWidth";
            // 
            // colToleranzeLowerColor
            // 
            this.colToleranzeLowerColor.Location = new Point(420, 54);
            this.colToleranzeLowerColor.Name = "colToleranzeLowerColor";
            this.colToleranzeLowerColor.Size = new Size(149, 23);
            this.colToleranzeLowerColor.TabIndex = 17;
            this.colToleranzeLowerColor.Value = Color.Empty;
            // 
            // colToleranzeUpperColor
            // 
            this.colToleranzeUpperColor.Location = new Point(420, 83);
            this.colToleranzeUpperColor.Name = "colToleranzeUpperColor";
            this.colToleranzeUpperColor.Size = new Size(149, 23);
            this.colToleranzeUpperColor.TabIndex = 19;
            this.colToleranzeUpperColor.Value = Color.Empty;
            // 
            // colColor
            // 
            this.colColor.Location = new Point(102, 26);
            this.colColor.Name = "colColor";
            this.colColor.Size = new Size(149, 23);
            this.colColor.TabIndex = 3;
            this.colColor.Value = Color.Empty;
            // 
            // Display
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.numPenWidth);
            this.Controls.Add(this.colToleranzeLowerColor);
            this.Controls.Add(this.lblToleranzeLowerColor);
            this.Controls.Add(this.colToleranzeUpperColor);
            this.Controls.Add(this.lblToleranzeUpperColor);
            this.Controls.Add(this.numToleranzeLower);
            this.Controls.Add(this.lblToleranzeLower);
            this.Controls.Add(this.numToleranzeUpper);
            this.Controls.Add(this.lblToleranzeUpper);
            this.Controls.Add(this.colColor);
            this.Controls.Add(this.cboCurveMode);
            this.Controls.Add(this.lblCurveMode);
            this.Controls.Add(this.numDisplayMinimum);
            this.Controls.Add(this.lblColor);
            this.Controls.Add(this.lblDisplayMinimum);
            this.Controls.Add(this.numDisplayMaximum);
            this.Controls.Add(this.lblDisplayMaximum);
            this.Controls.Add(this.lblPenWidth);
            this.Name = "Display";
            this.Size = new Size(569, 129);
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayMinimum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayMaximum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numToleranzeLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numToleranzeUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPenWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
	}
}
