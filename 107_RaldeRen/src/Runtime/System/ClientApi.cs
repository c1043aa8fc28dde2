/*
 * Declares the runtime client contracts. IRuntimeClient is the hub: it carries settings, running
 * state and project name, exposes one manager per subsystem, raises connection and language
 * events, starts and stops a project, and fetches localized text objects. IClientRuntime adds a
 * way to run a function against a named server's runtime. IServerRuntimeClient adds synchronous
 * and asynchronous calls that receive an IServerAdapter together with RemClientInformation.
 * ISystemManager is the start, suspend and resume lifecycle extended by the alarm, variable, trend
 * and recipe manager interfaces; the logging and storage manager interfaces do not extend it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.PDBLink;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Language;
using RaldeRen.Runtime.System.Logging;
using RaldeRen.Runtime.System.Recipe;
using RaldeRen.Runtime.System.Storage;
using RaldeRen.Runtime.System.Trend;
using RaldeRen.Runtime.System.UserManagement;

namespace RaldeRen.Runtime.System
{
  public interface IRuntimeClient
  {
    ClientSettings Settings { get; }
    bool IsRunning { get; }
    string ProjectName { get; }
    IVariableManager VariableManager { get; }
    ILanguageManager LanguageManager { get; }
    IAlarmManager AlarmManager { get; }
    IUserManager UserManager { get; }
    ITrendManager TrendManager { get; }
    IRecipeManager RecipeManager { get; }
    ILoggingManager LoggingManager { get; }

    IStorageHandlerManager StorageHandlerManager { get; }

    event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
    event EventHandler<int> LanguageChanging;
    event EventHandler<int> LanguageChanged ;

    /// <summary>
    /// The cancellation token comes before isViewer, serverName and serverPort, so a caller who
    /// sets those must also pass a token or use named arguments. serverName defaults to null and
    /// serverPort to 7100.
    /// </summary>
    Task<RaldeRen.RuntimeManagement.RemProjectStartInfo> StartAsync(string projectName, string runtimeVersion, CancellationToken cancellationToken = default(CancellationToken), bool isViewer = false, string serverName = null, int serverPort = 7100);
    Task<bool> StartDesignAsync(string projectName, string runtimeVersion);
    Task StopAsync();

    Task<RemLocalizedTextObject[]> GetClientTextObjectsAsync(int lcid, IEnumerable<string> localizableTextKeys);
    Task<RemLocalizedTextObject[]> GetServerTextObjectsAsync(string serverAlias, int lcid, IEnumerable<string> localizableTextKeys);
    Task<object> GetServerValueAsync(int lcid, string localizableTextKey);
  }

  public interface IClientRuntime : IRuntimeClient
  {
    TRes CallServerRuntimeFunction<TRes>(string serverName, Func<IServerRuntimeClient, TRes> func);
  }

  public interface IServerRuntimeClient : IRuntimeClient
  {
    void ExecuteServerAdapterAction(Action<IServerAdapter, RaldeRen.RuntimeManagement.RemClientInformation> action);
    TResult ExecuteServerAdapterFunction<TResult>(Func<IServerAdapter, RaldeRen.RuntimeManagement.RemClientInformation, TResult> func);
    Task<TResult> ExecuteServerAdapterFunctionAsync<TResult>(Func<IServerAdapter, RaldeRen.RuntimeManagement.RemClientInformation, TResult> func);
  }

  public interface ISystemManager
  {
    Task StartAsync(CancellationToken cancellationToken);
    Task SuspendAsync();
    Task ResumeAsync();
  }
}
