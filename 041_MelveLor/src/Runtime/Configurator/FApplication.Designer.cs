namespace MelveLor.Runtime.Configurator
{
    partial class FApplication
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNewCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNewElement = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeleteElement = new System.Windows.Forms.ToolStripMenuItem();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.panelData = new System.Windows.Forms.Panel();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuView});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(634, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOpen,
            this.menuSave,
            this.menuSeparator,
            this.menuExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            // 
            // menuOpen
            // 
            this.menuOpen.Name = "menuOpen";
            this.menuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.menuOpen.Text = "&Open...";
            this.menuOpen.Click += new System.EventHandler(this.OnOpenClick);
            // 
            // menuSave
            // 
            this.menuSave.Enabled = false;
            this.menuSave.Name = "menuSave";
            this.menuSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.menuSave.Text = "&Save";
            this.menuSave.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // menuSeparator
            // 
            this.menuSeparator.Name = "menuSeparator";
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Text = "E&xit";
            this.menuExit.Click += new System.EventHandler(this.OnExitClick);
            // 
            // menuEdit
            // 
            this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNewCategory,
            this.menuNewElement,
            this.menuDeleteElement});
            this.menuEdit.Name = "menuEdit";
            this.menuEdit.Text = "&Edit";
            // 
            // menuNewCategory
            // 
            this.menuNewCategory.Name = "menuNewCategory";
            this.menuNewCategory.Text = "New &Category...";
            this.menuNewCategory.Click += new System.EventHandler(this.OnNewCategoryClick);
            // 
            // menuNewElement
            // 
            this.menuNewElement.Name = "menuNewElement";
            this.menuNewElement.Text = "New &Element...";
            this.menuNewElement.Click += new System.EventHandler(this.OnNewElementClick);
            // 
            // menuDeleteElement
            // 
            this.menuDeleteElement.Name = "menuDeleteElement";
            this.menuDeleteElement.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.menuDeleteElement.Text = "&Delete Element";
            this.menuDeleteElement.Click += new System.EventHandler(this.OnDeleteElementClick);
            // 
            // menuView
            // 
            this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuExpandAll,
            this.menuCollapseAll});
            this.menuView.Name = "menuView";
            this.menuView.Text = "&View";
            // 
            // menuExpandAll
            // 
            this.menuExpandAll.Enabled = false;
            this.menuExpandAll.Name = "menuExpandAll";
            this.menuExpandAll.Text = "&Expand All";
            this.menuExpandAll.Click += new System.EventHandler(this.OnExpandAllClick);
            // 
            // menuCollapseAll
            // 
            this.menuCollapseAll.Enabled = false;
            this.menuCollapseAll.Name = "menuCollapseAll";
            this.menuCollapseAll.Text = "&Collapse All";
            this.menuCollapseAll.Click += new System.EventHandler(this.OnCollapseAllClick);
            // 
            // panelData
            // 
            this.panelData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelData.Location = new System.Drawing.Point(0, 24);
            this.panelData.Name = "panelData";
            this.panelData.Size = new System.Drawing.Size(634, 376);
            this.panelData.TabIndex = 1;
            // 
            // FApplication
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 400);
            this.Controls.Add(this.panelData);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FApplication";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuOpen;
        private System.Windows.Forms.ToolStripMenuItem menuSave;
        private System.Windows.Forms.ToolStripSeparator menuSeparator;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.ToolStripMenuItem menuEdit;
        private System.Windows.Forms.ToolStripMenuItem menuNewCategory;
        private System.Windows.Forms.ToolStripMenuItem menuNewElement;
        private System.Windows.Forms.ToolStripMenuItem menuDeleteElement;
        private System.Windows.Forms.ToolStripMenuItem menuView;
        private System.Windows.Forms.ToolStripMenuItem menuExpandAll;
        private System.Windows.Forms.ToolStripMenuItem menuCollapseAll;
        private System.Windows.Forms.Panel panelData;
    }
}
