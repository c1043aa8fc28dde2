/*
 * Answers the IServerAdapter calls that the client's variable and alarm managers make.
 * DispatchProxy.Create builds a proxy whose every interface call arrives in Invoke, which
 * dispatches on the method name alone and answers from the public Variables and AlarmClasses
 * fields. The change and alarm handlers the managers register are kept, so writes are pushed back
 * to them, and acknowledgements are recorded in call order. FakeRuntimeClient passes that adapter,
 * with fixed client settings, to whatever managers a test assigns to its properties. A test fills
 * Variables before the managers resolve handles, because every lookup by handle goes through that
 * dictionary.
 */
using System.Reflection;
using RaldeRen.PDBLink;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Language;
using RaldeRen.Runtime.System.Logging;
using RaldeRen.Runtime.System.Recipe;
using RaldeRen.Runtime.System.Storage;
using RaldeRen.Runtime.System.Trend;
using RaldeRen.Runtime.System.UserManagement;
using RaldeRen.RuntimeManagement;

namespace Net.Tests.RaldeRenRuntimeClient
{
    /// <summary>
    /// The project runtime's part for the client's managers: a few process variables and alarms
    /// behind the server adapter calls the variable and alarm managers make. A write or an
    /// acknowledgement is stored and reported back to the registered change handler, as the
    /// runtime does.
    /// </summary>
    public class FakeRuntimeServer : DispatchProxy
    {
        /// <summary>
        /// Keyed by full variable name; the handle is what managers pass in later calls and the
        /// type is reported in variable info. Handles should be unique and non-zero, since 0 is
        /// returned for unknown names and handle lookups take the first match.
        /// </summary>
        public Dictionary<string, (uint handle, TypeCode type, object value)> Variables = new();
        /// <summary>
        /// Set when a manager registers; while it is null, writes update Variables without
        /// reporting anything.
        /// </summary>
        public Action<RemVariableValueChange[]> ChangeHandler;
        public Action<RemAlarmStateInfo[]> AlarmHandler;
        /// <summary>
        /// The string argument of each AcknowledgeAlarmAsync call, in call order.
        /// </summary>
        public List<string> Acknowledged = new();
        /// <summary>
        /// Empty by default; a test assigns its classes before the alarm manager asks for them.
        /// </summary>
        public RemAlarmClass[] AlarmClasses = new RemAlarmClass[0];

        /// <summary>
        /// The proxy DispatchProxy.Create returns is itself a FakeRuntimeServer, so one object
        /// serves both as the adapter for the client and as the fake the test fills and inspects.
        /// </summary>
        public static FakeRuntimeServer Create(out IServerAdapter adapter)
        {
            adapter = DispatchProxy.Create<IServerAdapter, FakeRuntimeServer>();
            return (FakeRuntimeServer)(object)adapter;
        }

        /// <summary>
        /// Linear search by handle; an unknown handle gives the default pair, whose Key is null,
        /// and ValueOf then fails because a Dictionary indexer rejects a null key.
        /// </summary>
        private string NameOf(uint handle) => Variables.FirstOrDefault(v => v.Value.handle == handle).Key;

        /// <summary>
        /// Each read reports the stored value with the fixed quality 192, the current time and
        /// success.
        /// </summary>
        private RemVariableValue ValueOf(uint handle) => new RemVariableValue
        {
            VariableHandle = handle,
            Value = Variables[NameOf(handle)].value,
            Quality = 192,
            Timestamp = DateTime.Now,
            ErrorCode = RemVariableValueErrorCode.Succeeded
        };

