/*
 * Wraps one driver instance so that each call into it is queued as a task on a single shared
 * DedicatedThreadTaskScheduler, and exposes every driver operation as a Task.
 * InitializeDriverAsync has to run first. It initialises the driver, then reads its capability
 * flags and version strings and sends the channel name, project name and configuration, all
 * through that scheduler. ExitDriverAsync marks the client as unloaded, waits for the driver's
 * Exit to run on the scheduler, and then disposes the scheduler. A null driver marks the client as
 * not loaded from the start.
 */
namespace RaldeRen.Runtime.VariableServer.DriverClient
{
    using System;
    using System.Threading.Tasks;
    using ProcessManagement;
    using RaldeRen.Driver;
    using RaldeRen.Driver.Diagnostic;

    internal class DriverClient
    {
        /// <summary>
        /// Created anew by each InitializeDriverAsync and handed to the driver during
        /// initialisation. It stays null until then.
        /// </summary>
        private DriverEventLog log;
        private readonly DedicatedThreadTaskScheduler scheduler;
        private readonly TaskFactory taskFactory;
        private readonly IRaldeRenDriver theDriver;

        internal DriverClient(IRaldeRenDriver driverInstance)
        {
            // With no driver instance the client is unloaded from the start, so
            // InitializeDriverAsync returns false without touching the driver.
            this.IsNotLoaded = driverInstance == null;
            this.theDriver = driverInstance;
            this.scheduler = new DedicatedThreadTaskScheduler();
            this.taskFactory = new TaskFactory(this.scheduler);
        }

        public string DriverVersion { get; private set; }

        public string InterfaceVersion { get; private set; }

        public bool SupportMultiThreading { get; private set; }

        internal bool ReadArrayElements { get; private set; }

        internal bool ReadStructBranches { get; private set; }

        internal bool ReadStructElements { get; private set; }

        internal bool SupportStructures { get; private set; }

        internal bool WriteArrayElements { get; private set; }

        internal bool WriteBits { get; private set; }

        internal bool WriteStructBranches { get; private set; }

        internal bool WriteStructElements { get; private set; }

        public bool IsNotLoaded { get; private set; }

        public IDriverDebugConfiguration DriverDebugConfig
        {
            // The as cast yields null when the driver does not implement the debug interface.
            get { return this.theDriver as IDriverDebugConfiguration; }
        }

        internal async Task ExitDriverAsync()
        {
            // Set before Exit runs, so any later InitializeDriverAsync returns false straight
            // away.
            this.IsNotLoaded = true;
            if (this.theDriver != null)
            {
                await this.taskFactory.StartNew(() =>
                {
                    this.theDriver.Exit();
                }, TaskCreationOptions.LongRunning).ConfigureAwait(false);
            }
            // The scheduler is disposed only after the awaited Exit task completes. It is also
            // disposed when there is no driver.
            this.scheduler.Dispose();
        }

        internal async Task<bool> InitializeDriverAsync(DataChannelObject channelObject, string driverConfiguration, string projectName)
        {
            if (this.IsNotLoaded)
            {
                return false;
            }

            this.log = new DriverEventLog(channelObject);

            var initialized = await this.taskFactory.StartNew(() =>
            {
                // Initialisation is queued on the driver scheduler, like every other driver call.
                return this.theDriver.InitNextGenerationDriver(this.log, RunTimeType.Runtime);
            }, TaskCreationOptions.LongRunning);

            if (initialized)
            {
                // These property and configuration calls run on the driver thread.
                return await this.taskFactory.StartNew(() =>
                {
                    // GetDriverProperty turns any missing or non-bool answer into false, so a
                    // capability the driver does not report counts as unsupported.
                    this.WriteArrayElements = this.GetDriverProperty(nameof(this.WriteArrayElements));
                    this.WriteStructElements = this.GetDriverProperty(nameof(this.WriteStructElements));
                    this.WriteStructBranches = this.GetDriverProperty(nameof(this.WriteStructBranches));
                    this.WriteBits = this.GetDriverProperty(nameof(this.WriteBits));
                    this.ReadArrayElements = this.GetDriverProperty(nameof(this.ReadArrayElements));
                    this.ReadStructElements = this.GetDriverProperty(nameof(this.ReadStructElements));
                    this.ReadStructBranches = this.GetDriverProperty(nameof(this.ReadStructBranches));
                    this.SupportMultiThreading = this.GetDriverProperty(nameof(this.SupportMultiThreading));
                    this.SupportStructures = this.GetDriverProperty(nameof(this.SupportStructures));
                    this.InterfaceVersion = this.GetDriverInfo(nameof(this.InterfaceVersion));
                    this.DriverVersion = this.GetDriverInfo(nameof(this.DriverVersion));

                    // The channel name is always sent. The project name is sent only when it is
                    // non-empty.
                    this.theDriver.SetDriverProperty("ChannelName", channelObject.Name);
                    if (!String.IsNullOrEmpty(projectName))
                    {
                        this.theDriver.SetDriverProperty("ProjectName", projectName);
                    }

                    if (!String.IsNullOrEmpty(driverConfiguration))
                    {
                        // When a configuration is given, the driver's PutConfig result becomes the
                        // overall result of initialisation. Without one, the result is true.
                        return this.theDriver.PutConfig(driverConfiguration);
                    }
                    return true;
                }, TaskCreationOptions.LongRunning);
            }
            else
            {
                // A failed initialisation marks the client as unloaded, so a second attempt
                // returns false. The method still returns the false from initialisation.
                this.IsNotLoaded = true;
            }
            return initialized;
        }

