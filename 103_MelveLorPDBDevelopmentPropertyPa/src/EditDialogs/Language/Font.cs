/*
 * Edits one font definition held by a FontDataRowObject: its name, font family, size and four
 * style flags, shown in a live preview. Two sets of handlers share the same control events. Those
 * from CreateEvents rebuild the preview on any font, size or style change and stay attached for
 * the control's life. The grid-refresh handlers write each edit straight into the bound object,
 * and DataSource detaches them while it loads values into the controls, so loading doesn't echo
 * back as edits. SaveData, run from OnLeave, commits the object's pending edits through
 * ApplyChanges, and Dispose detaches both handler sets.
 */
#pragma warning disable 1591
using CGlobal = MelveLor.Development.CGlobal;
using MelveLor.Development;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Language
{
	public class Font : PropertyDialogBase, IPropertyDialog
	{
        /// <summary>
        /// Bound data row; stays null until DataSource receives a FontDataRowObject, and every
        /// grid-refresh handler writes into it.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.FontDataRowObject _font = null;
        private System.ComponentModel.IContainer components;
        private CheckBox chkUnderline;
        private System.Windows.Forms.Label lblFontname;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.CheckBox chkStrikeOut;
        private System.Windows.Forms.CheckBox chkBold;
        private System.Windows.Forms.CheckBox chkItalic;
        private MelveLor.Development.EditControl.EditControl txtPreview;
        private MelveLor.Development.EditControl.EditControl txtSize;
        private System.Windows.Forms.ComboBox cboFontname;
        private System.Windows.Forms.Label lblPreview;
        private MelveLor.Development.EditControl.EditControl txtName;
        private System.Windows.Forms.Label lblName;

		/// <summary>
		/// Only the preview handlers are wired here; the write-back handlers are attached later,
		/// each time a data source is assigned.
		/// </summary>
		public Font()
		{
            InitializeComponent();
			CreateEvents();
		}

		private void CreateEvents()
		{
            cboFontname.SelectedIndexChanged += new System.EventHandler(this.cboFontname_SelectedIndexChanged);
            txtSize.TextChanged += new System.EventHandler(this.txtSize_TextChanged);
            chkBold.CheckedChanged += new System.EventHandler(this.FontPropertyChanged);
            chkItalic.CheckedChanged += new System.EventHandler(this.FontPropertyChanged);
            chkStrikeOut.CheckedChanged += new System.EventHandler(this.FontPropertyChanged);
            chkUnderline.CheckedChanged += new System.EventHandler(this.FontPropertyChanged);
		}

        /// <summary>
        /// Unsubscribing with a fresh delegate works because delegates compare equal by target and
        /// method; this also removes the write-back handlers, so disposal leaves no handler writing
        /// into _font.
        /// </summary>
        private void DeleteEvents()
        {
            cboFontname.SelectedIndexChanged -= new System.EventHandler(this.cboFontname_SelectedIndexChanged);
            txtSize.TextChanged -= new System.EventHandler(this.txtSize_TextChanged);
            chkBold.CheckedChanged -= new System.EventHandler(this.FontPropertyChanged);
            chkItalic.CheckedChanged -= new System.EventHandler(this.FontPropertyChanged);
            chkStrikeOut.CheckedChanged -= new System.EventHandler(this.FontPropertyChanged);
            chkUnderline.CheckedChanged -= new System.EventHandler(this.FontPropertyChanged);

            DeleteGridRefreshEvents();
		}

		private void DisposeObjects(bool disposing)
		{
			if(disposing)
			{
				DeleteEvents();
			}
		}

		#region Mouse- / Menuclick Events

		/// <summary>
		/// Matching is exact and case-sensitive, names outside the switch are ignored, and the name
		/// box can't be disabled this way.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string control in disableControls)
			{
				switch (control)
				{
				case "Fontname":
					cboFontname.Enabled = false;
					break;
				case "Size":
					txtSize.Enabled = false;
					break;
				case "Bold":
					chkBold.Enabled = false;
					break;
				case "Italic":
					chkItalic.Enabled = false;
					break;
				case "StrikeOut":
					chkStrikeOut.Enabled = false;
					break;
				case "Underline":
					this.chkUnderline.Enabled = false;
					break;
				}
			}
		}

        /// <summary>
        /// Setzt ggf. Controls in diesem PDB auf Visible = false
        /// </summary>
        internal void SetControlsInvisible( string[] InvisibleControls)
        {
           // Uses the same names as SetControlsDisabled; only the input control is hidden, so
           // lblFontname and lblSize stay visible.
           foreach(string control in InvisibleControls)
            {
                switch (control)
                {

                case "Fontname":
                    cboFontname.Visible = false;
                    break;

                case "Size":
                    txtSize.Visible = false;
                    break;

				case "Bold":
					chkBold.Visible = false;
					break;

                case "Italic":
                    chkItalic.Visible = false;
                    break;

                case "StrikeOut":
                    chkStrikeOut.Visible = false;
                    break;

                case "Underline":
                    chkUnderline.Visible = false;
                    break;

                }

            }
        }

        #endregion
        #region EventHandling

        #endregion
        #region Property

        public string Caption
		{
			get
			{
				// The caption comes from the base class's text lookup under the key grpStandard.
				return GetMyText("grpStandard");
			}
		}

		public object DataSource
		{
			set
			{
                // A value of any other type leaves _font null and skips loading entirely.
                _font = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.FontDataRowObject;
				if(_font != null)
				{
                    // Detach the write-back handlers first, so filling the controls below doesn't
                    // write the values straight back into _font, and so CreateGridRefreshEvents
                    // can't attach them twice when DataSource is set again.
                    DeleteGridRefreshEvents();
					// The font list is filled before cboFontname.Text is set, so the stored name
					// has items to match against.
					InitMe();

                    txtName.Value = CGlobal.GetStringValue(_font.Name);
                    txtSize.Value = _font.Size;
                    // These assignments still fire the preview handlers from CreateEvents, so the
                    // preview follows the loaded values.
                    cboFontname.Text = _font.FontName;
                    chkBold.Checked = _font.Bold;
                    chkItalic.Checked = _font.Italic;
                    chkStrikeOut.Checked = _font.Strikethrough;
                    chkUnderline.Checked = _font.Underline;

                    CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if(_font != null)
			{
                _font.ApplyChanges();
			}
		}

		#endregion
		#region Init Controls
		
		private void InitMe()
		{
            FillFonts();
		}

		private void InitTagProperties()
		{
		}

        /// <summary>
        /// Fonts aus dem TPP holten und unsortiert in die combobox aufnehmen
        /// </summary>
        private void FillFonts()
        {
            // holen Enumerationswerte
            if (cboFontname.Items.Count == 0)
            {
                // Runs only while the combo is empty, so a second DataSource assignment doesn't
                // add the names again; the names come from the FontName entry of the bound
                // object's configuration.
                foreach (MelveLor.PDB.Collections.EnumerationValue enumValue in _font.Configuration["FontName"].EnumerationValues.ToArray())
				{
                    cboFontname.Items.Add(enumValue.DisplayValue);
				}
			}
        }

        #endregion
        #region Attribute

        #endregion
        #region Methods

        /// <summary>
        /// Builds the preview font from the current control state, not from _font.
        /// </summary>
        private void Preview()
        {
			// Vorschau
            try
            {
				System.Drawing.FontStyle fontStyle;
				// Regular is zero, so each checked box just ORs in its flag; for example, Bold and
				// Underline checked give Bold | Underline.
				fontStyle = System.Drawing.FontStyle.Regular;
				if ( this.chkBold.Checked)
				{
					fontStyle = fontStyle | System.Drawing.FontStyle.Bold;
				}
				if ( this.chkItalic.Checked)
				{
					fontStyle = fontStyle | System.Drawing.FontStyle.Italic;
				}
				if ( this.chkUnderline.Checked)
				{
					fontStyle = fontStyle | System.Drawing.FontStyle.Underline;
				}
				if ( this.chkStrikeOut.Checked)
				{
					fontStyle = fontStyle | System.Drawing.FontStyle.Strikeout;
				}
				// 8.25 is passed to CGlobal.GetNumericValue as the default size; a size of zero or
				// less makes the Font constructor throw ArgumentException, and the empty catch
				// then keeps the previous preview font.
				this.txtPreview.Font = new System.Drawing.Font(this.cboFontname.Text, CGlobal.GetNumericValue(this.txtSize.Text, 8.25F), fontStyle);
			}
			catch (Exception)
			{
			}
		}
		#endregion
		#region Overrides
		private string GetMyText(string name)
		{
			return GetText( name);
		}

		private void cboFontname_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Preview();
		}

		private void FontPropertyChanged(object sender, System.EventArgs e)
		{
			Preview();
		}

		private void txtSize_TextChanged(object sender, System.EventArgs e)
		{
			Preview();
		}
		/// <summary>
		/// Leaving the control commits pending edits, so switching away keeps changes without a
		/// separate save step.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave (e);
		}

		/// <summary>
		/// These run alongside the preview handlers on the same events, so one check-box click both
		/// refreshes the preview and sets the matching flag on _font.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
            chkBold.CheckedChanged += new System.EventHandler(CheckBoxChanged);
            chkItalic.CheckedChanged += new System.EventHandler(CheckBoxChanged);
            chkStrikeOut.CheckedChanged += new System.EventHandler(CheckBoxChanged);
            chkUnderline.CheckedChanged += new System.EventHandler(CheckBoxChanged);

            cboFontname.SelectedIndexChanged += new System.EventHandler(ComboBoxChanged);

            txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            // txtPreview is wired here too, but TextBoxChanged has no branch for it, so preview
            // text edits never reach _font.
            txtPreview.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtSize.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
            chkBold.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
            chkItalic.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
            chkStrikeOut.CheckedChanged -= new System.EventHandler(CheckBoxChanged);
            chkUnderline.CheckedChanged -= new System.EventHandler(CheckBoxChanged);

            cboFontname.SelectedIndexChanged -= new System.EventHandler(ComboBoxChanged);

            txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtPreview.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            txtSize.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

 		/// <summary>
 		/// Identifies the sender by reference and returns after the first match.
 		/// </summary>
 		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl control = sender as MelveLor.Development.EditControl.EditControl;
			if(control != null) 
			{
                if (control == txtSize)
				{
                    // Size is converted through GetNumericValue with 8.25 as the default; apart
                    // from the control's own limit of 500 it isn't checked here.
                    _font.Size =  MelveLor.Development.CGlobal.GetNumericValue(control.Value, 8.25); 
					return;
				}
                if (control == txtName) // Name
				{
					try
					{
                        if(Global.IsInputAllowed("Name", _font.Table, control.Value, true)) // true = Bei Eingabe auf das 1. Mal ist Row.Name=DBNull und GetActualRow().Name ist vorhanden
                        {
                            _font.Name = control.Value as string;
						}
						else
						{
							// A rejected name resets the box to the previous value, so _font keeps
							// its old name.
							control.Value=e.PreviousValue as string;
						}
					}
					catch(ConstraintException) 
					{
						// A ConstraintException from the check or from the Name assignment shows a
						// message and also restores the previous text.
						MessageBox.Show(GTH.MessageDefinitionExists(control.Value as string), GTH.MessageDefinitionExistsCaption);
						control.Value=e.PreviousValue as string;
					}
					return;
				}
			}
		}

        /// <summary>
        /// Maps each style box to its property on _font; the strike-out box maps to Strikethrough.
        /// </summary>
        private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox box = sender as CheckBox;
			if(box != null) 
			{
                if (box == chkBold)
				{
                    _font.Bold = box.Checked;
					return;
				}
                if (box == chkItalic)
				{
                    _font.Italic = box.Checked;
					return;
				}
                if (box == chkStrikeOut)
				{
                    _font.Strikethrough = box.Checked;
					return;
				}
                if (box == chkUnderline)
				{
                    _font.Underline = box.Checked;
					return;
				}
			}
		}

		private void ComboBoxChanged(object sender, System.EventArgs e)
		{
			ComboBox box = sender as ComboBox;
			if(box != null) 
			{
                if (box == cboFontname)
				{
                    // Stores the combo's text, not its index, as the font name.
                    _font.FontName = box.Text;
					return;
				}
			}
		}

        /// <summary>
        /// Designer components are disposed first, then DisposeObjects detaches the handlers, then
        /// the base runs; with disposing false only the base call does anything.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		/// <summary>
		/// txtSize accepts floats up to 500 with OutputOutOfRange limit checking, and cboFontname
		/// is a DropDownList, so a name can only be picked from the list FillFonts builds.
		/// </summary>
		private void InitializeComponent()
		{
            this.cboFontname = new System.Windows.Forms.ComboBox();
            this.txtSize = new MelveLor.Development.EditControl.EditControl();
            this.chkUnderline = new System.Windows.Forms.CheckBox();
            this.lblFontname = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.chkStrikeOut = new System.Windows.Forms.CheckBox();
            this.chkBold = new System.Windows.Forms.CheckBox();
            this.chkItalic = new System.Windows.Forms.CheckBox();
            this.txtPreview = new MelveLor.Development.EditControl.EditControl();
            this.lblPreview = new System.Windows.Forms.Label();
            this.txtName = new MelveLor.Development.EditControl.EditControl();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboFontname
            // 
            this.cboFontname.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFontname.FormattingEnabled = true;
            this.cboFontname.Location = new System.Drawing.Point(67, 26);
            this.cboFontname.Name = "cboFontname";
            this.cboFontname.Size = new System.Drawing.Size(322, 21);
            this.cboFontname.TabIndex = 3;
            // 
            // txtSize
            // 
            this.txtSize.DataType = MelveLor.Development.EditControl.DataTypes.Float;
            this.txtSize.Format = MelveLor.Development.EditControl.Format.Default_decimal;
            this.txtSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.OutputOutOfRange;
            this.txtSize.LimitMax = 500D;
            this.txtSize.Location = new System.Drawing.Point(67, 53);
            this.txtSize.Name = "txtSize";
            this.txtSize.Size = new System.Drawing.Size(322, 20);
            this.txtSize.TabIndex = 5;
            this.txtSize.Text = "txtSize";
            // 
            // chkUnderline
            // 
            this.chkUnderline.AutoSize = true;
            this.chkUnderline.Location = new System.Drawing.Point(67, 139);
            this.chkUnderline.Name = "chkUnderline";
            this.chkUnderline.Size = new System.Drawing.Size(77, 17);
            this.chkUnderline.TabIndex = 9;
            this.chkUnderline.Text = "_Underline";
            this.chkUnderline.UseVisualStyleBackColor = true;
            // 
            // lblFontname
            // 
            this.lblFontname.Location = new System.Drawing.Point(1, 28);
            this.lblFontname.Name = "lblFontname";
            this.lblFontname.Size = new System.Drawing.Size(65, 16);
            this.lblFontname.TabIndex = 2;
            this.lblFontname.Text = "_Fontname";
            this.lblFontname.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSize
            // 
            this.lblSize.Location = new System.Drawing.Point(1, 54);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(65, 16);
            this.lblSize.TabIndex = 4;
            this.lblSize.Text = "_Size";
            this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkStrikeOut
            // 
            this.chkStrikeOut.AutoSize = true;
            this.chkStrikeOut.Location = new System.Drawing.Point(67, 99);
            this.chkStrikeOut.Name = "chkStrikeOut";
            this.chkStrikeOut.Size = new System.Drawing.Size(76, 17);
            this.chkStrikeOut.TabIndex = 7;
            this.chkStrikeOut.Text = "_StrikeOut";
            this.chkStrikeOut.UseVisualStyleBackColor = true;
            // 
            // chkBold
            // 
            this.chkBold.AutoSize = true;
            this.chkBold.Location = new System.Drawing.Point(67, 79);
            this.chkBold.Name = "chkBold";
            this.chkBold.Size = new System.Drawing.Size(53, 17);
            this.chkBold.TabIndex = 6;
            this.chkBold.Text = "_Bold";
            this.chkBold.UseVisualStyleBackColor = true;
            // 
            // chkItalic
            // 
            this.chkItalic.AutoSize = true;
            this.chkItalic.Location = new System.Drawing.Point(67, 119);
            this.chkItalic.Name = "chkItalic";
            this.chkItalic.Size = new System.Drawing.Size(54, 17);
            this.chkItalic.TabIndex = 8;
            this.chkItalic.Text = "_Italic";
            this.chkItalic.UseVisualStyleBackColor = true;
            // 
            // txtPreview
            // 
            this.txtPreview.BackColor = System.Drawing.SystemColors.Window;
            this.txtPreview.LimitMax = 255D;
            this.txtPreview.Location = new System.Drawing.Point(67, 161);
            this.txtPreview.Name = "txtPreview";
            this.txtPreview.Size = new System.Drawing.Size(322, 20);
            this.txtPreview.TabIndex = 11;
            this.txtPreview.Text = "txtPreview";
            // 
            // lblPreview
            // 
            this.lblPreview.Location = new System.Drawing.Point(1, 162);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(65, 16);
            this.lblPreview.TabIndex = 10;
            this.lblPreview.Text = "_Vorschau";
            this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtName.LimitMax = 255D;
            this.txtName.Location = new System.Drawing.Point(67, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(324, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "txtName";
            // 
            // lblName
            // 
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(1, 1);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(65, 16);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "_Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Font
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblPreview);
            this.Controls.Add(this.cboFontname);
            this.Controls.Add(this.txtSize);
            this.Controls.Add(this.chkUnderline);
            this.Controls.Add(this.txtPreview);
            this.Controls.Add(this.lblFontname);
            this.Controls.Add(this.chkItalic);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.chkBold);
            this.Controls.Add(this.chkStrikeOut);
            this.Name = "Font";
            this.Size = new System.Drawing.Size(391, 208);
            ((System.ComponentModel.ISupportInitialize)(this.txtSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
		#region Properties

		#endregion
		#region "Exportierte Objekte"

		#endregion
		#region "Schnittstellen-Methoden aus Basisklassen" 
		#endregion
	}
}
#pragma warning restore 1591
