using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class TrendStorageTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rt109-trend-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        // The language and storage servers of an English project, as the runtime creates them.
        private async Task<(RaldeRen.Runtime.LanguageServer.LanguageServer, RaldeRen.Runtime.StorageServer.StorageServer)> CreateServersAsync()
        {
            var projectFile = new ProjectFile(new ProjectFileFactoryXaml(), Path.Combine(root, "Plant.vw7"));
            var projectSystem = new ProjectSystem { ServerConfig = new ServerConfig(), ClientConfig = new ClientConfig() };
            projectSystem.GlobalConfig.Lcid = 1033;
            projectFile.Systems.Add(projectSystem);
            var languages = new LanguageSystem();
            languages.Languages.Add(new Language { Name = "English", Lcid = 1033 });
            projectFile.Systems.Add(languages);

            var objects = new InterfaceObjectDictionary(null);
            objects.RegisterObject<IHostConfiguration>(new HostConfiguration().SetToDefaults().UsingSqlClientFactory<SQLiteClientFactory>());
            var languageServer = new RaldeRen.Runtime.LanguageServer.LanguageServer();
            await languageServer.CreateAsync(objects, null, projectFile, CancellationToken.None);
            await languageServer.InitializeAsync(CancellationToken.None);
            var storageServer = new RaldeRen.Runtime.StorageServer.StorageServer();
            await storageServer.CreateAsync(objects, null, projectFile, CancellationToken.None);
            return (languageServer, storageServer);
        }

        // The storage server makes the trend server's archive handler (as the trend archive does), the handler
        // creates a new archive file, writes a buffered sample of a trend into it on stop, and the file reads it back.
        [Fact]
        public async Task A_trend_sample_is_stored_in_a_new_archive_file_and_read_back()
        {
            var (languageServer, storageServer) = await CreateServersAsync();

            var archiveDirectory = Path.Combine(root, "Archive1");
            var configuration = new HistoricalFileStorageHandlerConfiguration { Name = "Archive1", Directory = archiveDirectory };
            var handler = (TrendDataFileStorageHandler)await storageServer.CreateStorageHandlerAsync<ITrendDataStorageHandler>(new TrendServer(), configuration);
            Assert.NotNull(handler);
            await handler.StartAsync();

            var timestamp = new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);
            var trend = new TrendObject(new Trend { Name = "Level" }, null, languageServer);
            await handler.AddSampleToCacheAsync(new StorableTrendSample(new RemSample { Timestamp = timestamp, Value = 42.5, State = RemSampleStates.Standard }, trend));
            await handler.StopAsync();

            var file = await handler.OpenFileAsync(await handler.GetCurrentContextNameAsync());
            Assert.NotNull(file);
            try
            {
                var stored = await file.GetStoredEntriesAsync(Array.Empty<IClause>(), null);
                var definition = Assert.Single(stored.TrendDefinitions);
                Assert.Equal("Level", definition.Name);
                var sample = Assert.Single(stored.Samples);
                Assert.Equal(definition.Id, sample.TrendDefinitionId);
                Assert.Equal(42.5, sample.Value);
                Assert.Equal(timestamp, sample.Timestamp);
            }
            finally
            {
                await file.CloseAsync();
                ((IDisposable)file).Dispose();
            }
        }

        // A writer waits for its buffered entry; when the flush to the file fails (e.g. a database write error),
        // the writer gets that error instead of a report that the entry was stored.
        [Fact]
        public async Task A_failed_flush_is_reported_to_the_waiting_writer()
        {
            _ = new RaldeRen.Runtime.StorageServer.StorageServer();
            using var scheduler = new RaldeRen.Runtime.Internals.SchedulerService();
            var buffer = new RaldeRen.Runtime.StorageServer.StorageBuffer<int>();
            buffer.Initialize(null, scheduler);
            buffer.FlushBufferedDataCallback = async entries =>
            {
                await Task.Yield();
                throw new IOException("disk full");
            };
            await buffer.StartAsync();

            var written = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            await buffer.AddEntryAsync(7, written);
            await buffer.FlushAsync();

            await Assert.ThrowsAsync<IOException>(() => written.Task);
            await buffer.StopAsync();
        }

        // An archive whose files change by trigger is told to start a new context without a new or a historical
        // name: the new context is started under the default name.
        [Fact]
        public async Task A_new_context_without_names_is_started_under_the_default_name()
        {
            var (_, storageServer) = await CreateServersAsync();

            var configuration = new HistoricalFileStorageHandlerConfiguration
            {
                Name = "Archive1",
                Directory = Path.Combine(root, "Archive1"),
                StorageChangeEvent = StorageChangeEvent.ByTrigger,
            };
            var handler = (TrendDataFileStorageHandler)await storageServer.CreateStorageHandlerAsync<ITrendDataStorageHandler>(new TrendServer(), configuration);
            await handler.StartAsync();
            try
            {
                var user = ExecutingUserInfo.Create(new RemClientInformation { ClientId = Guid.NewGuid(), CurrentUser = "Operator", MachineName = "HMI1" });
                Assert.Equal(RaldeRen.RemoteService.RemStartNewStorageSuccess.Succeeded, await handler.StartNewContextNameAsync(user, null, null));
            }
            finally
            {
                await handler.StopAsync();
            }
        }

        // The runtime activates the storage server after its archive handler was made: the handler starts and the
        // server reports running, as the other server modules do.
        [Fact]
        public async Task An_activated_storage_server_reports_running()
        {
            var (_, storageServer) = await CreateServersAsync();
            var configuration = new HistoricalFileStorageHandlerConfiguration { Name = "Archive1", Directory = Path.Combine(root, "Archive1") };
            Assert.NotNull(await storageServer.CreateStorageHandlerAsync<ITrendDataStorageHandler>(new TrendServer(), configuration));
            await storageServer.InitializeAsync(CancellationToken.None);

            Assert.Equal(RemServerRuntimeStatus.Running, (await storageServer.ActivateAsync(CancellationToken.None)).Status);
            await storageServer.DeactivateAsync();
        }

        // A recipe is saved to "Batch1" while a folder of that file's name stands where the recipe file goes, so the
        // file cannot be written: the save says the file was not created, not that it succeeded.
        [Fact]
        public async Task A_recipe_file_that_cannot_be_written_is_not_reported_saved()
        {
            var (_, storageServer) = await CreateServersAsync();
            var directory = Path.Combine(root, "Recipes");
            Directory.CreateDirectory(Path.Combine(directory, "Batch1.xml"));
            var configuration = new RecipeFileStorageHandlerConfiguration { Directory = directory, Extension = "xml" };
            var handler = await storageServer.CreateStorageHandlerAsync<IRecipeStorageHandler>(new RecipeServer(), configuration);
            Assert.NotNull(handler);

            var data = new StorableRecipeDataFromFile
            {
                RecipeInfo = new RecipeIndex { ClassName = "Mixer", Name = "Batch1", LastSavedByUser = "Operator", LastSavedFromMachine = "HMI1", LastSaved = new DateTimeOffset(2026, 3, 1, 10, 0, 0, TimeSpan.Zero) },
                Values = new IRecipeValue[] { new XmlRecipeValue { VariableName = "Mixer.Speed", Value = 1200, DefinitionValueType = typeof(int) } },
            };
            var user = ExecutingUserInfo.Create(new RemClientInformation { ClientId = Guid.NewGuid(), CurrentUser = "Operator", MachineName = "HMI1" });
            Assert.Equal(RaldeRen.RemoteService.RemRecipeActionSuccess.FileNotCreated, await handler.SaveAsync(user, "Batch1", new IStoredRecipeData[] { data }, false));
        }

        private static RemSample Sample(int minute) =>
            new RemSample { Timestamp = new DateTime(2026, 3, 1, 10, minute, 0, DateTimeKind.Utc), Value = (double)minute };

        // The buffered samples gave a trend only a sample after the interval; the file supplies the sample
        // before the interval, which is kept beside the buffered one.
        [Fact]
        public void A_file_sample_before_the_interval_fills_the_empty_slot()
        {
            var before = Sample(5);
            var after = Sample(50);

            var merged = ("Level", before, (RemSample)null).UpdateIntervall(((RemSample)null, after));

            Assert.Same(before, merged.Item1);
            Assert.Same(after, merged.Item2);
        }

        // The buffered samples gave a trend only a sample before the interval; the file supplies the sample
        // after the interval, which is kept beside the buffered one.
        [Fact]
        public void A_file_sample_after_the_interval_fills_the_empty_slot()
        {
            var before = Sample(5);
            var after = Sample(50);

            var merged = ("Level", (RemSample)null, after).UpdateIntervall((before, (RemSample)null));

            Assert.Same(before, merged.Item1);
            Assert.Same(after, merged.Item2);
        }
    }
}
