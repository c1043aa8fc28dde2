using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.UserManagerServer;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class UserManagerServerTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rt109-users-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        // The storage server makes the user manager's runtime file handler, as the user manager server does on start.
        private async Task<IUserManagerStorageHandler> CreateStorageHandlerAsync()
        {
            var projectFile = new ProjectFile(new ProjectFileFactoryXaml(), Path.Combine(root, "Plant.vw7"));
            var projectSystem = new ProjectSystem { ServerConfig = new ServerConfig(), ClientConfig = new ClientConfig() };
            projectSystem.GlobalConfig.Lcid = 1033;
            projectFile.Systems.Add(projectSystem);

            var objects = new InterfaceObjectDictionary(null);
            objects.RegisterObject<IHostConfiguration>(new HostConfiguration().SetToDefaults().UsingSqlClientFactory<SQLiteClientFactory>());
            var storageServer = new RaldeRen.Runtime.StorageServer.StorageServer();
            await storageServer.CreateAsync(objects, null, projectFile, CancellationToken.None);

            var configuration = new UserManagerFileConfig(new UserManagerSystem()) { Directory = Path.Combine(root, "RuntimeData") };
            var handler = await storageServer.CreateStorageHandlerAsync<IUserManagerStorageHandler>(new UserManagerServer(), configuration);
            Assert.NotNull(handler);
            await handler.StartAsync();
            return handler;
        }

        // Changing one user's password prunes that user's history by age; passwords used after the cutoff stay,
        // older ones go, and the history of every other user is left alone.
        [Fact]
        public async Task Pruning_one_users_password_history_keeps_recent_passwords_and_other_users()
        {
            var handler = await CreateStorageHandlerAsync();
            var now = new DateTime(2026, 6, 1, 12, 0, 0);
            await handler.AddPasswordToHistoryAsync("Anna", new FormerPassword { CryptedPassword = 11, TimeChanged = now.AddDays(-100) });
            await handler.AddPasswordToHistoryAsync("Anna", new FormerPassword { CryptedPassword = 12, TimeChanged = now.AddDays(-2) });
            await handler.AddPasswordToHistoryAsync("Ben", new FormerPassword { CryptedPassword = 21, TimeChanged = now.AddDays(-5) });

            await handler.RemoveExpiredPasswordsFromHistoryAsync("Anna", now.AddDays(-30), 0);

            Assert.Equal(new[] { 12 }, (await handler.GetPasswordHistoryAsync("Anna")).Select(p => p.CryptedPassword).ToArray());
            Assert.Equal(new[] { 21 }, (await handler.GetPasswordHistoryAsync("Ben")).Select(p => p.CryptedPassword).ToArray());
            await handler.StopAsync();
        }

        // A user row stored without a remaining log-on count (as the password history creates it) reads back
        // empty, so a wrong password starts counting from the group's limit instead of locking at once.
        [Fact]
        public async Task A_stored_empty_remaining_log_on_count_reads_back_empty()
        {
            var handler = await CreateStorageHandlerAsync();
            await handler.AddPasswordToHistoryAsync("Anna", new FormerPassword { CryptedPassword = 11, TimeChanged = new DateTime(2026, 6, 1) });

            var user = await handler.GetUserHistoryAsync("Anna");

            Assert.NotNull(user);
            Assert.Null(user.RemainingLogOns);
            await handler.StopAsync();
        }
    }
}
