/*
 * Tests the runtime client's managers in process against a fake runtime server, plus a few helpers
 * that need no server. CreateClient wires a FakeRuntimeClient to the adapter of a
 * FakeRuntimeServer that is seeded with one variable. Each test then starts the managers it uses,
 * drives the fake server and checks what the client reports. The fake server's AlarmHandler plays
 * the runtime pushing alarm states, and its Variables and AlarmClasses seed data. The alarm tests
 * poll GetActiveAlarmsAsync within a bound, since a pushed state need not be visible at once.
 */
using RaldeRen.PDBLink;
using RaldeRen.Project;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Language;
using Xunit;

namespace Net.Tests.RaldeRenRuntimeClient
{
    public class RuntimeClientTests
    {
        /// <summary>
        /// Returns a client whose language manager starts at LCID 1031 and whose variable manager
        /// is created but not started; the out server is the fake that shares the adapter with it.
        /// </summary>
        private static FakeRuntimeClient CreateClient(out FakeRuntimeServer server)
        {
            server = FakeRuntimeServer.Create(out var adapter);
            // The seeded entry gives Tank.Level the raw value 42 that the variable test reads
            // back.
            server.Variables["Tank.Level"] = (7u, TypeCode.Int32, 42);
            var client = new FakeRuntimeClient(adapter);
            // 1031 is the starting LCID; the language test changes it to 1033 and checks that the
            // client information follows.
            client.LanguageManager = new LanguageManager(client, 1031);
            client.VariableManager = new VariableManager(client);
            return client;
        }

        [Fact]
        public async Task VariableIsReadWrittenAndReportsItsChanges()
        {
            var client = CreateClient(out _);
            // CreateClient leaves the variable manager unstarted, so a test that uses it starts it
            // first.
            await client.VariableManager.StartAsync(CancellationToken.None);

            var variable = await client.VariableManager.GetVariableAsync("Tank.Level");
            Assert.Equal(42, await client.VariableManager.GetRawValueAsync("Tank.Level"));

            var seen = new List<object>();
            variable.Changed += (s, e) => seen.Add(e.Value);
            // Attaching reports the current value 42 at once, so seen holds 42 before the write
            // adds 50; the assertion checks this order.
            Assert.True(await variable.AttachAsync());

            Assert.True(await client.VariableManager.SetRawValueAsync("Tank.Level", 50));

            Assert.Equal(new object[] { 42, 50 }, seen);
            Assert.Equal(50, variable.Value);
            // The attached value is served from the change cache.
            Assert.Equal(50, await client.VariableManager.GetRawValueAsync("Tank.Level"));

            // A name the runtime doesn't know gives no variable, and writing it fails.
            Assert.Null(await client.VariableManager.GetVariableAsync("Tank.Missing"));
            // The batch fails as a whole because Tank.Missing is unknown, yet Tank.Level still
            // takes 60, as the next assertion shows.
            var result = await client.VariableManager.SetRawVariableValuesAsync(new[] { ("Tank.Level", (object)60), ("Tank.Missing", (object)1) });
            Assert.False(result.Succeeded);
            Assert.Equal(60, variable.Value);
        }

        [Fact]
        public async Task LanguageChangeWaitsForItsDeferralsAndGoesToTheServerCalls()
        {
            var client = CreateClient(out _);
            var order = new List<string>();
            var release = new TaskCompletionSource();

            // The deferral is taken in the handler's synchronous part, before its first await, so
            // ChangeLanguageAsync waits until release completes and the using block disposes the
            // deferral.
            EventHandler<LanguageChangedEventArgs> changing = async (s, e) =>
            {
                using (e.GetDeferral())
                {
                    order.Add("changing " + e.NewLCID);
                    await release.Task;
                    order.Add("deferral done");
                }
            };
            EventHandler<LanguageChangedEventArgs> changed = (s, e) => order.Add("changed " + e.NewLCID);
            client.LanguageManager.LcidChanging += changing;
            client.LanguageManager.LcidChanged += changed;

            var change = client.LanguageManager.ChangeLanguageAsync(1033);
            // The deferral is still held here, so the change task cannot have finished yet.
            Assert.False(change.IsCompleted);
            release.SetResult();
            Assert.True(await change);

            Assert.Equal(new[] { "changing 1033", "deferral done", "changed 1033" }, order);
            Assert.Equal(1033, client.Settings.GetClientInformation().CurrentLcid);
            // Keeps both handler delegates reachable until the change is done, so they stay
            // subscribed even if the manager holds its handlers only weakly.
            GC.KeepAlive(changing);
            GC.KeepAlive(changed);
        }

        [Fact]
        public void SystemTextKeyWithServerNameIsSplitIntoServerAndSystemText()
        {
            // The key splits at the colon: "Srv" becomes the server, and the rest "$12" keeps the
            // leading "@" to give the name "@$12" of server system type.
            var text = LocalizableText.FromTextFullName("@$Srv:$12");

            Assert.Equal("Srv", text.Server);
            Assert.Equal(TextType.ServerSystem, text.TextType);
            Assert.Equal("@$12", text.Name);
        }

        [Fact]
        public void SettingsAreBuiltFromTextParameters()
        {
            // Every value is text: "WebClient" must parse to the enum value and "True" to a bool.
            var parameter = new Dictionary<string, object>
            {
                ["ApplicationType"] = "WebClient",
                ["ProjectVersion"] = "7.3",
                ["RunSingleAsClientServer"] = "True",
                ["ProductDirectory"] = "/opt/ralderen"
            };

            // The project name comes from the argument, not from the dictionary.
            var settings = parameter.GetSettingsFromParameter("Plant");

            Assert.Equal("Plant", settings.ProjectName);
            Assert.Equal(ClientApplicationTypes.WebClient, settings.ApplicationType);
            Assert.Equal("7.3", settings.ProjectVersion);
            Assert.True(settings.RunSingleAsClientServer);
        }

