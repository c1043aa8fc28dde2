/*
 * Copies the Demo project into a per-test temp folder, runs the wizard's ProviderServices worker
 * over it to insert internal variables, alarms and texts, saves, and then reads the channels,
 * variables, alarm classes and texts back and compares the main file's text with its text before
 * the run. The constructor lays out an install folder holding the XML data layer assembly and
 * points RALDEREN_PATH and MELVELOR_ERRLOG into the same folder. Dispose clears both variables and
 * deletes the folder. CopyDemo writes into that folder, so it can only run after the constructor
 * has made it.
 */
extern alias pdbxml;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EASY.UI.Wizard.ProjectService;
using FAST.UI.LXD.Contracts;
using RaldeRen.Provider;
using Xunit;
using DBConnectXML = pdbxml::MelveLor.PDB.XML.DBConnectXML;
using LMH = FAST.UI.LMH.Contracts.LMH;
using LXD = FAST.UI.LXD.Contracts.LXD;

namespace Net48.Tests.EASYUIWizardProjectService
{
    /// <summary>
    /// The wizard's process-data worker (009) fills a copy of the XML Demo project (099's test
    /// project) from a device description made here, through the provider (182), as the wizard
    /// does for each server project of the solution, and reads the project back.
    /// </summary>
    public class ProviderServicesTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, named with a fresh GUID in "N" form (32 hex
        /// digits, no dashes), so runs never share or reuse files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));

        public ProviderServicesTests()
        {
            string layers = Path.Combine(_dir, "install", "PDB", "7.1.0.0");
            Directory.CreateDirectory(layers);
            File.Copy(typeof(DBConnectXML).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.XML.dll"));
            // These are process-wide variables, so they apply to any code in the test process
            // until Dispose sets them back to null.
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(_dir, "install"));
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", Path.Combine(_dir, "ErrLog.log"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", null);
            // The recursive delete removes the install tree, the project copies and the error log
            // together; it can throw if a file in the folder is still open.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Returns the path of the copied .vw7 file. Each file of the Demo folder is copied with
        /// "Demo" in its file name replaced by the new name. For example, name "Wab12cd" gives
        /// _dir\Wab12cd\Wab12cd.vw7.
        /// </summary>
        private string CopyDemo(string name)
        {
            // The Demo folder is found three levels above the test assembly's folder, so this
            // depends on the build output layout.
            string demo = Path.Combine(Path.GetDirectoryName(typeof(ProviderServicesTests).Assembly.Location), "..", "..", "..", "099_MelveLorPDBXML", "Demo");
            string dir = Path.Combine(_dir, name);
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(demo))
            {
                // The project already has the wizard's error class, which the numerical alarms take.
                string text = File.ReadAllText(file).Replace("ProjectName=\"Demo\"", "ProjectName=\"" + name + "\"")
                    .Replace("<ServerComponents />", "<ServerComponents Alarm=\"1\" />")
                    .Replace("</ItemSystem>", "</ItemSystem><AlarmSystem><Settings SaveStates=\"0\" ResetAck=\"0\" /><Groups /><Classes><Class Name=\"ERROR_LEM\" /></Classes></AlarmSystem>");
                // The replacements are plain text matches: a file with no ProjectName="Demo", no
                // empty ServerComponents element or no ItemSystem end tag is written with only its
                // file name changed.
                File.WriteAllText(Path.Combine(dir, Path.GetFileName(file).Replace("Demo", name)), text);
            }

            return Path.Combine(dir, name + ".vw7");
        }

