/*
 * Hosts a sample extension with ExtensionManager, the way a runtime server would. LoadExtensions
 * lays out a temporary projects root holding a project folder and a RuntimeExtensions folder. It
 * then builds the manager on a stub configuration that points the project directory there and on
 * an alarm handler that records every call. The lifecycle runs in order: the configuration is
 * initialized first, then the manager's InitializeAsync, StartAsync, StopAsync and ExitAsync. The
 * sample raises its alarm on start and clears it on stop. Further tests cover a cancelled token
 * and NamedKeyedCollection removal, and Dispose deletes each test's root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectServerExtension.Alarm;
using RaldeRen.ProjectServerExtension.Base;
using RaldeRen.ProjectServerExtension.Runtime;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net48.Tests.RaldeRenProjectServerExtension
{
    /// <summary>
    /// The project server's part, as the MDB runtime's ServerAdapter (110, net48) hosts the extensions: its project
    /// configuration, the project folder, and the alarms an extension raises and clears.
    /// </summary>
    public class ExtensionManagerTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance, and xUnit makes one instance per test, so tests never share a
        /// root.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ext-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Returns no dictionaries and no client information, a single ProjectDir path property,
        /// and one initial section "Sample" holding Alarm = "Overpressure", from which the sample's
        /// alarm Sample.Overpressure is expected.
        /// </summary>
        private class ProjectConfiguration : ConfigurationProviderBase
        {
            private readonly string projectDir;

            public ProjectConfiguration(string projectDir)
            {
                this.projectDir = projectDir;
            }

            protected override IDictionary<string, object> OnCreateDictionary(string sectionName) => null;

            protected override RemClientInformation? OnGetExtensionClientInformation() => null;

            protected override IEnumerable<RemSpecialFolderValue> OnGetProjectPathProperties()
            {
                yield return new RemSpecialFolderValue { SpecialFolder = DirectoryUtil.SpecialFolder.ProjectDir, Value = projectDir };
            }

            protected override IEnumerable<(string name, IEnumerable<(string name, object value)> items)> OnGetInitialSections()
            {
                yield return ("Sample", new[] { ("Alarm", (object)"Overpressure") });
            }
        }

        /// <summary>
        /// Keeps every raised alarm and every state change so the tests can count and inspect them.
        /// </summary>
        private class AlarmRecorder : IExtendedAlarmHandling
        {
            public List<ActiveAlarm> Raised { get; } = new List<ActiveAlarm>();

            public List<AlarmStateInfo> Changed { get; } = new List<AlarmStateInfo>();

            public Task<ActivatedAlarmsResult> SetActivatedAlarmsAsync(ActiveAlarm[] activeAlarms, bool skipHistoricalEntries)
            {
                Raised.AddRange(activeAlarms);
                // Each raised alarm is answered as succeeded with the fixed id 7, and the clearing
                // change on stop is later expected to carry that same id.
                return Task.FromResult(new ActivatedAlarmsResult(activeAlarms.Select(a => new ActivatedAlarm(a.FullName, 7, AcknowledgeMode.Acknowledge, ActivatedAlarmResult.Succeeded))));
            }

            public Task<ChangedAlarmsResult> ChangeActivatedAlarmsAsync(AlarmStateInfo[] alarmChanges, bool skipHistoricalEntries)
            {
                Changed.AddRange(alarmChanges);
                // Change calls are answered with an empty result; only the recorded changes are
                // checked.
                return Task.FromResult(new ChangedAlarmsResult(Array.Empty<ChangedAlarm>()));
            }
        }

        /// <summary>
        /// The built sample assembly is expected in the test output folder, and each copy below is
        /// made from it.
        /// </summary>
        private static string SampleExtension => Path.Combine(AppContext.BaseDirectory, "Sample.Extension.dll");

        /// <summary>
        /// Places the sample extension in &lt;projects&gt;/RuntimeExtensions/Sample/ beside the project
        /// &lt;projects&gt;/Line1 and loads the extensions of that project.
        /// </summary>
        private ExtensionManager LoadExtensions(out ProjectConfiguration configuration, out AlarmRecorder alarms)
        {
            // root/Line1 and root/RuntimeExtensions are siblings; of the three copies only the one
            // in RuntimeExtensions/Sample may load, as the Single check in the first test
            // requires.
            var projectDir = Directory.CreateDirectory(Path.Combine(root, "Line1")).FullName;
            var extensionsDir = Path.Combine(root, "RuntimeExtensions");
            File.Copy(SampleExtension, Path.Combine(Directory.CreateDirectory(Path.Combine(extensionsDir, "Sample")).FullName, "Sample.Extension.dll"));
            // Not loaded: a file directly in the extensions folder, and one whose name lacks ".Extension".
            File.Copy(SampleExtension, Path.Combine(extensionsDir, "Sample.Extension.dll"));
            File.Copy(SampleExtension, Path.Combine(Directory.CreateDirectory(Path.Combine(extensionsDir, "Other")).FullName, "Sample.dll"));

            // ExtensionsDir is static and shared between tests, so it is reset here and again in
            // Dispose before a manager is built.
            ExtensionManager.ExtensionsDir = null;
            configuration = new ProjectConfiguration(projectDir);
            alarms = new AlarmRecorder();
            return new ExtensionManager(configuration, alarms);
        }

        [Fact]
        public async Task ExtensionInTheProjectsExtensionsFolderIsFoundAndStarted()
        {
            var manager = LoadExtensions(out var configuration, out var alarms);
            // Exactly one extension is loaded, and it is the sample's LimitAlarmExtension type.
            Assert.Equal("LimitAlarmExtension", Assert.Single(manager.Extensions).GetType().Name);

            await configuration.InitializeAsync();
            await manager.InitializeAsync();
            await manager.StartAsync();
            // Starting raises one alarm, whose full name joins the section name and the configured
            // value: "Sample" and "Overpressure" give "Sample.Overpressure".
            Assert.Equal("Sample.Overpressure", Assert.Single(alarms.Raised).FullName);

            // Stopping yields one recorded change, flagged Cleared and carrying the id 7 that the
            // recorder returned when the alarm was raised.
            await manager.StopAsync();
            var cleared = Assert.Single(alarms.Changed);
            Assert.True(cleared.Cleared);
            Assert.Equal(7u, cleared.Id);
            await manager.ExitAsync();
        }

        [Fact]
        public async Task CancelledStartIsRaisedToTheHostWhileCancelledStopLetsShutdownGoOn()
        {
            var manager = LoadExtensions(out var configuration, out var alarms);
            await configuration.InitializeAsync();
            await manager.InitializeAsync();
            // A token that is already cancelled before any call sees it.
            var cancelled = new CancellationToken(true);

            // Start passes cancellation on as an OperationCanceledException or a subclass and
            // raises nothing; Stop and Exit with the same token return normally, and since nothing
            // was raised nothing is cleared.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => manager.StartAsync(cancelled));
            Assert.Empty(alarms.Raised);
            await manager.StopAsync(cancelled);
            await manager.ExitAsync(cancelled);
            Assert.Empty(alarms.Changed);
        }

        /// <summary>
        /// The index is taken as the tag's length and the name as the tag itself.
        /// </summary>
        private class Tags : RaldeRen.ProjectServerExtension.NamedKeyedCollection<int, string>
        {
            protected override int OnGetIndex(string tag) => tag.Length;

            protected override string OnGetName(string tag) => tag;
        }

        [Fact]
        public void RemovingByNameDropsTheIndexTheEntryWasAddedUnder()
        {
            var tags = new Tags();
            // The entry goes in under index 7 explicitly, though OnGetIndex would give 4 for
            // "Pump"; removing by name must still drop index 7.
            tags.Add(7, "Pump");

            Assert.True(tags.Remove("Pump"));
            Assert.False(tags.TryGetValue(7, out _));
        }

        /// <summary>
        /// IO and access errors on deletion are swallowed, so a file still in use does not fail the
        /// run.
        /// </summary>
        public void Dispose()
        {
            ExtensionManager.ExtensionsDir = null;
            try
            {
                Directory.Delete(root, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
