/*
 * A property dialog page that edits a single value, the file path of a trend configuration node.
 * Setting DataSource loads the node's FilePath into the edit control and applies project
 * restrictions to whether the field is editable. Only then does it attach the ValueChanged handler
 * that writes each later edit straight back into the node. Leaving the page commits the node's
 * changes through SaveData, and disposing detaches the handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend
{
	public class Configuration : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{

		// ******************************** members ******************************** 

		private const string mcsResourceName = "EditDialogs.Trend.Resources.Archive";
        /// <summary>
        /// Null until DataSource receives a TrendConfigurationNode, and set back to null whenever
        /// any other object is assigned.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendConfigurationNode _configNode = null;
        private System.Windows.Forms.Label lblFilePath;
        private MelveLor.Development.EditControl.EditControl txtFilePath;
        private System.ComponentModel.IContainer components = null;


		// ******************************** constructor ******************************** 

        public Configuration()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			CreateEvents();
		}

        internal void SetControlsDisabled(string[] disableControls)
        {
            // Only the name "FilePath" is recognized here; any other name is ignored without
            // error.
            foreach (string controlName in disableControls)
            {
                switch (controlName)
                {
                    case "FilePath":
                        this.txtFilePath.Enabled = false;
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            // Matches names the same way as SetControlsDisabled, but hides the field instead of
            // disabling it.
            foreach (string controlName in InvisibleControls)
            {
                switch (controlName)
                {
                    case "FilePath":
                        this.txtFilePath.Visible = false;
                        break;
                }
            }
        }
		

		// ******************************** private methods ******************************** 

		private void DisposeObjects(bool disposing)
		{		
			if (disposing)
			{
                DeleteEvents();
			}
		}

		#region events
		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
			// The file-path handler is the only value handler this page attaches, so removing it
			// is all the event cleanup needed.
			DeleteGridRefreshEvents();
		}
		#endregion

		// ******************************** Clean up any resources being used. ******************************** 

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ){
				components.Dispose();
			}
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		// ******************************** properties ******************************** 

		public string Caption
		{
			// The caption is read through the base class text lookup under the key "grpStandard".
			get{return this.GetText("grpStandard");}
		}

		public object DataSource
		{
			set
			{
                this._configNode = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendConfigurationNode;
				// Handlers are detached before the field is loaded, so filling txtFilePath does
				// not write the value back into the node as an edit. Detaching first also keeps
				// repeated assignments from stacking handlers.
				DeleteGridRefreshEvents();
				if (this._configNode != null)
				{
					this.txtFilePath.Value = (string) MelveLor.Development.CGlobal.GetStringValue(this._configNode.FilePath);

					// Runs after the value is loaded and before the handler is attached again, so
					// a restriction applies to the freshly loaded field.
					this.RestrictionSetParameter();
									
					CreateGridRefreshEvents();
				}
			}
		}

		// ******************************** public methods ******************************** 

        public void SaveData()
		{
            // Throws if DataSource was never given a TrendConfigurationNode; OnLeave calls this
            // method only while a node is loaded.
            this._configNode.ApplyChanges();
		}

		#region events
		private void CreateGridRefreshEvents()
		{
			this.txtFilePath.ValueChanged += new ValueChangedEventHandler(this.TextBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.txtFilePath.ValueChanged -= new ValueChangedEventHandler(this.TextBoxChanged);
		}

		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl c = sender as MelveLor.Development.EditControl.EditControl;

			// Events from any control other than txtFilePath are skipped. The write needs
			// _configNode, which is set whenever this handler is attached, because DataSource
			// attaches it only for a loaded node.
			if ((c != null) && (c == this.txtFilePath))
                this._configNode.FilePath = (string) c.Value;
		}
		#endregion

		protected override void OnLeave(EventArgs e)
		{
			// The null check is needed because SaveData dereferences the node.
			if (this._configNode != null)
				this.SaveData();
			base.OnLeave(e);
		}

		#region restrictions
		private void RestrictionSetParameter()
		{
            RestrictionHelper helper = RestrictionHelper.GetRestrictionHelper(this._configNode.Project.Communicator);
			// Restrictions can only disable the field. A field already disabled, for example by
			// SetControlsDisabled, stays disabled, and without a helper the state is left as it
			// is.
			if ((helper != null) && this.txtFilePath.Enabled)
				this.txtFilePath.Enabled = helper.IsGroupParamterEnabled(SystemTypes.VWPDB, NodeTypes.Trealtrend, "FilePath");
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtFilePath = new MelveLor.Development.EditControl.EditControl();
			this.lblFilePath = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtFilePath
			// 
			this.txtFilePath.LimitMax = 255;
			this.txtFilePath.Location = new System.Drawing.Point(92, 3);
			this.txtFilePath.Name = "txtFilePath";
			this.txtFilePath.Size = new System.Drawing.Size(505, 20);
			this.txtFilePath.TabIndex = 1;
			this.txtFilePath.Text = "txtFilePath";
			// 
			// lblFilePath
			// 
			this.lblFilePath.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFilePath.Location = new System.Drawing.Point(2, 3);
			this.lblFilePath.Name = "lblFilePath";
			this.lblFilePath.Size = new System.Drawing.Size(89, 16);
			this.lblFilePath.TabIndex = 0;
			this.lblFilePath.Text = "_Dateipfad";
			this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Configuration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtFilePath);
			this.Controls.Add(this.lblFilePath);
			this.Name = "Configuration";
			this.Size = new System.Drawing.Size(600, 26);
			((System.ComponentModel.ISupportInitialize)(this.txtFilePath)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
    }
}
