using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RaldeRen.TextImExport.Properties;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
    internal sealed class FAbout : Form
    {
        private System.ComponentModel.IContainer components;
        private PictureBox logoPictureBox;
        private Label lblProductName;
        private Label lblVersion;
        private Label lblCopyright;
        private Label lblCompanyName;
        private TextBox txtDescription;
        private Button cmdOK;
        private Label lblBuild;

        public FAbout()
        {
            // Must run first, because every assignment below dereferences a control field that
            // this call creates.
            InitializeComponent();
            TextRes.LoadTexts(this);
            Text = TextRes.GetText("FAbout", TextRes.GetText("FTextImExport"));
            lblProductName.Text = TextRes.GetText("lblProduct");
            lblVersion.Text = TextRes.GetText("lblVersion", GetAssemblyVersion());
            lblBuild.Text = TextRes.GetText("lblBuild", GetAssemblyConfiguration());
            lblCopyright.Text = GetAssemblyCopyright();
            lblCompanyName.Text = GetAssemblyCompany();
            txtDescription.Text = TextRes.GetText("lblDescription");
            // 128×128 matches the picture box size, so the icon image fills it exactly.
            logoPictureBox.Image = new Icon(Resources.Program, 128, 128).ToBitmap();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is never assigned in this class, so the ?. guard keeps Dispose from
                // throwing on null.
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private string GetAssemblyVersion()
        {
            // Reads the file version, not AssemblyVersion, and ignores inherited attributes.
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            return attributes.Length == 0
                ? ""
                : ((AssemblyFileVersionAttribute)attributes[0]).Version;
        }

        private string GetAssemblyCopyright()
        {
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            return attributes.Length == 0
                ? ""
                : ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
        }

        private string GetAssemblyCompany()
        {
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            return attributes.Length == 0
                ? ""
                : ((AssemblyCompanyAttribute)attributes[0]).Company;
        }

        private string GetAssemblyConfiguration()
        {
            // The configuration string, such as "Release", feeds the lblBuild caption.
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyConfigurationAttribute)attributes[0]).Configuration;
        }

        /// <summary>
        /// Enter and Escape both close the dialog with DialogResult.OK, because cmdOK is both the
        /// accept and cancel button. SuspendLayout and ResumeLayout bracket the setup so layout
        /// runs once, at PerformLayout.
        /// </summary>
        private void InitializeComponent()
        {
            logoPictureBox = new PictureBox();
            lblProductName = new Label();
            lblVersion = new Label();
            lblCopyright = new Label();
            lblCompanyName = new Label();
            txtDescription = new TextBox();
            cmdOK = new Button();
            lblBuild = new Label();
            ((System.ComponentModel.ISupportInitialize)logoPictureBox).BeginInit();
            SuspendLayout();
            logoPictureBox.Location = new System.Drawing.Point(12, 12);
            logoPictureBox.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
            logoPictureBox.Name = "logoPictureBox";
            logoPictureBox.Size = new System.Drawing.Size(128, 128);
            logoPictureBox.TabIndex = 12;
            logoPictureBox.TabStop = false;
            lblProductName.AutoSize = true;
            lblProductName.Location = new System.Drawing.Point(152, 12);
            lblProductName.Margin = new System.Windows.Forms.Padding(3);
            lblProductName.Name = "lblProductName";
            lblProductName.Size = new System.Drawing.Size(84, 15);
            lblProductName.TabIndex = 19;
            lblProductName.Text = "Product Name";
            lblProductName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblVersion.AutoSize = true;
            lblVersion.Location = new System.Drawing.Point(152, 31);
            lblVersion.Margin = new System.Windows.Forms.Padding(3);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new System.Drawing.Size(45, 15);
            lblVersion.TabIndex = 0;
            lblVersion.Text = "Version";
            lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblCopyright.AutoSize = true;
            lblCopyright.Location = new System.Drawing.Point(152, 69);
            lblCopyright.Margin = new System.Windows.Forms.Padding(3);
            lblCopyright.Name = "lblCopyright";
            lblCopyright.Size = new System.Drawing.Size(60, 15);
            lblCopyright.TabIndex = 21;
            lblCopyright.Text = "Copyright";
            lblCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblCompanyName.AutoSize = true;
            lblCompanyName.Location = new System.Drawing.Point(152, 88);
            lblCompanyName.Margin = new System.Windows.Forms.Padding(3);
            lblCompanyName.Name = "lblCompanyName";
            lblCompanyName.Size = new System.Drawing.Size(94, 15);
            lblCompanyName.TabIndex = 22;
            lblCompanyName.Text = "Company Name";
            lblCompanyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            txtDescription.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            txtDescription.Location = new System.Drawing.Point(152, 107);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.ReadOnly = true;
            txtDescription.Size = new System.Drawing.Size(277, 36);
            txtDescription.TabIndex = 23;
            txtDescription.TabStop = false;
            txtDescription.Text = "Description\r\nDescription";
            cmdOK.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            cmdOK.Location = new System.Drawing.Point(341, 152);
            cmdOK.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(88, 25);
            cmdOK.TabIndex = 24;
            cmdOK.Text = "&OK";
            lblBuild.AutoSize = true;
            lblBuild.Location = new System.Drawing.Point(152, 50);
            lblBuild.Margin = new System.Windows.Forms.Padding(3);
            lblBuild.Name = "lblBuild";
            lblBuild.Size = new System.Drawing.Size(45, 15);
            lblBuild.TabIndex = 25;
            lblBuild.Text = "Version";
            lblBuild.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            AcceptButton = cmdOK;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            CancelButton = cmdOK;
            ClientSize = new System.Drawing.Size(441, 189);
            Controls.Add(lblBuild);
            Controls.Add(cmdOK);
            Controls.Add(lblProductName);
            Controls.Add(logoPictureBox);
            Controls.Add(lblVersion);
            Controls.Add(lblCopyright);
            Controls.Add(txtDescription);
            Controls.Add(lblCompanyName);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FAbout";
            Padding = new System.Windows.Forms.Padding(9);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Über RaldeRen\u200A7 ‒ Übersetzungsmanager";
            ((System.ComponentModel.ISupportInitialize)logoPictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
