using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class StorageHandlerTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rt109-storage-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        // An archive whose files change by trigger is told to start a new context without a new or a historical
        // name: the new context is started under the default name.
        [Fact]
        public async Task A_new_context_without_names_is_started_under_the_default_name()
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
                Assert.Equal(RemStartNewStorageSuccess.Succeeded, await handler.StartNewContextNameAsync(user, null, null));
            }
            finally
            {
                await handler.StopAsync();
            }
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