        [Fact]
        public void FillFromDeviceDescription_RunsThroughTheProvider_ProjectStaysUnchangedWhileTheLicenceRefusesEdit()
        {
            // "W" plus the first six hex digits of a new GUID gives each copy its own project
            // name.
            string file = CopyDemo("W" + Guid.NewGuid().ToString("N").Substring(0, 6));
            // The text from before the run is compared with the file after the provider project
            // has been disposed.
            string before = File.ReadAllText(file);

            // The controller's description: one device with an application and one component,
            // its error list in English and German, and a string table.
            var lmh = new LMH.LanrovelXmlDocument
            {
                DeviceInfo = new LMH.LMHDeviceInfo { Name = "Dev", Application = "App" },
                Components = new[] { new LMH.LMHComponent { Name = "Motor", InstancePath = "IoConfig_Globals.Dev.Axis1.Motor" } },
            };
            // Builds one per-language error list: the LCID becomes the list's CultureInfo, and the
            // errors and string table entries go into a new LXD document under the given
            // communication path.
            Func<int, string, List<LXD.LXDDeviceError>, List<LXD.LXDStringTableEntry>, LXDErrorIDList> list = (lcid, path, errors, entries) => new LXDErrorIDList
            {
                CultureInfo = new CultureInfo(lcid),
                CommunicationPath = path,
                LXDList = new LXD.LanrovelXmlDocument
                {
                    Device = new LXD.LXDDevice { ErrorList = errors },
                    StringTable = new LXD.LXDStringTable { Entry = entries },
                },
            };
            // Both lists use the path Dev.App. The 1033 list carries error Err_5.2 with number 2
            // and an empty string table. The 1031 list has no errors, only a string table entry
            // with the same RID.
            var lxd = new List<LXDErrorIDList>
            {
                list(1033, "Dev.App", new List<LXD.LXDDeviceError> { new LXD.LXDDeviceError { RID = "Err_5.2", Value = "Overtemperature", Number = 2 } }, new List<LXD.LXDStringTableEntry>()),
                list(1031, "Dev.App", new List<LXD.LXDDeviceError>(), new List<LXD.LXDStringTableEntry> { new LXD.LXDStringTableEntry { RID = "Err_5.2", Value = "Übertemperatur" } }),
            };
            // One text table with one entry. It is passed to InsertProcessDataTextSystem together
            // with LCID 1033.
            var texts = new List<List<LXD.LXDStringTableEntry>> { new List<LXD.LXDStringTableEntry> { new LXD.LXDStringTableEntry { RID = "Err_5.2", Value = "Overtemperature" } } };

            // The using block disposes the provider project before the file is read back at the
            // end.
            using (IProject providerProject = ProjectFactory.CreateProject(file))
            {
                // What the wizard's project service does for a server project of the solution.
                var project = new RaldeRen.IDE.ProjectManagement.Project(providerProject);
                var worker = new ProviderServices(null);
                worker.InsertProcessDataInternalVariableSystem(providerProject.GetSystem<IVariableSystem>(), lmh, false, 100);
                worker.InsertProcessDataInternalVariableSystem(providerProject.GetSystem<IVariableSystem>(), 100);
                worker.InsertProcessDataAlarmSystem(project, providerProject.GetSystem<IAlarmSystem>(), lmh, lxd, false, 10);
                worker.InsertProcessDataTextSystem(project, providerProject.GetSystem<ILanguageSystem>(), 1033, texts);
                // Save goes through the wrapper project. The checks below expect nothing from the
                // worker to reach the project or the file.
                project.Save();

                // Without a licence for project edit the provider keeps the project read-only: every
                // page the worker hands on is dropped, and the project reads back as it was.
                Assert.True(providerProject.IsReadOnly);
                // Each system is fetched again after Save, so the checks read the provider's
                // current state.
                IVariableSystem variables = providerProject.GetSystem<IVariableSystem>();
                Assert.DoesNotContain("Intern", variables.GetChannels().Select(c => c.Name));
                Assert.Empty(variables.GetVariables("Intern"));
                Assert.Equal(new[] { "Speed", "Setpoint" }, variables.GetVariables("Plc1").Select(v => v.Name));
                // ERROR_LEM is the class that CopyDemo added, so it must still be the only alarm
                // class after the worker has run.
                Assert.Equal(new[] { "ERROR_LEM" }, providerProject.GetSystem<IAlarmSystem>().GetAlarmClasses().Select(c => c.Name));
                ILanguageSystem language = providerProject.GetSystem<ILanguageSystem>();
                Assert.Equal(new[] { "Start", "Stop" }, language.GetTexts("Application").Select(t => t.Name));
                Assert.Equal("Anhalten", language.GetText("Application", "Stop").TextInfos.Single(i => i.LCID == 1031).Text);
                Assert.Null(language.GetTextGroup("Application", "TestTextGroup1"));
            }

            // Only the main .vw7 file is compared; the other copied files are not checked.
            Assert.Equal(before, File.ReadAllText(file));
        }
    }
}
