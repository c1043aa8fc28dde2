/*
 * Modal dialog that edits two Settings flags and, when RaldeRenSettings.Path is null or empty,
 * also offers a choice of program language. ShowDialog copies the flags into the check boxes,
 * shows the form and writes them back only on OK. The language radio buttons instead write the
 * Lcid straight to Program.Configuration when clicked, whether the dialog later ends with OK or
 * Cancel, and show a restart hint.
 */
namespace RaldeRen.TextImExport
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using RaldeRen.Tools;
    using System.Drawing;

    /// <summary>
    /// Settings dialog.
    /// </summary>
    internal sealed class FSettings : Form
    {
        /// <summary>
        /// Creates and disposes the dialog itself, so the caller gets only the DialogResult; on
        /// Cancel the passed settings stay unchanged.
        /// </summary>
        public static DialogResult ShowDialog(Settings settings)
        {
            var dialog = new FSettings();

            // Window with settings is opening...
            dialog.chkTreatSourceLanguageAsTargetLanguage.Checked = settings.TreatSourceLanguageAsTargetLanguage;
            dialog.chkUseTranslationMemory.Checked = settings.UseTranslationMemory;

            DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                settings.TreatSourceLanguageAsTargetLanguage = dialog.chkTreatSourceLanguageAsTargetLanguage.Checked;
                settings.UseTranslationMemory = dialog.chkUseTranslationMemory.Checked;
            }
            dialog.Dispose();
            return dialogResult;
        }

        /// <summary>
        /// Private, so the form is reached only through the static ShowDialog. The text loading
        /// runs after InitializeComponent, once the controls exist.
        /// </summary>
        private FSettings()
        {
            this.InitializeComponent();

            TextRes.LoadTexts(this);
            Text = TextRes.GetText("FSettings", TextRes.GetText("FTextImExport"));

            // F1 help opens the program's help file at the topic keyword set in
            // InitializeComponent.
            this.helpProvider1.HelpNamespace = Program.HelpFile;
            // The language choice is offered only when RaldeRenSettings.Path is null or empty;
            // otherwise the group stays hidden, as the designer sets it.
            this.grpLanguage.Visible = string.IsNullOrEmpty(RaldeRenSettings.Path);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The choice takes effect only after a restart: the Lcid value is saved to the Settings
        /// section at once, and the hint appears in German.
        /// </summary>
        private void rbtDeutsch_Click(object sender, System.EventArgs e)
        {
            lblHint.Text = "Das Programm muss neu gestartet werden, damit diese Einstellung wirksam wird.";
            lblHint.Visible = true;
            Program.Configuration.SetValue("Settings", "Lcid", 1031);
        }

        /// <summary>
        /// Same as the German button, but it stores the English Lcid value and shows the hint in
        /// English.
        /// </summary>
        private void rbtEnglish_Click(object sender, System.EventArgs e)
        {
            lblHint.Text = "The program must be restarted for this setting to take effect.";
            lblHint.Visible = true;
            Program.Configuration.SetValue("Settings", "Lcid", 1033);
        }

        #region Vom Windows Form Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FSettings));
            this.cmdOK = new System.Windows.Forms.Button();
            this.chkTreatSourceLanguageAsTargetLanguage = new System.Windows.Forms.CheckBox();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.grpLanguage = new System.Windows.Forms.GroupBox();
            this.lblHint = new System.Windows.Forms.Label();
            this.pbxEnglish = new System.Windows.Forms.PictureBox();
            this.pbxDeutsch = new System.Windows.Forms.PictureBox();
            this.rbtEnglish = new System.Windows.Forms.RadioButton();
            this.rbtDeutsch = new System.Windows.Forms.RadioButton();
            this.chkUseTranslationMemory = new System.Windows.Forms.CheckBox();
            this.grpLanguage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxEnglish)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDeutsch)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(247, 157);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(88, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            // 
            // chkTreatSourceLanguageAsTargetLanguage
            // 
            this.chkTreatSourceLanguageAsTargetLanguage.AutoSize = true;
            this.chkTreatSourceLanguageAsTargetLanguage.Location = new System.Drawing.Point(12, 12);
            this.chkTreatSourceLanguageAsTargetLanguage.Name = "chkTreatSourceLanguageAsTargetLanguage";
            this.chkTreatSourceLanguageAsTargetLanguage.Size = new System.Drawing.Size(238, 19);
            this.chkTreatSourceLanguageAsTargetLanguage.TabIndex = 0;
            this.chkTreatSourceLanguageAsTargetLanguage.Text = "Quellsprache wie Zielsprache behandeln";
            this.chkTreatSourceLanguageAsTargetLanguage.UseVisualStyleBackColor = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(341, 157);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(88, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Abbrechen";
            // 
            // grpLanguage
            // 
            this.grpLanguage.Controls.Add(this.lblHint);
            this.grpLanguage.Controls.Add(this.pbxEnglish);
            this.grpLanguage.Controls.Add(this.pbxDeutsch);
            this.grpLanguage.Controls.Add(this.rbtEnglish);
            this.grpLanguage.Controls.Add(this.rbtDeutsch);
            this.grpLanguage.Location = new System.Drawing.Point(12, 62);
            this.grpLanguage.Name = "grpLanguage";
            this.grpLanguage.Size = new System.Drawing.Size(417, 73);
            this.grpLanguage.TabIndex = 1;
            this.grpLanguage.TabStop = false;
            this.grpLanguage.Visible = false;
            // 
            // lblHint
            // 
            this.lblHint.Location = new System.Drawing.Point(134, 18);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(277, 44);
            this.lblHint.TabIndex = 2;
            this.lblHint.Text = "Das Programm muss neu gestartet werden, damit diese Einstellung wirksam wird.";
            this.lblHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHint.Visible = false;
            // 
            // pbxEnglish
            // 
            this.pbxEnglish.Image = ((System.Drawing.Image)(resources.GetObject("pbxEnglish.Image")));
            this.pbxEnglish.Location = new System.Drawing.Point(9, 42);
            this.pbxEnglish.Name = "pbxEnglish";
            this.pbxEnglish.Size = new System.Drawing.Size(30, 20);
            this.pbxEnglish.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxEnglish.TabIndex = 29;
            this.pbxEnglish.TabStop = false;
            // 
            // pbxDeutsch
            // 
            this.pbxDeutsch.Image = ((System.Drawing.Image)(resources.GetObject("pbxDeutsch.Image")));
            this.pbxDeutsch.Location = new System.Drawing.Point(9, 16);
            this.pbxDeutsch.Name = "pbxDeutsch";
            this.pbxDeutsch.Size = new System.Drawing.Size(30, 20);
            this.pbxDeutsch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbxDeutsch.TabIndex = 28;
            this.pbxDeutsch.TabStop = false;
            // 
            // rbtEnglish
            // 
            this.rbtEnglish.AutoSize = true;
            this.rbtEnglish.Location = new System.Drawing.Point(45, 44);
            this.rbtEnglish.Name = "rbtEnglish";
            this.rbtEnglish.Size = new System.Drawing.Size(63, 19);
            this.rbtEnglish.TabIndex = 1;
            this.rbtEnglish.TabStop = true;
            this.rbtEnglish.Text = "English";
            this.rbtEnglish.UseVisualStyleBackColor = true;
            this.rbtEnglish.Click += new System.EventHandler(this.rbtEnglish_Click);
            // 
            // rbtDeutsch
            // 
            this.rbtDeutsch.AutoSize = true;
            this.rbtDeutsch.Location = new System.Drawing.Point(45, 18);
            this.rbtDeutsch.Name = "rbtDeutsch";
            this.rbtDeutsch.Size = new System.Drawing.Size(68, 19);
            this.rbtDeutsch.TabIndex = 0;
            this.rbtDeutsch.TabStop = true;
            this.rbtDeutsch.Text = "Deutsch";
            this.rbtDeutsch.UseVisualStyleBackColor = true;
            this.rbtDeutsch.Click += new System.EventHandler(this.rbtDeutsch_Click);
            // 
            // chkUseTranslationMemory
            // 
            this.chkUseTranslationMemory.AutoSize = true;
            this.chkUseTranslationMemory.Location = new System.Drawing.Point(12, 37);
            this.chkUseTranslationMemory.Name = "chkUseTranslationMemory";
            this.chkUseTranslationMemory.Size = new System.Drawing.Size(329, 19);
            this.chkUseTranslationMemory.TabIndex = 4;
            this.chkUseTranslationMemory.Text = "Übersetzungsarchiv (Translation Memory, TM) verwenden";
            this.chkUseTranslationMemory.UseVisualStyleBackColor = true;
            this.chkUseTranslationMemory.Visible = false;
            // 
            // FSettings
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(441, 194);
            this.Controls.Add(this.chkUseTranslationMemory);
            this.Controls.Add(this.grpLanguage);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.chkTreatSourceLanguageAsTargetLanguage);
            this.Controls.Add(this.cmdOK);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider1.SetHelpKeyword(this, "Werkzeuge/Uebersetzungsmanager/Einstellungen.html");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FSettings";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.helpProvider1.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen für MelveLor ‒ Übersetzungsmanager";
            this.grpLanguage.ResumeLayout(false);
            this.grpLanguage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxEnglish)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDeutsch)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Variablendeklarationen
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.CheckBox chkTreatSourceLanguageAsTargetLanguage;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.GroupBox grpLanguage;
        private System.Windows.Forms.RadioButton rbtEnglish;
        private System.Windows.Forms.RadioButton rbtDeutsch;
        private System.Windows.Forms.PictureBox pbxDeutsch;
        private System.Windows.Forms.PictureBox pbxEnglish;
        private System.Windows.Forms.Label lblHint;
        /// <summary>
        /// Hidden by the designer, yet ShowDialog still loads and saves its Checked state, so
        /// UseTranslationMemory passes through unchanged.
        /// </summary>
        private System.Windows.Forms.CheckBox chkUseTranslationMemory;
        #endregion
    }
}