        /// <summary>
        /// Only args[1] is read in any case and other arguments are ignored; matching by name alone
        /// means overloads of one name share a case.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            switch (targetMethod.Name)
            {
                case nameof(IVariablesAdapter.RegisterVariableValuesChangeHandler):
                    ChangeHandler = (Action<RemVariableValueChange[]>)args[1];
                    return null;
                case nameof(IVariablesAdapter.GetVariableHandlesAsync):
                    // Unknown names map to handle 0 instead of failing, so the result keeps one
                    // entry per requested name.
                    return Task.FromResult(((string[])args[1]).Select(n => Variables.TryGetValue(n, out var v) ? v.handle : 0u).ToArray());
                case nameof(IVariablesAdapter.GetFullVariableInfoAsync):
                    // Unknown names give a null entry, which again keeps positions aligned with
                    // the request.
                    return Task.FromResult(((string[])args[1]).Select(n => Variables.TryGetValue(n, out var v)
                        ? new RemVariableInfo { VariableFullName = n, VariableHandle = v.handle, DataType = v.type }
                        : null).ToArray());
                // Reading and attaching answer alike, from Variables at once; attaching records
                // nothing, as later changes reach the managers only through ChangeHandler.
                case nameof(IVariablesAdapter.ReadVariableValuesAsync):
                case nameof(IVariablesAdapter.AttachAndReadAsync):
                    return Task.FromResult(new RemReadVariableValuesResult
                    {
                        Succeeded = true,
                        VariableValues = ((uint[])args[1]).Select(ValueOf).ToArray()
                    });
                case nameof(IVariablesAdapter.DetachVariablesAsync):
                    // Detaching always succeeds with no per-variable errors.
                    return Task.FromResult(new RemDetachResult { Succeeded = true, ErrorCodes = new RemVariableErrorCode[0] });
                case nameof(IVariablesAdapter.WriteVariableValuesAsync):
                    var writes = (RemValueHandle[])args[1];
                    foreach (var write in writes)
                    {
                        var name = NameOf(write.VariableHandle);
                        // The stored type is kept and only the value is replaced; the written
                        // value is not converted to that type.
                        Variables[name] = (write.VariableHandle, Variables[name].type, write.Value);
                    }

                    // Changes are pushed synchronously before the write task is returned, each
                    // echoing the write's ChangeSource with quality 192 and the current time.
                    ChangeHandler?.Invoke(writes.Select(w => new RemVariableValueChange
                    {
                        VariableHandle = w.VariableHandle,
                        Value = w.Value,
                        Quality = 192,
                        Timestamp = DateTime.Now,
                        ChangeSource = w.ChangeSource
                    }).ToArray());
                    return Task.FromResult(new RemWriteVariableValuesResult { Succeeded = true, ErrorCodes = new RemVariableErrorCode[0] });
            }

            // A second switch for the alarm adapter; a name found in neither switch falls through
            // to NotSupportedException, so a manager calling any other method fails in the test.
            switch (targetMethod.Name)
            {
                case nameof(IAlarmAdapter.GetAlarmDefsAsync):
                    // Definitions and groups are always empty streams; only the classes come from
                    // the AlarmClasses field.
                    return Task.FromResult<RaldeRen.Communication.NetCommand.IReadOnlyStream<RemAlarmDef>>(new RaldeRen.Async.ReadOnlyInMemoryStream<RemAlarmDef>(new RemAlarmDef[0]));
                case nameof(IAlarmAdapter.GetAlarmClassesAsync):
                    return Task.FromResult<RaldeRen.Communication.NetCommand.IReadOnlyStream<RemAlarmClass>>(new RaldeRen.Async.ReadOnlyInMemoryStream<RemAlarmClass>(AlarmClasses));
                case nameof(IAlarmAdapter.GetAlarmGroupsAsync):
                    return Task.FromResult<RaldeRen.Communication.NetCommand.IReadOnlyStream<RemAlarmGroup>>(new RaldeRen.Async.ReadOnlyInMemoryStream<RemAlarmGroup>(new RemAlarmGroup[0]));
                case nameof(IAlarmAdapter.RegisterAlarmsChangeHandler):
                    AlarmHandler = (Action<RemAlarmStateInfo[]>)args[1];
                    return null;
                case nameof(IAlarmAdapter.AcknowledgeAlarmAsync):
                    Acknowledged.Add((string)args[1]);
                    // Every acknowledgement is reported as accepted.
                    return Task.FromResult(true);
            }

