/*
 * Hosts export and import of texts for one project file in a single dialog. Static ShowDialog
 * builds the form, removes the tab pages that startType does not ask for, shows it modally and
 * disposes it. The constructor fills the export and import controls, restores the saved window
 * size and loads the project when a name is given. LoadProjectFile loads the project, fills the
 * language lists and then reads per-project settings from a ".tmsettings" file beside it. Settings
 * are written back before another project is loaded and when the form closes. Two timers defer
 * work until the current event has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
    internal sealed partial class FTextImExport : Form
    {
        /// <summary>
        /// Null until LoadProjectFile succeeds; it is reset to null when loading fails.
        /// </summary>
        private ProjectFile _projectFile;
        /// <summary>
        /// Read by the Get…ProjectConfiguration methods and written by the Set…ProjectConfiguration
        /// methods; null until a project has been loaded.
        /// </summary>
        private Configuration _projectConfiguration;
        private ImportFileCollection _importFiles;

        public static void ShowDialog(string projectFileName, StartTypes startType)
        {
            FTextImExport f = new FTextImExport(projectFileName);

            if (!String.IsNullOrEmpty(projectFileName))
            {
                // A project passed in by the caller is fixed, so the search button is disabled and
                // no other project can be chosen.
                f.cmdSearchProjectFile.Enabled = false;
                Program.Configuration.SetValue("Paths", "ProjectDirectory", Path.GetDirectoryName(projectFileName));
            }
            else
            {
                f.cmdSearchProjectFile.Enabled = true;
            }

            if (!startType.HasFlag(StartTypes.Export))
            {
                // RemoveByKey matches the tab page Name set in InitializeComponent.
                f.tab.TabPages.RemoveByKey("tpgExport");
            }
            if (!startType.HasFlag(StartTypes.Import))
            {
                f.tab.TabPages.RemoveByKey("tpgImport");
            }

            f.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            f.Dispose();
        }

        public FTextImExport(string projectFileName)
        {
            InitializeComponent();

            TextRes.LoadTexts(this);

            Icon = Properties.Resources.Program;

            // Must run before LoadProjectFile. It fills the combo boxes whose SelectedItem is cast
            // by the configuration methods, and it sets _currentLanguageList.
            InitializeExportComponents();
            InitializeImportComponents();

            ofdProjectFile.Filter = TextRes.GetText("filRaldeRen");

            toolTip1.SetToolTip(txtProjectFileName, TextRes.GetText("tipProjectFileName"));
            toolTip1.SetToolTip(cmdSearchProjectFile, TextRes.GetText("tipSearchProjectFile"));

            helpProvider1.HelpNamespace = Program.HelpFile;

            // Falls back to MinimumSize when nothing is saved, so a first start opens at 620 ×
            // 460.
            Int32 width = Program.Configuration.GetValue<Int32>("FTextImExport.Size", "Width", MinimumSize.Width);
            Int32 height = Program.Configuration.GetValue<Int32>("FTextImExport.Size", "Height", MinimumSize.Height);
            Size = new System.Drawing.Size(width, height);

            // Puts lblAbout 3 pixels from the right edge of the resized client area and
            // lblSettings 3 pixels to its left.
            lblAbout.Left = ClientSize.Width - lblAbout.Width - 3;
            lblSettings.Left = lblAbout.Left - lblSettings.Width - 3;

            // Page 0 of each wizard tab control is the "previous" arrow page, so index 1 starts on
            // the file page.
            tabExport.SelectedIndex = 1;
            tabImport.SelectedIndex = 1;

            if (!String.IsNullOrEmpty(projectFileName))
            {
                // A missing file only produces a notice. The name box stays empty, so the tab
                // control stays disabled.
                if (!File.Exists(projectFileName))
                {
                    Program.Notification.Notify(NotifyType.Information, TextRes.GetText("MsgFileNotExists", projectFileName));
                    return;
                }
                // Setting Text fires txtProjectFileName_TextChanged, which enables the tab
                // control.
                txtProjectFileName.Text = projectFileName;
                LoadProjectFile();
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Per-project settings are saved only while a project is loaded. The window size is
            // stored in every case.
            if (_projectFile != null)
            {
                SetExportProjectConfiguration();
                SetImportProjectConfiguration();
                if (_projectConfiguration != null)
                {
                    _projectConfiguration.Save();
                }
            }

            Program.Configuration.SetValue<Int32>("FTextImExport.Size", "Width", Size.Width);
            Program.Configuration.SetValue<Int32>("FTextImExport.Size", "Height", Size.Height);

            base.OnClosed(e);
        }

        private void lblSettings_Click(Object sender, EventArgs e)
        {
            FSettings.ShowDialog(Program.Settings);

            // The settings dialog may change the translation memory and source-language options.
            // FilterExportLanguages re-adds all project languages and removes the source language
            // again only when it is not treated as a target language.
            SetTranslationMemoryOptions();

            FilterExportLanguages();

            chkImportSourceLanguage.Visible = Program.Settings.TreatSourceLanguageAsTargetLanguage;
            if (!Program.Settings.TreatSourceLanguageAsTargetLanguage)
            {
                // Unchecks the hidden box so that Import does not add the source language.
                chkImportSourceLanguage.Checked = false;
            }
        }

        private void lblAbout_Click(Object sender, EventArgs e)
        {
            FAbout f = new FAbout();
            f.ShowDialog();
            f.Dispose();
        }

        private void txtProjectFileName_DoubleClick(Object sender, EventArgs e)
        {
            cmdSearchProjectFile.PerformClick();
        }

        private void txtProjectFileName_TextChanged(Object sender, EventArgs e)
        {
            tab.Enabled = !String.IsNullOrEmpty(txtProjectFileName.Text);
        }

        private void cmdSearchProjectFile_Click(Object sender, EventArgs e)
        {
            Program.Notification.Journalize(JournalizeType.Information, "SearchProjectFile");

            ofdProjectFile.InitialDirectory = Program.Configuration.GetValue<String>("Paths", "ProjectDirectory", String.Empty);

            if (ofdProjectFile.ShowDialog(this) == DialogResult.OK)
            {
                txtProjectFileName.Text = ofdProjectFile.FileName;

                LoadProjectFile();

                Program.Configuration.SetValue("Paths", "ProjectDirectory", Path.GetDirectoryName(ofdProjectFile.FileName));
            }
        }

        private void cmdQuit_Click(Object sender, EventArgs e)
        {
            Close();
        }

        private void cmdHelp_Click(Object sender, EventArgs e)
        {
            // The simulated F1 key makes helpProvider1 show help for the focused control.
            SendKeys.Send("{F1}");
        }

        private void tmrTab_Tick(Object sender, EventArgs e)
        {
            // The timer is stopped first so it acts only once. The Selecting handlers cancel
            // clicks on the arrow pages and store the new index, and this tick applies it. Both
            // tab controls are set because they share the timer.
            tmrTab.Stop();

            tabExport.SelectedIndex = _tabExportCurrentIndex;
            tabImport.SelectedIndex = _tabImportCurrentIndex;
        }

        private void tmrItemChecked_Tick(Object sender, EventArgs e)
        {
            // ItemCheck fires before the check state changes, so the counts are refreshed here,
            // after the change.
            tmrItemChecked.Stop();

            DisplayTargetLanguagesCount();
            DisplayAdditionalLanguagesCount();
            DisplayImportLanguagesCount();
        }

        private void LoadProjectFile()
        {
            Program.Notification.Journalize(JournalizeType.Information, "SourceFileSelected");

            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Saves the previous project's settings before it is replaced.
                if (_projectFile != null)
                {
                    SetExportProjectConfiguration();
                    SetImportProjectConfiguration();
                    _projectConfiguration.Save();
                }

                cmdSelectGroups.Enabled = true;

                String projectFileName = txtProjectFileName.Text;
                _projectFile = new ProjectFile(projectFileName);
                _projectFile.Load();

                DisplayLanguages(_projectFile.Languages, cboSourceLanguage.Items);
                DisplayLanguages(_projectFile.Languages, lstTargetLanguages.Items);
                DisplayTargetLanguagesCount();
                DisplayLanguages(_projectFile.Languages, lstAdditionalLanguages.Items);
                DisplayAdditionalLanguagesCount();
                // Defaults the source language to the development language. The selection change
                // runs FilterExportLanguages.
                cboSourceLanguage.SelectedItem = _projectFile.DevelopmentLanguage;
                DisplayImportLanguages();

                // A Tag of 0 means no texts are selected. CheckExportInput casts the Tag and
                // blocks export when it is 0 or when the text is empty.
                lblDatSelectedGroups.Text = String.Empty;
                lblDatSelectedGroups.Tag = 0;

                tab.SelectedTab = tpgExport;
                tabExport.SelectedTab = tpgExportFile;
                tabImport.SelectedTab = tpgImportFile;

                optExportConditionTranslationMemory.Enabled = _projectFile.Tmx != null;
                lblNoTmSupport.Visible = Program.Settings.UseTranslationMemory && _projectFile.Tmx == null;

                // Runs last because it checks items in the lists filled above.
                LoadProjectConfiguration();
            }
            catch (CancelException)
            {
                // A cancel clears the project without a message. Any other exception is also
                // logged and shown.
                txtProjectFileName.Text = String.Empty;
                _projectFile = null;
            }
            catch (Exception ex)
            {
                txtProjectFileName.Text = String.Empty;
                _projectFile = null;

                Program.Notification.Journalize("SourceFileSelected", ex);
                Program.Notification.Notify(NotifyType.Error, TextRes.GetText("MsgError", ex.Message), true);
            }

            Cursor.Current = Cursors.Default;
        }

        private static void DisplayLanguages(LanguageCollection languages, IList lst)
        {
            // Cleared first so that languages of a previously loaded project do not remain. IList
            // accepts both combo box and checked list box item collections.
            lst.Clear();

            foreach (Language lang in languages)
            {
                lst.Add(lang);
            }
        }

        private void LoadProjectConfiguration()
        {
            // The settings file shares the project's folder and base name, so proj/demo.xyz gives
            // proj/demo.tmsettings.
            _projectConfiguration = ConfigurationFactory.Load(Path.Combine(Path.GetDirectoryName(_projectFile.FullFileName), Path.GetFileNameWithoutExtension(_projectFile.FullFileName)) + ".tmsettings", "RaldeRen.TranslationManager.Configuration", Program.Notification);
            GetExportProjectConfiguration();
            GetImportProjectConfiguration();
        }
    }
}
