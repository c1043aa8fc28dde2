/*
 * Edits one sub-recipe row on a property page. Setting DataSource loads the row's recipe file name
 * into a text control and its sub-recipe class into a drop-down. It then hooks change handlers
 * that write each edit straight back to the row. Leaving the page calls SaveData, which asks the
 * row to apply its pending changes. The handlers are unhooked before every load and hooked again
 * only after the controls are filled, so loading values does not echo them back into the row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe
{
	/// <summary>
	/// Eigenschaftsdialog für Unterrezepte.
	/// </summary>
	public class SubRecipe : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Constructors and Destructors

		/// <summary>
		/// Row being edited; it is null until DataSource receives a SubRecipeDataRowObject, and the
		/// change handlers are hooked only while it is non-null.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.SubRecipeDataRowObject _recipeDataRow = null;
		private System.Windows.Forms.Button btnFileName;
		private System.Windows.Forms.ComboBox cboSubRecipe;
		private System.Windows.Forms.Label lblSubRecipe;
		private MelveLor.Development.EditControl.EditControl txtFileName;
		private System.Windows.Forms.Label lblFileName;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Dialog zum Bestimmen eines Unterrezeptes
		/// </summary>
		public SubRecipe()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The controls must already exist, so this runs after InitializeComponent.
			CreateEvents();

			// This replaces the button's designer Tag with the file-name control it belongs to.
			InitTagProperties();
		}

		private void CreateEvents()
		{

			btnFileName.Click +=new EventHandler(SelectItem);

		}

		private void DeleteEvents()
		{

			btnFileName.Click -=new EventHandler(SelectItem);

			// This also drops the change handlers, which may still be hooked from the last
			// DataSource load.
			DeleteGridRefreshEvents();
		}

		private void DisposeObjects(bool disposing)
		{

			if (disposing)
			{
				DeleteEvents();
			}
		}


		/// <summary>
		/// Names not in the switch are ignored, and "FileName" disables both the text control and
		/// its button so the pair stays in step.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string control in disableControls)
			{
				switch(control)
				{
					case "FileName":
						this.txtFileName.Enabled = false;
						btnFileName.Enabled = false;
						break;
					case "SubRecipe":
						this.cboSubRecipe.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// This uses the same names as SetControlsDisabled, and "FileName" again covers both the
		/// text control and its button.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string control in InvisibleControls)
			{
				switch(control)
				{
					case "FileName":
						txtFileName.Visible = false;
						btnFileName.Visible = false;
						break;
					case "SubRecipe":
						cboSubRecipe.Visible = false;
						break;
				}
			}

		}

		#endregion

		#region IPropertyDialog Members

		/// <summary>
		/// Text der Hauptgruppe für das Dialogfenster als String
		/// </summary>
		public string Caption
		{
			get { return GetMyText("grpStandard"); }
		}

		/// <summary>
		/// Übergabe eines Objektes der Klasse SubRecipeDataRowObject
		/// </summary>
		public object DataSource
		{
			set
			{
				_recipeDataRow = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.SubRecipeDataRowObject;
				// The handlers are unhooked first so that setting the controls below does not
				// write the values just read back into the row; a null or non-matching value
				// leaves them unhooked.
				DeleteGridRefreshEvents();
				if (_recipeDataRow != null)
				{
					InitMe();

					txtFileName.Value = CGlobal.GetStringValue(_recipeDataRow.VarRecipe);
					// This selects the entry matching the row's SubRecipeID, so the list must
					// already have been filled by InitMe above.
					cboSubRecipe.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboSubRecipe , _recipeDataRow.SubRecipeID);

					CreateGridRefreshEvents();
				}
			}

		}

		/// <summary>
		/// Änderungen in das Datenobjekt SubRecipeDataRowObject schreiben
		/// </summary>
		public void SaveData()
		{
			if (_recipeDataRow != null)
			{
				_recipeDataRow.ApplyChanges();
			}
		}

		#endregion

		#region Properties
		#endregion

		#region Methods

		private void InitMe()
		{
			FillSubRecipes();
		}

		private void InitTagProperties()
		{
			btnFileName.Tag = txtFileName;
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		private void FillSubRecipes()
		{
			// The list is filled only once, so later DataSource loads reuse the items taken from
			// the first row's "Type" configuration.
			if (cboSubRecipe.Items.Count == 0)
			{
				ComboBoxItemString.FillComboBoxEnums(cboSubRecipe , _recipeDataRow.Configuration["Type"].EnumerationValues.ToArray());
			}
		}
		
		private void SelectItem(object sender , EventArgs e)
		{
		}

		/// <summary>
		/// Beim Verlassen der Dialogbox werden die Änderungen gespeichert.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave(System.EventArgs e)
		{
			// Handlers put edits into the row as they happen, but they are applied only when focus
			// leaves this page.
			SaveData();
			
			base.OnLeave(e);
		}

		private void CreateGridRefreshEvents()
		{
			cboSubRecipe.SelectedIndexChanged +=new EventHandler(ComboBoxChanged);

			txtFileName.ValueChanged +=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			cboSubRecipe.SelectedIndexChanged -=new EventHandler(ComboBoxChanged);

			txtFileName.ValueChanged -=new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
		}

		private void TextBoxChanged(object sender , MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl txt = sender as EditControl;
			if(txt != null && txt == txtFileName)
			{
				try
				{
					// If the assignment throws ConstraintException, a message is shown and the
					// control is set back to the value it had before this edit.
					_recipeDataRow.VarRecipe = (string) txt.Value;
				}
				catch (ConstraintException)
				{
					MessageBox.Show(GTH.MessageDefinitionExists((string)txt.Value), GTH.MessageDefinitionExistsCaption);
					txt.Value = (string) e.PreviousValue;
				}
			}
		}

		private void ComboBoxChanged(object sender , EventArgs e)
		{
			ComboBox cbo = sender as ComboBox;
			if(cbo != null && cbo == cboSubRecipe)
			{
				_recipeDataRow.SubRecipeID = ComboBoxItemString.GetComboBoxValue(cbo);
			}
		}
		#endregion

		#region Disposable Support
		
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// When disposing, this unhooks all handlers after the designer components are released
			// and before the base class disposes.
			DisposeObjects(disposing);

			base.Dispose( disposing );
		}
		#endregion

		#region Code generated by Forms Designer
		/// <summary>
		/// Places the sub-recipe drop-down on the top row and the file-name control with its browse
		/// button below it.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnFileName = new System.Windows.Forms.Button();
			this.cboSubRecipe = new System.Windows.Forms.ComboBox();
			this.lblSubRecipe = new System.Windows.Forms.Label();
			this.txtFileName = new MelveLor.Development.EditControl.EditControl();
			this.lblFileName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtFileName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// btnFileName
			// 
			this.btnFileName.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnFileName.Location = new System.Drawing.Point(466, 26);
			this.btnFileName.Name = "btnFileName";
			this.btnFileName.Size = new System.Drawing.Size(22, 22);
			this.btnFileName.TabIndex = 4;
			this.btnFileName.Tag = "NO";
			// 
			// cboSubRecipe
			// 
			this.cboSubRecipe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSubRecipe.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboSubRecipe.FormattingEnabled = true;
			this.cboSubRecipe.Location = new System.Drawing.Point(115, 0);
			this.cboSubRecipe.Name = "cboSubRecipe";
			this.cboSubRecipe.Size = new System.Drawing.Size(373, 21);
			this.cboSubRecipe.TabIndex = 1;
			// 
			// lblSubRecipe
			// 
			this.lblSubRecipe.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSubRecipe.Location = new System.Drawing.Point(1, 1);
			this.lblSubRecipe.Name = "lblSubRecipe";
			this.lblSubRecipe.Size = new System.Drawing.Size(114, 16);
			this.lblSubRecipe.TabIndex = 0;
			this.lblSubRecipe.Text = "_Unterrezeptklasse";
			this.lblSubRecipe.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFileName
			// 
			this.txtFileName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtFileName.LimitMax = 255D;
			this.txtFileName.Location = new System.Drawing.Point(115, 27);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(349, 20);
			this.txtFileName.TabIndex = 3;
			this.txtFileName.Text = "txtFileName";
			// 
			// lblFileName
			// 
			this.lblFileName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFileName.Location = new System.Drawing.Point(1, 27);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(114, 16);
			this.lblFileName.TabIndex = 2;
			this.lblFileName.Text = "_Dateiname";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// SubRecipe
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnFileName);
			this.Controls.Add(this.cboSubRecipe);
			this.Controls.Add(this.lblSubRecipe);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.txtFileName);
			this.Name = "SubRecipe";
			this.Size = new System.Drawing.Size(490, 49);
			((System.ComponentModel.ISupportInitialize)(this.txtFileName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
