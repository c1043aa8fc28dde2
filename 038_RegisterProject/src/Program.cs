/*
 * Command-line tool that sends a built file's directory and base name to a registration service
 * over a local channel and prints the outcome. Main takes the first argument as the file path and
 * blocks on RegisterAsync. RegisterAsync checks that the file exists and sets up a client channel
 * and a registration proxy. The channel's Connected handler initializes the proxy, registers the
 * project, and hands the result or error to a shared TaskCompletionSource. The caller connects,
 * waits at most five seconds on that source, turns the result code into a message, and pauses
 * before returning.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using RaldeRen.Communication;
using RaldeRen.Communication.TransportChannels;
using RaldeRen.ErrorHandling;
using RaldeRen.RuntimeManagement;
// ReSharper disable PossibleNullReferenceException

namespace RegisterProject
{
    class Program
    {
        /// <summary>
        /// To let a SybeRen Server-Adapter receive the plugin-path of a to-be-registered automation(-plugin) project, 
        /// call RegisterProject from a project-specific BUILD-EVENT, passing $(TargetPath) as OperandsString:
        /// eg ["...\RegisterProject.exe" "$(TargetPath)"]
        /// </summary>
        public static void Main(string[] args)
        {
            // With no argument, or a blank first argument, the program exits without output.
            if (args != null && args.Length > 0 && !string.IsNullOrWhiteSpace(args[0]))
            {
                // GetAwaiter().GetResult() blocks the synchronous Main until registration ends and
                // rethrows any exception unwrapped rather than as an AggregateException.
                RegisterAsync(args[0]).GetAwaiter().GetResult();
            }
        }

        private static async Task RegisterAsync(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                Console.WriteLine("Registering project failed. Path doesn't exists: " + filePath);
                // Waiting for Enter keeps the error readable when the tool runs from a build
                // event.
                Console.ReadLine();
                return;
            }

            // A relative argument is resolved against the current directory, so "bin\Proj.dll"
            // becomes an absolute path before it is split into directory and name.
            filePath = fileInfo.FullName;
            Console.WriteLine("Registering project: " + filePath);

            // reset registration result
            var registrationCompleted = new TaskCompletionSource<RegisterProjectSuccess>();

            var clientChannel = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, "SybeRen RegisterProject");
            var registrationProxy = new ProjectRegistrationProxy();

            // in client connected handler, propagate up to RegisterProject
            clientChannel.Connected += async (sender, ea) =>
            {
                // For "C:\p\bin\Proj.dll" this gives ProjectDirectory "C:\p\bin" and ProjectName
                // "Proj".
                var registration = new RemProjectRegistration
                {
                    ProjectDirectory = Path.GetDirectoryName(filePath),
                    ProjectName = Path.GetFileNameWithoutExtension(filePath)
                };
                // Any exception from initialization or RegisterProject is passed to the waiting code
                // through the completion source and printed by the general catch below.
                try
                {
                    // The proxy is initialized on the now-connected channel with no time limit of
                    // its own; only the caller's five-second wait bounds it.
                    await registrationProxy.InitializeAsync(clientChannel, Timeout.InfiniteTimeSpan).AsTask().ConfigureAwait(false);
                    var result = registrationProxy.RegisterProject(registration);
                    registrationCompleted.SetResult(result);
                }
                catch (Exception ex)
                {
                    registrationCompleted.SetException(ex);
                }
            };

            // The Connected handler is attached before connecting, so a Connected event raised
            // during the connect is not missed.
            var connectClientTask = Task.Run(async () => { await clientChannel.ConnectAsync(); });
            await connectClientTask.ConfigureAwait(false);

            var timeout = TimeSpan.FromSeconds(5); // wait 5 seconds at max
            // The timer starts only after ConnectAsync finishes, so the five seconds cover proxy
            // initialization and registration, not the connect itself.
            var timeoutCts = new CancellationTokenSource(timeout);

            try
            {
                // wait for result
                var success = await registrationCompleted.Task.WithCancellation(timeoutCts.Token).ConfigureAwait(false);
                // Six of the result codes count as success; each of the others gets its own
                // failure message.
                switch (success)
                {
                    case RegisterProjectSuccess.Succeeded:
                    case RegisterProjectSuccess.RegistrationChanged:
                    case RegisterProjectSuccess.AlreadyRegistered:
                    case RegisterProjectSuccess.Overwritten:
                    case RegisterProjectSuccess.Unchanged_PreferdValuesNotChanged:
                    case RegisterProjectSuccess.ProjectRestartRequired:
                        {
                            Console.WriteLine($"Project registration successful. Result: {success}");
                            break;
                        }
                    case RegisterProjectSuccess.IsLoadedError:
                        {
                            Console.WriteLine($"Changing project configuration failed, the project must be in unloaded state. Result: {success}");
                            break;
                        }
                    case RegisterProjectSuccess.ProjectDoesNotExist:
                        {
                            Console.WriteLine($"Changing project configuration failed, the project does not exists. Result: {success}");
                            break;
                        }
                    case RegisterProjectSuccess.NeedVersionToRegister:
                        {
                            Console.WriteLine($"Changing project configuration failed, the project version is needed. Result: {success}");
                            break;
                        }
                    case RegisterProjectSuccess.Failed:
                        {
                            Console.WriteLine($"Changing project configuration failed, the reason is unknown. Result: {success}");
                            break;
                        }
                    default:
                        // An unlisted result code throws here, and the general catch below prints
                        // it and waits for Enter.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation of the wait is reported as a timeout, with no pause for input.
                Console.WriteLine("Timeout: SybeRen Server Manager unavailable");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Console.WriteLine("Press any key to continue.");
                Console.ReadLine();
            }
            // The method finishes only three seconds later, so the process exits after that delay.
            await Task.Delay(3000).ConfigureAwait(false);
        }

    }
}