        private string GetDriverInfo(string propertyName)
        {
            // A null or non-string answer gives an empty string, so both version properties are
            // non-null after a successful initialisation.
            var val = this.theDriver.GetDriverProperty(propertyName);
            if (val is string)
            {
                return (val as string);
            }
            return "";
        }

        private bool GetDriverProperty(string propertyName)
        {
            var val = this.theDriver.GetDriverProperty(propertyName);
            // The pattern check makes null and non-bool values read as false.
            return val is bool && (bool)val;
        }

        public Task WriteAsync(IDriverData dataToWrite)
        {
            // The task carries the driver's return value, but the signature exposes only
            // completion. A caller would have to cast to Task of the result type to read it.
            return this.taskFactory.StartNew(() =>
            {
                return this.theDriver.SyncWrite(dataToWrite);
            }, TaskCreationOptions.LongRunning);
        }

        public Task ReadAsync(IDriverData dataToWrite)
        {
            return this.taskFactory.StartNew(() =>
            {
                return this.theDriver.SyncRead(dataToWrite);
            }, TaskCreationOptions.LongRunning);
        }

        public Task ChangeGroupActiveStateAsync(string[] groupNames, bool[] states)
        {
            return this.taskFactory.StartNew(() =>
            {
                return this.theDriver.ChangeGroupActiveState(groupNames, states);
            }, TaskCreationOptions.LongRunning);
        }

        public Task ChangeItemActiveStatesAsync(IActivationData activate, IActivationData deactivate)
        {
            return this.taskFactory.StartNew(() =>
            {
                return this.theDriver.ChangeItemActiveStates(activate, deactivate);
            }, TaskCreationOptions.LongRunning);
        }

        public Task StartCommunicationAsync()
        {
            return this.taskFactory.StartNew(() =>
            {
                return this.theDriver.StartCommunication();
            }, TaskCreationOptions.LongRunning);
        }

        public Task<bool> AddItemsAsync(IItemGroup[] iga)
        {
            return this.taskFactory.StartNew(() =>
            {
                return this.theDriver.AddItems(iga);
            }, TaskCreationOptions.LongRunning);
        }

        public Task<IDriverResult[]> GetResultsAsync()
        {
            return this.taskFactory.StartNew(() =>
            {
                return this.theDriver.GetResults();
            }, TaskCreationOptions.LongRunning);
        }

        public Task<InitSuccess> SetAddressAsync(int serverHandle, string address)
        {
            return this.taskFactory.StartNew(() =>
            {
                return this.theDriver.SetAddress(serverHandle, address);
            }, TaskCreationOptions.LongRunning);
        }

        public Task<(bool asynCompleted, int asyncReadId)> BeginReadAsync(IAsyncMultiData asyncMultiData)
        {
            // The out parameter cannot be returned through a Task directly, so it is packed into a
            // tuple together with AsyncRead's return value.
            return this.taskFactory.StartNew(() =>
            {
                var asyncReturn = this.theDriver.AsyncRead(asyncMultiData, out int asyncReadId);
                return (asyncReturn, asyncReadId);
            }, TaskCreationOptions.LongRunning);
        }
    }
}
