/*
 * Abstract base for a runtime client that exposes the system managers as properties only derived
 * classes can assign. It leaves the connection and language events, starting and stopping, and
 * localized text lookup for subclasses to implement. This class never calls CreateSystemManagers,
 * so when the managers get filled is up to the subclass.
 */
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Language;
using RaldeRen.Runtime.System.Logging;
using RaldeRen.Runtime.System.Recipe;
using RaldeRen.Runtime.System.UserManagement;
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement;
using RaldeRen.RemoteService;
using System.Collections.Generic;
using RaldeRen.PDBLink;
using RaldeRen.Runtime.System.Trend;
using RaldeRen.Runtime.System.Storage;

namespace RaldeRen.Runtime.System
{
    public abstract class RuntimeClientBase : IRuntimeClient
    {
        /// <summary>
        /// Left for derived classes to set and read; this base class never touches it.
        /// </summary>
        protected bool isDesignTime;

        #region IRuntimeClient Member

        public abstract event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public abstract event EventHandler<int> LanguageChanging;

        public abstract event EventHandler<int> LanguageChanged;

        /// <summary>
        /// The manager properties have protected setters and stay null until a subclass assigns
        /// them.
        /// </summary>
        public IVariableManager VariableManager { get; protected set; }

        public ILanguageManager LanguageManager { get; protected set; }

        public IAlarmManager AlarmManager { get; protected set; }

        public IUserManager UserManager { get; protected set; }

        public ITrendManager TrendManager { get; protected set; }

        public ILoggingManager LoggingManager { get; protected set; }

        public IRecipeManager RecipeManager { get; protected set; }

        public IStorageHandlerManager StorageHandlerManager { get; protected set; }

        public abstract ClientSettings Settings { get; protected set; }

        public abstract bool IsRunning { get; }

        public abstract string ProjectName { get; }

        /// <summary>
        /// By default there is no cancellation, the client is not a viewer, the server name is null
        /// and the port is 7100.
        /// </summary>
        public abstract Task<RemProjectStartInfo> StartAsync(string projectName, string runtimeVersion, CancellationToken cancellationToken = default, bool isViewer = false, string serverName = null, int serverPort = 7100);

        public abstract Task<bool> StartDesignAsync(string projectName, string runtimeVersion);

        public abstract Task StopAsync();

        public abstract Task<RemLocalizedTextObject[]> GetClientTextObjectsAsync(int lcid, IEnumerable<string> localizableTextKeys);

        /// <summary>
        /// Unlike the client variant, this one takes a server alias to say which server supplies
        /// the texts.
        /// </summary>
        public abstract Task<RemLocalizedTextObject[]> GetServerTextObjectsAsync(string serverAlias, int lcid, IEnumerable<string> localizableTextKeys);

        public abstract Task<object> GetServerValueAsync(int lcid, string localizableTextKey);

        #endregion

        /// <summary>
        /// Implemented by derived classes to populate the manager properties above.
        /// </summary>
        protected abstract void CreateSystemManagers();
    }
}