        [Fact]
        public async Task LogOnWithoutAnAnsweringUserManagerReportsAFailedCall()
        {
            // A client whose server does not answer: the start fails and leaves no user manager.
            var config = new RaldeRen.ProjectFileModel.ClientConfig { DefaultServerName = "Server" };
            // The port is free, with no listener, so the connection cannot succeed; the 2-second
            // timeout bounds how long the start takes to give up.
            config.ServerProjectConfigs.Add(new RaldeRen.ProjectFileModel.ServerProjectConfig
            {
                Name = "Server", ServerMachine = "127.0.0.1", ServerPort = Net.Tests.RuntimeHost.RuntimeHostStartTests.FreePort(), ConnectionTimeout = TimeSpan.FromSeconds(2)
            });
            var linker = new PDBLinker();
            Assert.Equal(StartResult.ExceptionStartingServer, await linker.StartAsync(new ClientSettings { ProjectName = "Plant", ProjectDirectory = Path.GetTempPath() }, config));

            // After the failed start the linker still answers calls rather than throwing: log-on
            // reports MethodCallFailed, and the user-name query returns null.
            var withCode = await linker.LogOnWithCodeAsync("1234", "secret");
            Assert.Equal(RemLogOnVerifySuccess.MethodCallFailed, withCode.Result);
#pragma warning disable CS0612
            Assert.Null(await linker.GetUserNamesAsync("Operators"));
#pragma warning restore CS0612
        }

        [Fact]
        public async Task ActiveAlarmIsListedAndAcknowledged()
        {
            var client = CreateClient(out var server);
            var alarms = new AlarmManager(client);
            client.AlarmManager = alarms;
            await alarms.StartAsync(CancellationToken.None);

            server.AlarmHandler(new RemAlarmStateInfo[]
            {
                new RemValueAlarm { ID = 1, Name = "Tank.Overflow", AssignmentName = "Level", State = RemAlarmStates.Active, Timestamp = DateTime.Now, Class = "Alarm", GroupFullName = "Tank" }
            });

            // Polls up to 100 times, 20 ms apart (about two seconds), until the pushed alarm shows
            // in the active list.
            AlarmItem[] active = new AlarmItem[0];
            for (var i = 0; i < 100 && active.Length == 0; i++)
            {
                await Task.Delay(20);
                active = await alarms.GetActiveAlarmsAsync();
            }

            var alarm = Assert.Single(active);
            // Acknowledges by alarm name here, while the end-to-end test acknowledges by ID.
            Assert.True(await alarms.AcknowledgeAlarmAsync(alarm.Name));
            // A value alarm is named by alarm name and assignment name.
            Assert.Equal(new[] { "Tank.Overflow#Level" }, server.Acknowledged);

            // The runtime reports the alarm inactive: it leaves the active list.
            server.AlarmHandler(new[] { new RemAlarmStateInfo { ID = 1, State = RemAlarmStates.Inactive, Timestamp = DateTime.Now } });
            // The same bounded poll, now waiting for the list to empty; the inactive state carries
            // only ID 1 to match the earlier alarm.
            for (var i = 0; i < 100 && active.Length == 1; i++)
            {
                await Task.Delay(20);
                active = await alarms.GetActiveAlarmsAsync();
            }

            Assert.Empty(active);
        }

        [Fact]
        public async Task ClassFilterWithoutServerPartFindsTheClassOnADesiredServer()
        {
            var client = CreateClient(out var server);
            // Class names carry a server prefix. The filter asks for "Warn" alone over servers A
            // and B, so it must resolve to B:Warn and keep alarm 1 but not alarm 2 of class
            // B:Info.
            server.AlarmClasses = new[] { new RemAlarmClass { Name = "B:Warn" }, new RemAlarmClass { Name = "B:Info" } };
            var alarms = new AlarmManager(client);
            client.AlarmManager = alarms;
            await alarms.StartAsync(CancellationToken.None);
            server.AlarmHandler(new RemAlarmStateInfo[]
            {
                new RemValueAlarm { ID = 1, Name = "Tank.Overflow", State = RemAlarmStates.Active, Timestamp = DateTime.Now, Class = "B:Warn", GroupFullName = "Tank" },
                new RemValueAlarm { ID = 2, Name = "Tank.Low", State = RemAlarmStates.Active, Timestamp = DateTime.Now, Class = "B:Info", GroupFullName = "Tank" }
            });
            // Waits until both alarms are active, so the filter has both to choose from.
            for (var i = 0; i < 100 && (await alarms.GetActiveAlarmsAsync()).Length < 2; i++)
            {
                await Task.Delay(20);
            }

            var current = await alarms.GetCurrentAlarmsAsync(new AlarmFilter { DesiredServers = "A;B", DesiredClasses = "Warn" });

            Assert.Equal(new uint[] { 1 }, current.Alarms.Select(a => a.ID));
        }

        [Fact]
        public async Task TextsAskedOfAClientWithoutAProjectAreNull()
        {
            // The client was never started and has no project, so both text requests return null
            // rather than throwing.
            var client = new RaldeRen.Runtime.System.ServerRuntimeClient();

            Assert.Null(await client.GetServerTextObjectsAsync(null, 1031, new[] { "@Text1", "@Text2" }));
            Assert.Null(await client.GetServerValueAsync(1031, "@Text1"));
        }
    }
}
