/*
 * Edits one flag of an OPC UA channel node through a single checkbox on a property page. Assigning
 * DataSource unhooks the checkbox handler, loads the node's IgnoreBadQualityValues into the
 * checkbox, then hooks the handler again, so loading does not write back to the node. Each later
 * toggle writes the flag straight to the node, and leaving the page calls ApplyChanges on it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MelveLor.Development;

using PropertyObject = MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCUAChannelNode;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
    public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// Node being edited. It is null when DataSource was given null or another type; then the
        /// checkbox keeps its last state and no handler is attached.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCUAChannelNode _opc;
        private System.Windows.Forms.CheckBox chkIgnorBadQualityValues;
        private System.ComponentModel.IContainer components;

        public Extended()
        {
            InitializeComponent();
        }

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        private void DisposeObjects(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #region IPropertyDialog Members

        public string Caption
        {
            get { return base.GetText("grpExtended"); }
        }

        public object DataSource
        {
            set
            {
                this._opc = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCUAChannelNode;
                // Detaching first keeps repeated assignments from stacking handlers; removing a
                // handler that was never added does nothing.
                this.DeleteGridRefreshEvents();
                if (this._opc != null)
                {
					chkIgnorBadQualityValues.Checked = this._opc.IgnoreBadQualityValues;
					
					CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
			if(_opc != null)
				((MelveLor.Development.PropertyObjectBase)_opc).ApplyChanges();
        }

        protected override void OnLeave(EventArgs e)
		{
			// Commits the node's pending edits whenever focus leaves the page; with no node
			// loaded, SaveData does nothing.
			SaveData();

			base.OnLeave (e);
		}

		#endregion

		private void CreateGridRefreshEvents()
		{
			this.chkIgnorBadQualityValues.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			this.chkIgnorBadQualityValues.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
		}

		private void CheckBoxChanged(object sender, System.EventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;

			if(checkBox != null)
			{
				// A node is always loaded here, because the handler is attached only after _opc
				// was set to a non-null node.
				if(checkBox == this.chkIgnorBadQualityValues)
					this._opc.IgnoreBadQualityValues = checkBox.Checked;
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.chkIgnorBadQualityValues = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkIgnorBadQualityValues
            // 
            this.chkIgnorBadQualityValues.AutoSize = true;
            this.chkIgnorBadQualityValues.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkIgnorBadQualityValues.Location = new System.Drawing.Point(3, 3);
            this.chkIgnorBadQualityValues.Name = "chkIgnorBadQualityValues";
            this.chkIgnorBadQualityValues.Size = new System.Drawing.Size(139, 17);
            this.chkIgnorBadQualityValues.TabIndex = 0;
            this.chkIgnorBadQualityValues.Text = "_IgnorBadQualityValues";
            this.chkIgnorBadQualityValues.UseVisualStyleBackColor = true;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkIgnorBadQualityValues);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(541, 204);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
