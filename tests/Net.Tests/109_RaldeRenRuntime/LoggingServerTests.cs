/*
 * Creates a logging server over a project with one category and a temporary runtime file path. It
 * then checks that adding an event with store set writes that file.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.LoggingServer;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class LoggingServerTests
    {
        // An event added to a category with store set is written to the runtime file, as an added category is.
        [Fact]
        public async Task An_event_added_with_store_is_saved_to_the_runtime_file()
        {
            // A unique name per run keeps runs apart; the test deletes the file once its existence
            // is confirmed.
            var path = Path.Combine(Path.GetTempPath(), "rt109-logging-" + Guid.NewGuid().ToString("N") + ".rt");
            var projectFile = new ProjectFile();
            var loggingSystem = new LoggingSystem();
            loggingSystem.Categories.Add(new Category { Name = "Operation" });
            projectFile.Systems.Add(loggingSystem);
            var server = new LoggingServer();
            // The InterfaceObjectDictionary is built with null, and the token never cancels; the
            // RuntimeObjectFile path is where a stored event should appear.
            await server.CreateAsync(new InterfaceObjectDictionary(null), new RuntimeObjectFile(path), projectFile, CancellationToken.None);

            var user = ExecutingUserInfo.Create(new RemClientInformation { CurrentUser = "Operator" });
            // The final true is the store flag; the file existing afterwards is the proof that the
            // event was written.
            Assert.True(await server.AddEventsAsync(user, "Operation", new[] { new RemLoggingEvent { Name = "Started", Enabled = true } }, true));

            Assert.True(File.Exists(path));
            File.Delete(path);
        }
    }
}