            throw new NotSupportedException(targetMethod.Name);
        }
    }

    /// <summary>
    /// A runtime client whose server adapter is the given one, for the managers the tests create.
    /// </summary>
    internal class FakeRuntimeClient : IServerRuntimeClient
    {
        private readonly IServerAdapter adapter;

        /// <summary>
        /// The settings are fixed to project Demo, version 7.3, full access and LCID 1031, German.
        /// </summary>
        public FakeRuntimeClient(IServerAdapter adapter)
        {
            this.adapter = adapter;
            Settings = new ClientSettings { ProjectName = "Demo", ProjectVersion = "7.3" };
            Settings.InitializeClientInformation(ClientAccessMode.Full);
            Settings.CurrentLcid = 1031;
        }

        public ClientSettings Settings { get; }
        public bool IsRunning => true;
        public string ProjectName => Settings.ProjectName;
        /// <summary>
        /// The managers start as null; a test creates the ones it needs and assigns them here.
        /// </summary>
        public IVariableManager VariableManager { get; set; }
        public ILanguageManager LanguageManager { get; set; }
        public IAlarmManager AlarmManager { get; set; }
        public IUserManager UserManager { get; set; }
        public ITrendManager TrendManager { get; set; }
        public IRecipeManager RecipeManager { get; set; }
        public ILoggingManager LoggingManager { get; set; }
        public IStorageHandlerManager StorageHandlerManager { get; set; }

        /// <summary>
        /// The events exist for the interface and are never raised by this class.
        /// </summary>
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        public event EventHandler<int> LanguageChanging;
        public event EventHandler<int> LanguageChanged;

        /// <summary>
        /// Starting a project is not supported, while StopAsync completes without doing anything.
        /// </summary>
        public Task<RemProjectStartInfo> StartAsync(string projectName, string runtimeVersion, CancellationToken cancellationToken = default, bool isViewer = false, string serverName = null, int serverPort = 7100) => throw new NotSupportedException();
        public Task<bool> StartDesignAsync(string projectName, string runtimeVersion) => throw new NotSupportedException();
        public Task StopAsync() => Task.CompletedTask;
        /// <summary>
        /// Text lookups answer with no texts and no value, whatever the keys.
        /// </summary>
        public Task<RemLocalizedTextObject[]> GetClientTextObjectsAsync(int lcid, IEnumerable<string> localizableTextKeys) => Task.FromResult(new RemLocalizedTextObject[0]);
        public Task<RemLocalizedTextObject[]> GetServerTextObjectsAsync(string serverAlias, int lcid, IEnumerable<string> localizableTextKeys) => Task.FromResult(new RemLocalizedTextObject[0]);
        public Task<object> GetServerValueAsync(int lcid, string localizableTextKey) => Task.FromResult<object>(null);

        /// <summary>
        /// Each adapter call runs synchronously on the caller's thread with client information
        /// taken from Settings.
        /// </summary>
        public void ExecuteServerAdapterAction(Action<IServerAdapter, RemClientInformation> action) => action(adapter, Settings.GetClientInformation());
        public TResult ExecuteServerAdapterFunction<TResult>(Func<IServerAdapter, RemClientInformation, TResult> func) => func(adapter, Settings.GetClientInformation());
        /// <summary>
        /// The function runs before the task is made, so an adapter method that returns a Task
        /// yields a Task wrapping that Task.
        /// </summary>
        public Task<TResult> ExecuteServerAdapterFunctionAsync<TResult>(Func<IServerAdapter, RemClientInformation, TResult> func) => Task.FromResult(func(adapter, Settings.GetClientInformation()));
    }
}
