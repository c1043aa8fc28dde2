/*
 * Base for category-based system logging: subclasses call LogMethod from public methods whose
 * names are event names, and each call is both traced locally and sent to a logging server. Init
 * must run first; it stores the localization service and server, registers the category with the
 * project file, then lets subclasses finish setup. Each log call reflects over the calling
 * method's parameters, drops the ignored log* names and writes a readable trace line. It then
 * looks the event up in Category by method name, and only for an enabled event are the argument
 * values matched to its attached parameters and passed to the server.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Reflection;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.SystemLogging
{
    public abstract class LoggingEventManager
    {
        private List<RemLoggingEntry> qeuedEntries;
        private ILocalizationValuesService localizationValueService;
        private ISystemLoggingServer systemLoggingServer;

        /// <summary>
        /// When false, the log methods skip the DebugTrace line but still send entries to the
        /// server.
        /// </summary>
        protected bool AutoTraceEnabled
        {
            get;
            set;
        } = true;

        protected LoggingEventManager() { }

        public void Init(string traceModuleName, ProjectFile projectFile, ILocalizationValuesService localizationService, ISystemLoggingServer loggingServer)
        {
            TraceModuleName = traceModuleName;
            localizationValueService = localizationService;
            systemLoggingServer = loggingServer;
            
            // Category is assigned before OnInitialized so overrides can already use it; until
            // Init runs, Category and the server stay null and CreateSystemLogEntryAsync returns
            // without logging.
            Category = OnAddCategory(projectFile);
            OnInitialized(traceModuleName, projectFile, localizationService, loggingServer);
        }

        /// <summary>
        /// The default registers a category keyed only by the concrete type;
        /// NamedLoggingEventManager also passes its Name.
        /// </summary>
        protected virtual Category OnAddCategory(ProjectFile projectFile)
        {
            return projectFile.AddCategory(this.GetType());
        }

        protected virtual void OnInitialized(string traceModuleName, ProjectFile projectFile, ILocalizationValuesService localizationService, ISystemLoggingServer loggingServer)
        { }

        public Category Category { get; protected set; }

        #region FormSystemLogging
        /// <summary>
        /// The CallerMemberName default fills eventName with the calling method's name, so a call
        /// made from SystemStarted logs the SystemStarted event.
        /// </summary>
        protected void LogMethod(string userName, string machineName, [CallerMemberName] string eventName = "")
        {
            LogMethod(userName, machineName, DateTimeOffset.Now, new object[0], eventName);
        }
        protected void LogMethod(string userName, string machineName, object[] loggingMethodParameters, [CallerMemberName] string eventName = "")
        {
            LogMethod(userName, machineName, DateTimeOffset.Now, loggingMethodParameters, eventName);
        }

        protected async void LogMethod(string userName, string machineName, DateTimeOffset timestamp, object[] loggingMethodParameters, [CallerMemberName]string eventName = "")
        {
            // Type.GetMethod(string) searches only public methods and throws
            // AmbiguousMatchException for overloaded names; a null result leaves parameters null,
            // so every parameter name passed on is null.
            var methodInfo = this.GetType().GetMethod(eventName);

            // Removing the ignored names lines the reflected list up with loggingMethodParameters:
            // for RecipeValueChanged the six declared parameters shrink to recipeClass,
            // recipeMemberName, previousValue, currentValue, matching the four values at positions
            // 0 to 3.
            var parameters = methodInfo?.GetParameters().Where(pi => !IgnoredMethodParameterNames.Contains(pi.Name)).ToArray();

            if (AutoTraceEnabled && DebugTrace.Instance.CheckToTrace(DebugTraceLevel.UserAction, TraceModuleName))
            {
                DebugTrace.Instance.WriteThis(TraceModuleName, DebugTraceLevel.UserAction, this.GetTraceableText(eventName, parameters?.Select(p => p.Name).ToArray(), loggingMethodParameters));    
            }

            // This async void method gives control back to its caller at the first await that does
            // not complete synchronously.
            await TryCreateSystemLogEntryAsync(
                methodName: eventName,
                machineName,
                userName,
                timestamp: timestamp,
                logEvent =>
                {
                    // GetParameterValues is lazy and runs only here, after the event was found
                    // enabled, so its parameter warnings appear only for enabled events; WhenAll
                    // returns the values in parameter order.
                    return Task.WhenAll(this.GetParameterValues(logEvent, parameters, loggingMethodParameters));
                });
        }

        protected void LogMethodWithParameters(string userName, string machineName, RemParameterValue[] parameterValues, [CallerMemberName] string methodName = "")
        {
            LogMethodWithParameters(userName, machineName, DateTimeOffset.Now, parameterValues, methodName);
        }

        protected async void LogMethodWithParameters(string userName, string machineName, DateTimeOffset timestamp, RemParameterValue[] parameterValues, [CallerMemberName]string methodName = "")
        {
            if (AutoTraceEnabled && DebugTrace.Instance.CheckToTrace(DebugTraceLevel.UserAction, TraceModuleName))
            {
                DebugTrace.Instance.WriteThis(TraceModuleName, DebugTraceLevel.UserAction, this.GetTraceableText(methodName, parameterValues.Select(p => p.Name).ToArray(), parameterValues.Select(p => p.GetValue()).ToArray()));    
            }

            // These arguments are passed by position as well, in the order machineName, userName.
            await TryCreateSystemLogEntryAsync(
                methodName,
                machineName,
                userName,
                timestamp: timestamp,
                logEvent =>
                {
                    // The supplied values go to the server as given, without matching against the
                    // event's attached parameters.
                    return Task.FromResult(parameterValues);
                });
        }

        /// <summary>
        /// For the async void log methods: a failure to store the entry is traced, not thrown.
        /// </summary>
        private async Task TryCreateSystemLogEntryAsync(
            string methodName,
            string logMachineName,
            string logUserName,
            DateTimeOffset timestamp,
            Func<EventItem, Task<RemParameterValue[]>> getParameterValues)
        {
            try
            {
                await CreateSystemLogEntryAsync(methodName, logMachineName, logUserName, timestamp, getParameterValues);
            }
            catch (Exception ex)
            {
                DebugTrace.Instance.WriteThis(TraceModuleName, DebugTraceLevel.Warning,
                        $"Logging event '{methodName}' could not be stored: {ex.Message}");
            }
        }

        protected async Task CreateSystemLogEntryAsync(
            string methodName,
            string logMachineName, 
            string logUserName, 
            DateTimeOffset timestamp,
            Func<EventItem, Task<RemParameterValue[]>> getParameterValues)
        {
            // Without a server or category events, logging is off and nothing is reported.
            if (systemLoggingServer == null || Category?.Events == null)
            {
                return;
            }

            // The lookup key is the logging method's name, so renaming a logging method changes
            // which event it writes to.
            var logEvent = this.Category.Events.Contains(methodName) ? this.Category.Events[methodName] : null;

            // Comparing with true treats a missing event and a disabled one alike as nothing to
            // log.
            if (logEvent?.Enabled != true)
            {
                return;
            }

            // Parameter values are computed before LogAsync is called, so a failure while building
            // them surfaces before anything is sent.
            await systemLoggingServer.LogAsync(
                logMachineName,
                logUserName, 
                logEvent,
                await getParameterValues(logEvent))
                .ConfigureAwait(false);
        }

        public string TraceModuleName { get; protected set; }

        /// <summary>
        /// Names of parameters that carry machine, user and timestamp rather than event data;
        /// LogMethod filters them out of the reflected parameters so the remaining names line up
        /// with the value array.
        /// </summary>
        public static string[] IgnoredMethodParameterNames = new string[]
        {
            "logMachineName", 
            "logUserName", 
            "logTimestamp"
        };

        /// <summary>
        /// Splits the PascalCase method name and lists name: value pairs; SystemStarted with
        /// projectName Line1 gives "System started - projectName: Line1." followed by CR LF.
        /// </summary>
        private string GetTraceableText(string methodName, string[] loggingMethodParameterNames, object[] loggingMethodParameters)
        {
            // Null or whitespace names are returned as they are, without any parameter list.
            if (string.IsNullOrWhiteSpace(methodName))
            {
                return methodName;
            }

            StringBuilder traceableText = new StringBuilder(methodName.Length * 2);
            using (var enumerator = methodName.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    traceableText.Append(enumerator.Current);
                    while (enumerator.MoveNext())
                    {
                        var character = enumerator.Current;
                        // Any character equal to its upper-case form starts a new lower-case word,
                        // digits and acronym letters included: RecipeReadFromPLC becomes "Recipe
                        // read from p l c".
                        if (character == Char.ToUpper(character))
                        {
                            traceableText.Append(" ");
                            traceableText.Append(Char.ToLower(character));
                        }
                        else
                        {
                            traceableText.Append(character);
                        }
                    }
                }
            }

            traceableText.Append(" - ");

            // Names are taken at the same index as values; an empty value array leaves just the
            // method text followed by " - .".
            if (loggingMethodParameters.Length > 0)
            {
                {
                    string parName = loggingMethodParameterNames?[0];
                    object parValue = loggingMethodParameters[0];

                    traceableText.Append(parName);
                    traceableText.Append(": ");
                    traceableText.Append(parValue);
                }
                for (int i= 1; i < loggingMethodParameters.Length; i++)
                {
                    string parName = loggingMethodParameterNames?[i];
                    object parValue = loggingMethodParameters[i];

                    traceableText.Append(", ");
                    traceableText.Append(parName);
                    traceableText.Append(": ");
                    traceableText.Append(parValue);
                }
            }
            traceableText.Append(".\r\n");
            return traceableText.ToString();
        }

        /// <summary>
        /// Yields one task per value that has a matching attached parameter of the event; unmatched
        /// values are traced as warnings and dropped, so the result can be shorter than the input.
        /// </summary>
        private IEnumerable<Task<RemParameterValue>> GetParameterValues(EventItem logEvent, ParameterInfo[] loggingMethodParameterNames, object[] loggingMethodParameters)
        {
            for (int i = 0; i < loggingMethodParameters.Length; i++)
            {
                string parameterName = loggingMethodParameterNames?[i].Name;
                var loggingMethodParameter = loggingMethodParameters[i];

                // An attached parameter matches by its 1-based Index or by name, whichever comes
                // first in AttachedParameters; value 0 matches Index 1 or the first reflected
                // name.
                var parameter = logEvent.AttachedParameters.FirstOrDefault(p =>
                    (p.Index.HasValue && p.Index.Value == i + 1) || p.Name == parameterName);

                if (parameter != null)
                {
                    var attParameterValue = parameter.CreateParameterValue(localizationValueService);

                    // A TextParameter brings its own localizable text and nested values; they are
                    // copied into the attached localizable parameter, which is wrapped with the
                    // already localized text and its Lcid, so InitializeAsync is not called.
                    if (loggingMethodParameter is TextParameter textParameter && 
                        attParameterValue is RemLocalizableTextParameterValue locParameter)
                    {
                        locParameter.LocalizableText = textParameter.LocalizableText;
                        locParameter.ParameterValues = textParameter.ParameterValues;

                        yield return Task.FromResult((RemParameterValue)new RemLocalizedTextParameterValue
                        {
                            Lcid = textParameter.Lcid,
                            LocalizedText = textParameter.LocalizedText,
                            ParameterValue = locParameter
                        });
                        continue;
                    }

                    // Other values initialize the created parameter value through the localization
                    // service; the continuation yields that same object once the initialization
                    // task has finished.
                    yield return attParameterValue.InitializeAsync(localizationValueService, 0, loggingMethodParameter).ContinueWith(t => attParameterValue);
                }
                else
                {
                    DebugTrace.Instance.WriteThis(TraceModuleName, DebugTraceLevel.Warning,
                            $"Parameter '{parameterName}' (value:'{loggingMethodParameter}') cannot be stored with logging event '{logEvent.LocalizableName}' of category '{logEvent.Parent.Name}'.");
                }
            }
        }
        #endregion
    }
}
