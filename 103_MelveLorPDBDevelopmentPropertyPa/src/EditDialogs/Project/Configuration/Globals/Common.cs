/*
 * Shows the global settings of a GlobalConfigurationNode on a property page: project name, path,
 * project, product and runtime type, designer, designer project, and the version and DB version
 * from the node's project info. Assigning DataSource is the entry point. It detaches the value
 * handlers, copies each node value into its read-only EditControl, and then reattaches handlers on
 * seven of those controls. Leaving the control calls SaveData, which calls ApplyChanges on the
 * node. A host can disable or hide single fields by name.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals
{
    public class Common : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node currently shown. It is null until DataSource receives a GlobalConfigurationNode,
        /// and it goes back to null when DataSource receives anything else, which turns SaveData
        /// into a no-op.
        /// </summary>
        private GlobalConfigurationNode _system = null;

        #region "eigene Komponenten Deklarationen"

        private System.ComponentModel.IContainer components;
        private MelveLor.Development.EditControl.EditControl txtProjectName;
        private System.Windows.Forms.Label lblProjectName;
        private System.Windows.Forms.Label lblProjectPath;
        private MelveLor.Development.EditControl.EditControl txtProjectPath;
        private System.Windows.Forms.Label lblProjectType;
        private MelveLor.Development.EditControl.EditControl txtProjectType;
        private System.Windows.Forms.Label lblProductType;
        private MelveLor.Development.EditControl.EditControl txtProductType;
        private System.Windows.Forms.Label lblRuntimeType;
        private MelveLor.Development.EditControl.EditControl txtRuntimeType;
        private System.Windows.Forms.Label lblDesigner;
        private MelveLor.Development.EditControl.EditControl txtDesigner;
        private MelveLor.Development.EditControl.EditControl txtDesignerProject;
        private System.Windows.Forms.Label lblDesignerProject;
        private System.Windows.Forms.Label lblMelveLorVersion;
        private MelveLor.Development.EditControl.EditControl txtMelveLorVersion;
        private System.Windows.Forms.Label lblDBVersion;
        private MelveLor.Development.EditControl.EditControl txtDBVersion;

        #endregion

        #region "Konstruktoren/Destruktoren"

        /// <summary>
        /// The controls are created before CreateEvents runs, so any wiring added there finds them
        /// in place. The value handlers are attached later, by the DataSource setter.
        /// </summary>
        public Common()
            : base()
        {
            InitializeComponent();
            CreateEvents();
        }

        #endregion

        #region "eigene Funktionen"

        /// <summary>
        /// Removes the value handlers only when disposing is true; with false it does nothing.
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
        }

        /// <summary>
        /// Only the grid-refresh handlers need removing, because CreateEvents attaches nothing of
        /// its own.
        /// </summary>
        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Maps each name to one edit control and disables it, while the matching label stays
        /// enabled. Unknown names, including the two version fields, are ignored: {"ProjectPath",
        /// "Foo"} disables only txtProjectPath. A null array throws in the foreach.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "ProjectName":
                        txtProjectName.Enabled = false;
                        break;
                    case "ProjectPath":
                        txtProjectPath.Enabled = false;
                        break;
                    case "ProjectType":
                        txtProjectType.Enabled = false;
                        break;
                    case "ProductType":
                        txtProductType.Enabled = false;
                        break;
                    case "RuntimeType":
                        txtRuntimeType.Enabled = false;
                        break;
                    case "Designer":
                        txtDesigner.Enabled = false;
                        break;
                    case "DesignerProject":
                        txtDesignerProject.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same name mapping as SetControlsDisabled but hides the edit control. Its label
        /// stays visible, so the row keeps its caption.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "ProjectName":
                        txtProjectName.Visible = false;
                        break;
                    case "ProjectPath":
                        txtProjectPath.Visible = false;
                        break;
                    case "ProjectType":
                        txtProjectType.Visible = false;
                        break;
                    case "ProductType":
                        txtProductType.Visible= false;
                        break;
                    case "RuntimeType":
                        txtRuntimeType.Visible = false;
                        break;
                    case "Designer":
                        txtDesigner.Visible = false;
                        break;
                    case "DesignerProject":
                        txtDesignerProject.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region "öffentliche Eigenschaften/Methoden"

        /// <summary>
        /// Caption text comes from the base-class text lookup under the key "grpStandard".
        /// </summary>
        public string Caption
        {
            get { return GetMyText("grpStandard"); }
        }

        /// <summary>
        /// Setzt das Datenquellenobjekt und führt da Initialisieren der Daten aus. Übernimmt alle Dialogdaten.
        /// </summary>
        public object DataSource
        {
            // The handlers are detached before the values are written, so TextBoxChanged never
            // sees the load itself. They are reattached only at the end, which leaves exactly one
            // subscription per control however often DataSource is set. If value is not a
            // GlobalConfigurationNode, the fields keep their previous contents and no handlers are
            // attached.
            set
            {
                _system = value as GlobalConfigurationNode;
                DeleteGridRefreshEvents();
                if (_system != null)
                {
                    InitMe();

                    // These seven values pass through CGlobal.GetStringValue. The two version
                    // fields below are assigned straight from ProjectInfo.
                    txtProjectName.Value = CGlobal.GetStringValue(_system.ProjectName);
                    txtProjectPath.Value = CGlobal.GetStringValue(_system.ProjectPath);
                    txtProjectType.Value = CGlobal.GetStringValue(_system.ProjectType);
                    txtProductType.Value = CGlobal.GetStringValue(_system.ProductType);
                    txtRuntimeType.Value = CGlobal.GetStringValue(_system.RuntimeType);
                    txtDesigner.Value = CGlobal.GetStringValue(_system.DesignerType);
                    txtDesignerProject.Value = CGlobal.GetStringValue(_system.DesignerProject);
                    txtMelveLorVersion.Value = _system.Project.ProjectInfo.Version;
                    txtDBVersion.Value = _system.Project.ProjectInfo.DBVersion; ;

                    // The version controls get no handler here. Keep this list the same as the one
                    // in DeleteGridRefreshEvents when adding a field.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Sichert alle Daten
        /// </summary>
        public void SaveData()
        {
            // Reads no control values; it only calls ApplyChanges on the node.
            if (_system != null)
            {
                _system.ApplyChanges();
            }

        }

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        /// <summary>
        /// Switching away from this page calls ApplyChanges on the node even when nothing was
        /// edited.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region "GridRefresh"
        /// <summary>
        /// Must list the same seven controls as DeleteGridRefreshEvents. A handler added here but
        /// not removed there would be attached again on every DataSource assignment.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.txtProjectName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtProjectPath.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtProjectType.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDesigner.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDesignerProject.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtProductType.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtRuntimeType.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.txtProjectName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtProjectPath.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtProjectType.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDesigner.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtDesignerProject.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtProductType.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtRuntimeType.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
        }

        #endregion

        #region "IDisposable"
        /// <summary>
        /// Freigabe der Ressourcen, die diese Klasse benutzt
        /// <param name="disposing">true, wenn „managed“ Ressourcen freigegeben werden sollen</param>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region "Designer"

        /// <summary>
        /// Lays out nine label/edit pairs in rows about 26 pixels apart, with labels at x=1 and
        /// fields at x=118. The last row splits into two 158-pixel fields for the two versions.
        /// Every edit control is ReadOnly with LimitMax 255.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtProjectName = new MelveLor.Development.EditControl.EditControl();
            this.lblProjectName = new System.Windows.Forms.Label();
            this.lblProjectPath = new System.Windows.Forms.Label();
            this.txtProjectPath = new MelveLor.Development.EditControl.EditControl();
            this.lblProjectType = new System.Windows.Forms.Label();
            this.txtProjectType = new MelveLor.Development.EditControl.EditControl();
            this.lblProductType = new System.Windows.Forms.Label();
            this.txtProductType = new MelveLor.Development.EditControl.EditControl();
            this.lblRuntimeType = new System.Windows.Forms.Label();
            this.txtRuntimeType = new MelveLor.Development.EditControl.EditControl();
            this.lblDesigner = new System.Windows.Forms.Label();
            this.txtDesigner = new MelveLor.Development.EditControl.EditControl();
            this.txtDesignerProject = new MelveLor.Development.EditControl.EditControl();
            this.lblDesignerProject = new System.Windows.Forms.Label();
            this.lblMelveLorVersion = new System.Windows.Forms.Label();
            this.txtMelveLorVersion = new MelveLor.Development.EditControl.EditControl();
            this.lblDBVersion = new System.Windows.Forms.Label();
            this.txtDBVersion = new MelveLor.Development.EditControl.EditControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProductType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRuntimeType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDesigner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDesignerProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMelveLorVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDBVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            this.txtProjectName.LimitMax = 255D;
            this.txtProjectName.Location = new System.Drawing.Point(118, 0);
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.ReadOnly = true;
            this.txtProjectName.Size = new System.Drawing.Size(457, 20);
            this.txtProjectName.TabIndex = 1;
            this.txtProjectName.Text = "txtProjectName";

            this.lblProjectName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProjectName.Location = new System.Drawing.Point(1, 2);
            this.lblProjectName.Name = "lblProjectName";
            this.lblProjectName.Size = new System.Drawing.Size(116, 16);
            this.lblProjectName.TabIndex = 0;
            this.lblProjectName.Text = "_ProjectName";
            this.lblProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.lblProjectPath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProjectPath.Location = new System.Drawing.Point(1, 27);
            this.lblProjectPath.Name = "lblProjectPath";
            this.lblProjectPath.Size = new System.Drawing.Size(116, 16);
            this.lblProjectPath.TabIndex = 2;
            this.lblProjectPath.Text = "_Projektverzeichnis";
            this.lblProjectPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtProjectPath.LimitMax = 255D;
            this.txtProjectPath.Location = new System.Drawing.Point(118, 26);
            this.txtProjectPath.Name = "txtProjectPath";
            this.txtProjectPath.ReadOnly = true;
            this.txtProjectPath.Size = new System.Drawing.Size(457, 20);
            this.txtProjectPath.TabIndex = 3;
            this.txtProjectPath.Text = "txtProjectPath";

            this.lblProjectType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProjectType.Location = new System.Drawing.Point(1, 53);
            this.lblProjectType.Name = "lblProjectType";
            this.lblProjectType.Size = new System.Drawing.Size(116, 16);
            this.lblProjectType.TabIndex = 4;
            this.lblProjectType.Text = "_Projekttyp";
            this.lblProjectType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtProjectType.LimitMax = 255D;
            this.txtProjectType.Location = new System.Drawing.Point(118, 52);
            this.txtProjectType.Name = "txtProjectType";
            this.txtProjectType.ReadOnly = true;
            this.txtProjectType.Size = new System.Drawing.Size(457, 20);
            this.txtProjectType.TabIndex = 5;
            this.txtProjectType.Text = "txtProjectType";

            this.lblProductType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProductType.Location = new System.Drawing.Point(1, 79);
            this.lblProductType.Name = "lblProductType";
            this.lblProductType.Size = new System.Drawing.Size(116, 16);
            this.lblProductType.TabIndex = 6;
            this.lblProductType.Text = "_Produkttyp";
            this.lblProductType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtProductType.LimitMax = 255D;
            this.txtProductType.Location = new System.Drawing.Point(118, 78);
            this.txtProductType.Name = "txtProductType";
            this.txtProductType.ReadOnly = true;
            this.txtProductType.Size = new System.Drawing.Size(457, 20);
            this.txtProductType.TabIndex = 7;
            this.txtProductType.Text = "txtProductType";

            this.lblRuntimeType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRuntimeType.Location = new System.Drawing.Point(1, 105);
            this.lblRuntimeType.Name = "lblRuntimeType";
            this.lblRuntimeType.Size = new System.Drawing.Size(116, 16);
            this.lblRuntimeType.TabIndex = 8;
            this.lblRuntimeType.Text = "_Laufzeittyp";
            this.lblRuntimeType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtRuntimeType.LimitMax = 255D;
            this.txtRuntimeType.Location = new System.Drawing.Point(118, 104);
            this.txtRuntimeType.Name = "txtRuntimeType";
            this.txtRuntimeType.ReadOnly = true;
            this.txtRuntimeType.Size = new System.Drawing.Size(457, 20);
            this.txtRuntimeType.TabIndex = 9;
            this.txtRuntimeType.Text = "txtRuntimeType";

            this.lblDesigner.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDesigner.Location = new System.Drawing.Point(1, 131);
            this.lblDesigner.Name = "lblDesigner";
            this.lblDesigner.Size = new System.Drawing.Size(116, 16);
            this.lblDesigner.TabIndex = 10;
            this.lblDesigner.Text = "_Designer";
            this.lblDesigner.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtDesigner.LimitMax = 255D;
            this.txtDesigner.Location = new System.Drawing.Point(118, 130);
            this.txtDesigner.Name = "txtDesigner";
            this.txtDesigner.ReadOnly = true;
            this.txtDesigner.Size = new System.Drawing.Size(457, 20);
            this.txtDesigner.TabIndex = 11;
            this.txtDesigner.Text = "txtDesigner";

            this.txtDesignerProject.LimitMax = 255D;
            this.txtDesignerProject.Location = new System.Drawing.Point(118, 156);
            this.txtDesignerProject.Name = "txtDesignerProject";
            this.txtDesignerProject.ReadOnly = true;
            this.txtDesignerProject.Size = new System.Drawing.Size(457, 20);
            this.txtDesignerProject.TabIndex = 13;
            this.txtDesignerProject.Text = "txtDesignerProject";

            this.lblDesignerProject.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDesignerProject.Location = new System.Drawing.Point(1, 157);
            this.lblDesignerProject.Name = "lblDesignerProject";
            this.lblDesignerProject.Size = new System.Drawing.Size(116, 16);
            this.lblDesignerProject.TabIndex = 12;
            this.lblDesignerProject.Text = "_Designer-Projekt";
            this.lblDesignerProject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.lblMelveLorVersion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMelveLorVersion.Location = new System.Drawing.Point(1, 183);
            this.lblMelveLorVersion.Name = "lblMelveLorVersion";
            this.lblMelveLorVersion.Size = new System.Drawing.Size(116, 16);
            this.lblMelveLorVersion.TabIndex = 14;
            this.lblMelveLorVersion.Text = "_MelveLor-Version";
            this.lblMelveLorVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtMelveLorVersion.LimitMax = 255D;
            this.txtMelveLorVersion.Location = new System.Drawing.Point(118, 182);
            this.txtMelveLorVersion.Name = "txtMelveLorVersion";
            this.txtMelveLorVersion.ReadOnly = true;
            this.txtMelveLorVersion.Size = new System.Drawing.Size(158, 20);
            this.txtMelveLorVersion.TabIndex = 15;
            this.txtMelveLorVersion.Text = "txtMelveLorVersion";

            this.lblDBVersion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDBVersion.Location = new System.Drawing.Point(299, 183);
            this.lblDBVersion.Name = "lblDBVersion";
            this.lblDBVersion.Size = new System.Drawing.Size(116, 16);
            this.lblDBVersion.TabIndex = 22;
            this.lblDBVersion.Text = "DBVersion";
            this.lblDBVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.txtDBVersion.LimitMax = 255D;
            this.txtDBVersion.Location = new System.Drawing.Point(417, 182);
            this.txtDBVersion.Name = "txtDBVersion";
            this.txtDBVersion.ReadOnly = true;
            this.txtDBVersion.Size = new System.Drawing.Size(158, 20);
            this.txtDBVersion.TabIndex = 23;
            this.txtDBVersion.Text = "txtDBVersion";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDBVersion);
            this.Controls.Add(this.txtDBVersion);
            this.Controls.Add(this.lblMelveLorVersion);
            this.Controls.Add(this.txtMelveLorVersion);
            this.Controls.Add(this.txtProjectName);
            this.Controls.Add(this.lblProjectName);
            this.Controls.Add(this.lblProjectPath);
            this.Controls.Add(this.txtProjectPath);
            this.Controls.Add(this.lblProjectType);
            this.Controls.Add(this.txtProjectType);
            this.Controls.Add(this.lblProductType);
            this.Controls.Add(this.txtProductType);
            this.Controls.Add(this.lblRuntimeType);
            this.Controls.Add(this.txtRuntimeType);
            this.Controls.Add(this.lblDesigner);
            this.Controls.Add(this.txtDesigner);
            this.Controls.Add(this.txtDesignerProject);
            this.Controls.Add(this.lblDesignerProject);
            this.Name = "Common";
            this.Size = new System.Drawing.Size(578, 203);
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProductType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRuntimeType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDesigner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDesignerProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMelveLorVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDBVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
