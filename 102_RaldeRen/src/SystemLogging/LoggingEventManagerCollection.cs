/*
 * Turns one logging manager into a set of named sub-managers: during Init it creates one T per
 * name from OnGetLoggingEventManagerNames, initializes each with the same project file and
 * services, and indexes them by name so callers can route a logging call to one category.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;

namespace RaldeRen.SystemLogging
{
    public abstract class LoggingEventManagerCollection<T> : LoggingEventManager
        where T : NamedLoggingEventManager, new()
    {
        protected LoggingEventManagerCollection() { }

        protected override void OnInitialized(string traceModuleName, ProjectFile projectFile, ILocalizationValuesService localizationService, ISystemLoggingServer loggingServer)
        {
            Categories = new Dictionary<string, T>();

            foreach (var loggingEventMangerName in OnGetLoggingEventManagerNames(projectFile))
            {
                // Name is set before Init because NamedLoggingEventManager registers its category
                // under that name.
                var loggingEventManager = new T { Name = loggingEventMangerName };
                loggingEventManager.Init(traceModuleName, projectFile, localizationService, loggingServer);
                // Dictionary.Add throws on a repeated name, which stops initialization of the
                // managers after it.
                Categories.Add(loggingEventManager.Name, loggingEventManager);
            }

            base.OnInitialized(traceModuleName, projectFile, localizationService, loggingServer);
        }

        protected abstract IEnumerable<string> OnGetLoggingEventManagerNames(ProjectFile projectFile);

        public IDictionary<string, T> Categories { get; private set; }


        /// <summary>
        /// Categories is null until Init has run. An empty or unknown category name, a null action,
        /// or an action that returns null all give a completed task without logging.
        /// </summary>
        public Task InvokeAsync(string categoryName, Func<T, Task> loggingActionAsync)
        {
            if (string.IsNullOrEmpty(categoryName))
            {
                return Task.CompletedTask;
            }

            T loggingManager;
            if (Categories.TryGetValue(categoryName, out loggingManager))
            {
                return loggingActionAsync?.Invoke(loggingManager) ?? Task.CompletedTask;
            }

            return Task.CompletedTask;
        }

        public void Invoke(string categoryName, Action<T> loggingAction)
        {
            if (string.IsNullOrEmpty(categoryName))
            {
                return;
            }

            T loggingManager;
            if (Categories.TryGetValue(categoryName, out loggingManager) && loggingAction != null)
            {
                loggingAction(loggingManager);
            }
        }
    }
}
