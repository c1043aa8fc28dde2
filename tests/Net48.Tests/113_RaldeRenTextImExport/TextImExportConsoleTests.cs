/*
 * Each test copies the Demo project files from the 099 folder into its own temporary directory,
 * runs RaldeRen.TextImExport.exe under mono with every argument quoted, and checks the exit code,
 * the combined console output and the files it writes. The round-trip tests export to XLIFF or an
 * .xlsx workbook, change the exported file, import it again, and read the result back from
 * Demo.1033.lng. One test starts the dialog as a process and expects it to still be running after
 * a wait. Another builds FTextImExport in-process and clicks its move-up button. xUnit creates a
 * new instance for every test, so every test gets a fresh copy that Dispose deletes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using RaldeRen.TextImExport;
using Xunit;

namespace Net48.Tests.TextImExport
{
    /// <summary>
    /// The Text Import/Export console (113) as the README starts it, on a copy of the XML project
    /// made for the purpose (099's Demo project with its .lng files).
    /// </summary>
    public class TextImExportConsoleTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives the Guid as 32 hex digits without hyphens, so each instance gets
        /// its own directory name.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "t113_" + Guid.NewGuid().ToString("N"));
        private readonly string _project;

        public TextImExportConsoleTests()
        {
            Directory.CreateDirectory(_dir);
            // Resolved relative to the test assembly's folder by going up three levels, so it
            // depends on the build output layout.
            string demo = Path.Combine(Path.GetDirectoryName(typeof(TextImExportConsoleTests).Assembly.Location), "..", "..", "..", "099_MelveLorPDBXML", "Demo");
            // Only top-level files are copied. File.Copy does not overwrite, which is fine because
            // the directory was just created.
            foreach (string file in Directory.GetFiles(demo))
                File.Copy(file, Path.Combine(_dir, Path.GetFileName(file)));
            _project = Path.Combine(_dir, "Demo.vw7");
        }

        public void Dispose()
        {
            // Recursive, so files the tests wrote are removed along with the copies.
            Directory.Delete(_dir, true);
        }

        private static ProcessStartInfo StartInfo(string[] args)
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(TextImExportConsoleTests).Assembly.Location), "RaldeRen.TextImExport.exe");
            // Each argument is wrapped in double quotes so that paths with spaces stay single
            // arguments, e.g. {"-I", "a b.xlf"} becomes "exe" "-I" "a b.xlf".
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                // Redirecting the output streams requires UseShellExecute to be false.
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // Lets mono map Windows-style path separators and letter case onto the file system.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return info;
        }

        private static (int ExitCode, string Output) Run(params string[] args)
        {
            using (var process = Process.Start(StartInfo(args)))
            {
                // Both streams go into one string so assertions can find a message in either of
                // them.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        [Fact]
        public void ExportedTranslationChangedInXliffIsImportedIntoTheProject()
        {
            // The {language} placeholder is replaced by the target language, which is why the file
            // is then looked up as out_en-US.xlf.
            var export = Run("-E", _project, Path.Combine(_dir, "out_{language}.xlf"), "Xliff", "AllTexts", "Source:de-DE", "Target:en-US", "MF:1", "LPT:Name");
            Assert.Equal(0, export.ExitCode);
            string xliff = Path.Combine(_dir, "out_en-US.xlf");
            Assert.Contains("<target>Start</target>", File.ReadAllText(xliff));

            File.WriteAllText(xliff, File.ReadAllText(xliff).Replace("<target>Start</target>", "<target>Begin</target>"));
            var import = Run("-I", _project, xliff, "AllTexts");

            Assert.Equal(0, import.ExitCode);
            Assert.Contains("Name=\"Start\" Text=\"Begin\"", File.ReadAllText(Path.Combine(_dir, "Demo.1033.lng")));
        }

        [Fact]
        public void XliffWithoutTargetLanguageIsImportedIntoTheLanguageOfItsFileName()
        {
            Run("-E", _project, Path.Combine(_dir, "out_{language}.xlf"), "Xliff", "AllTexts", "Source:de-DE", "Target:en-US", "MF:1", "LPT:Name");
            // The dot instead of the underscore and the emptied target-language attribute leave
            // the file name as the only source of the language.
            string xliff = Path.Combine(_dir, "out.en-US.xlf");
            File.WriteAllText(xliff, File.ReadAllText(Path.Combine(_dir, "out_en-US.xlf")).Replace("target-language=\"en-US\"", "target-language=\"\"").Replace("<target>Start</target>", "<target>Begin</target>"));

            Assert.Equal(0, Run("-I", _project, xliff, "AllTexts").ExitCode);
            // The untouched Stop entry checks that the import did not lose other texts.
            Assert.Contains("Name=\"Stop\" Text=\"Stop\"", File.ReadAllText(Path.Combine(_dir, "Demo.1033.lng")));
            Assert.Contains("Name=\"Start\" Text=\"Begin\"", File.ReadAllText(Path.Combine(_dir, "Demo.1033.lng")));
        }

        [Fact]
        public void WorkbookWhoseSheetIdDiffersFromItsPartNumberIsImported()
        {
            Run("-E", _project, Path.Combine(_dir, "out_{language}.xlsx"), "ExcelX", "AllTexts", "Source:de-DE", "Target:en-US", "MF:1", "LPT:Name");
            string xlsx = Path.Combine(_dir, "out_en-US.xlsx");
            // As Excel saves it once an earlier sheet was deleted: sheetId 2 on the part sheet1.xml.
            using (var zip = new ZipArchive(File.Open(xlsx, FileMode.Open), ZipArchiveMode.Update))
            {
                ZipArchiveEntry workbook = zip.GetEntry("xl/workbook.xml");
                string xml;
                using (var reader = new StreamReader(workbook.Open()))
                    xml = reader.ReadToEnd();
                // The old entry is deleted and a new one with the same name is created, so the
                // rewritten XML replaces the old part completely.
                workbook.Delete();
                using (var writer = new StreamWriter(zip.CreateEntry("xl/workbook.xml").Open()))
                    writer.Write(xml.Replace("sheetId=\"1\"", "sheetId=\"2\""));
            }

            // Runs after the using block, so the archive has been written out and closed before
            // the exe opens it.
            var import = Run("-I", _project, xlsx, "AllTexts");
            Assert.Equal(0, import.ExitCode);
            Assert.Contains("3 texts imported", import.Output);
        }

        [Fact]
        public void ExportToTextFileWritesEveryTextWithItsLanguages()
        {
            var export = Run("-E", _project, Path.Combine(_dir, "out.txt"), "Text", "AllTexts", "Source:de-DE", "Target:en-US");

            Assert.Equal(0, export.ExitCode);
            // Fields are tab-separated, and the de-DE text comes before the en-US text.
            Assert.Contains("ItemSystem.Plc1\tSpeed\t\tDrehzahl\tSpeed", File.ReadAllText(Path.Combine(_dir, "out.txt")));
        }

        [Fact]
        public void DialogOpensOnTheProject()
        {
            using (var process = Process.Start(StartInfo(new[] { "-O", _project })))
            {
                // The dialog is expected to stay open, so still running after 8 seconds counts as
                // success; it is then killed so no process is left behind.
                bool exited = process.WaitForExit(8000);
                if (!exited) process.Kill();
                // Standard error goes into the failure message only when the process exited early.
                Assert.False(exited, exited ? process.StandardError.ReadToEnd() : string.Empty);
            }
        }

        [Fact]
        public void TargetLanguageMovedUpWhileTheSourceIsATargetKeepsItsCheckAndSelection()
        {
            // As Connect.Start prepares the dialog, with the setting that treats the source
            // language as a target. The notification class stands in both 100 and 113, so it is
            // taken from 113 by name.
            typeof(Program).GetProperty("Notification").SetValue(null, Activator.CreateInstance(typeof(Program).Assembly.GetType("RaldeRen.Tools.NotificationToConsole"), true));
            // The notification is set before Init and before the dialog is built.
            Program.Init();
            Program.Settings.TreatSourceLanguageAsTargetLanguage = true;
            using (var dialog = new FTextImExport(_project))
            {
                // Showing the form creates its window handles, so the list's checked and selected
                // state is held as it is on screen.
                dialog.Show();
                ((TabControl)dialog.Controls.Find("tabExport", true)[0]).SelectedTab = (TabPage)dialog.Controls.Find("tpgExportLanguages", true)[0];
                var targets = (CheckedListBox)dialog.Controls.Find("lstTargetLanguages", true)[0];
                // The item object is kept so that the assertion compares the moved item itself,
                // not its text.
                object second = targets.Items[1];
                targets.SelectedIndex = 1;
                targets.SetItemChecked(1, true);

                ((Button)dialog.Controls.Find("cmdMoveUp", true)[0]).PerformClick();

                Assert.Equal(second, targets.Items[0]);
                Assert.True(targets.GetItemChecked(0));
                // Moving index 1 up to 0 carries its check and its selection along.
                Assert.Equal(0, targets.SelectedIndex);
            }
        }

        [Fact]
        public void UnknownFileTypesAreRefused()
        {
            // "Word" is not a known file type, so the usage text lists the valid ones and nothing
            // is written.
            var export = Run("-E", _project, Path.Combine(_dir, "out.doc"), "Word", "AllTexts", "Source:de-DE");
            Assert.Contains("Excel|ExcelX|Text|Xliff", export.Output);
            Assert.False(File.Exists(Path.Combine(_dir, "out.doc")));

            var import = Run("-I", _project, Path.Combine(_dir, "Demo.1033.lng"), "AllTexts");
            // Giving a .lng file as the import source ends with exit code 3.
            Assert.Equal(3, import.ExitCode);
            Assert.Contains("Unknown file format", import.Output);
        }
    }
}
