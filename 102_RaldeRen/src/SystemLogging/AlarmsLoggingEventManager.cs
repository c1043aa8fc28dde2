/*
 * Declares the alarm logging events: AlarmsLoggingEventManager yields one name per alarm class
 * that has a logging category name, and AlarmClassLoggingEventManager is the manager for such a
 * name, with three public event methods. Each event method forwards its arguments to LogMethod as
 * an object array in declaration order. When a category is created from such a type, its
 * LoggingCategory, LocalizableName and LocalizableText attributes are read by reflection. Each
 * public instance method declared here then becomes an event, and its parameters become attached
 * parameters whose names the @name@ placeholders in the texts refer to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RemoteService = RaldeRen.RemoteService;

// ReSharper disable once CheckNamespace
namespace RaldeRen.SystemLogging
{
    /// <summary>
    /// The LocalizableName pairs give the category's display name per LCID. CreateCategory copies
    /// them into the language system when it builds a category from this type.
    /// </summary>
    [LocalizableName(1031, "Alarme")]
    [LocalizableName(1033, "Alarms")]
    [LoggingCategory("Alarms")]
    public class AlarmsLoggingEventManager : LoggingEventManagerCollection<AlarmClassLoggingEventManager>
    {
        /// <summary>
        /// Returns one name per alarm class whose LoggingCategoryName is non-empty, in the order of
        /// AlarmClasses. Repeated names are not merged here. A project without an alarm system
        /// yields an empty sequence rather than failing. The query is lazy, so the alarm classes
        /// are read only when the result is enumerated.
        /// </summary>
        protected override IEnumerable<string> OnGetLoggingEventManagerNames(ProjectFileModel.ProjectFile projectFile)
        {
            var alarmSystem = projectFile.GetSystemOrDefault<ProjectFileModel.AlarmSystem>();
            if (alarmSystem == null)
            {
                return Array.Empty<string>();
            }

            // Classes with a null or empty category name get no event manager name.
            return alarmSystem.AlarmClasses.Where(alarmClass => !string.IsNullOrEmpty(alarmClass.LoggingCategoryName))
                .Select(alarmClass => alarmClass.LoggingCategoryName);
        }
    }

    [LoggingCategory("Alarms")]
    public class AlarmClassLoggingEventManager : NamedLoggingEventManager
    {
        /// <summary>
        /// Clearing AutoTraceEnabled before calling the base means the flag is already false while
        /// the base initializes with the project file, localization service and logging server.
        /// </summary>
        protected override void OnInitialized(string traceModuleName, ProjectFileModel.ProjectFile projectFile,
            Runtime.ILocalizationValuesService localizationService, ISystemLoggingServer loggingServer)
        {
            this.AutoTraceEnabled = false;
            base.OnInitialized(traceModuleName, projectFile, localizationService, loggingServer);
        }

        /// <summary>
        /// Logs a alarm that was activated.
        /// </summary>
        [LocalizableName(1031, "Alarm aktiviert")]
        [LocalizableName(1033, "Alarm activated")]
        [LocalizableText(1031, "Aktiviere Alarm \"@name@\" der Gruppe \"@group@\", Status: @stateText@ - @text@")]
        [LocalizableText(1033, "Activate Alarm \"@name@\" of group \"@group@\", status: @stateText@ - @text@")]
        public void AlarmActivated(string logMachineName, string logUserName, DateTimeOffset logTimestamp,
string name,
            string group,
            RemoteService.RemAlarmStates state,
            int activationCounter,
            int activationOrder,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset activationTime,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset? deactivationTime,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset? acknowledgeTime,
            int priority,
            RemoteService.RemAcknowledgeMode acknowledgeMode,
            TextParameter text,
            TextParameter nameText,
            TextParameter groupText,
            TextParameter stateText)
        {
            // The user name is passed before the machine name, the reverse of this method's
            // parameter order. The array holds the event parameters in declaration order. That is
            // also the order in which EnsureEventIsCreated attaches them when it creates the
            // event, after skipping ignored parameter names.
            this.LogMethod(logUserName, logMachineName, logTimestamp,
                new object[]
                {
name,
                    group,
                    state,
                    activationCounter,
                    activationOrder,
                    activationTime,
                    deactivationTime,
                    acknowledgeTime,
                    priority,
                    acknowledgeMode,
                    text,
                    nameText,
                    groupText,
                    stateText
                });
        }

        /// <summary>
        /// Logs a alarm that was deactivated.
        /// </summary>
        [LocalizableName(1031, "Alarm deaktiviert")]
        [LocalizableName(1033, "Alarm deactivated")]
        [LocalizableText(1031, "Deaktiviere Alarm \"@name@\" der Gruppe \"@group@\", Status: @stateText@" +
                               " und aus der Alarmliste entfernt: @cleared@ - @text@")]
        [LocalizableText(1033, "Deactivate Alarm \"@name@\" of group \"@group@\", status: @stateText@" +
                               " and removed from alarm list @cleared@ - @text@")]
        public void AlarmDeactivated(string logMachineName, string logUserName, DateTimeOffset logTimestamp,
string name,
            string group,
            RemoteService.RemAlarmStates state,
            int activationCounter,
            int activationOrder,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset activationTime,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset? deactivationTime,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset? acknowledgeTime,
            int priority,
            RemoteService.RemAcknowledgeMode acknowledgeMode,
            TextParameter text,
            TextParameter nameText,
            TextParameter groupText,
            TextParameter stateText,
            bool cleared)
        {
            // Same layout as AlarmActivated, with cleared appended last to fill the @cleared@
            // placeholder of the text.
            this.LogMethod(logUserName, logMachineName, logTimestamp,
                new object[]
                {
name,
                    group,
                    state,
                    activationCounter,
                    activationOrder,
                    activationTime,
                    deactivationTime,
                    acknowledgeTime,
                    priority,
                    acknowledgeMode,
                    text,
                    nameText,
                    groupText,
                    stateText,
                    cleared
                });
        }

        /// <summary>
        /// Logs a alarm that was acknowledged.
        /// </summary>
        [LocalizableName(1031, "Alarm quittiert")]
        [LocalizableName(1033, "Alarm acknowledged")]
        [LocalizableText(1031, "Quittiere Alarm \"@name@\" der Gruppe \"@group@\", Status: @stateText@ und aus der Alarmliste entfernt: @cleared@ - @text@")]
        [LocalizableText(1033, "Acknowledge Alarm \"@name@\" of group \"@group@\", status: @stateText@ and removed from alarm list @cleared@ - @text@")]
        public void AlarmAcknowledged(string logMachineName, string logUserName, DateTimeOffset logTimestamp,
string name,
            string group,
            RemoteService.RemAlarmStates state,
            int activationCounter,
            int activationOrder,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset activationTime,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset? deactivationTime,
            [ParameterType(ParameterType.ISystemTimeParameter)]
            DateTimeOffset? acknowledgeTime,
            int priority,
            RemoteService.RemAcknowledgeMode acknowledgeMode,
            TextParameter text,
            TextParameter nameText,
            TextParameter groupText,
            TextParameter stateText,
            bool cleared)
        {
            // Same array as AlarmDeactivated; only the event name and texts differ, taken from
            // this method's name and attributes.
            this.LogMethod(logUserName, logMachineName, logTimestamp,
                new object[]
                {
name,
                    group,
                    state,
                    activationCounter,
                    activationOrder,
                    activationTime,
                    deactivationTime,
                    acknowledgeTime,
                    priority,
                    acknowledgeMode,
                    text,
                    nameText,
                    groupText,
                    stateText,
                    cleared
                });
        }
    }
}
