namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.ItemAdapter.Configuration
{
    partial class Common
    {
        private System.ComponentModel.IContainer components = null;
        private global::C1.Win.C1FlexGrid.C1FlexGrid grdAdoptorsActiveState;

        #pragma warning disable 1591
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///      Required method for Designer support - do not modify
        ///      the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Common));
            this.grdAdoptorsActiveState = new global::C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.grdAdoptorsActiveState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grdAdoptorsActiveState
            // 
            this.grdAdoptorsActiveState.AllowSorting = global::C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grdAdoptorsActiveState.ColumnInfo = resources.GetString("grdAdoptorsActiveState.ColumnInfo");
            this.grdAdoptorsActiveState.Location = new System.Drawing.Point(0, 0);
            this.grdAdoptorsActiveState.Name = "grdAdoptorsActiveState";
            this.grdAdoptorsActiveState.Rows.Count = 1;
            this.grdAdoptorsActiveState.Rows.DefaultSize = 17;
            this.grdAdoptorsActiveState.SelectionMode = global::C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grdAdoptorsActiveState.Size = new System.Drawing.Size(532, 183);
            this.grdAdoptorsActiveState.TabIndex = 6;
            // 
            // Common
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdAdoptorsActiveState);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(532, 182);
            ((System.ComponentModel.ISupportInitialize)(this.grdAdoptorsActiveState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #pragma warning restore 1591
    }
}
