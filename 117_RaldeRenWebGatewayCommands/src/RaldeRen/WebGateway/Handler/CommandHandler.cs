/*
 * Turns named command messages from one web client into calls on per-area handlers, all of which
 * share a single ServerRuntimeClient and this instance. The constructor builds the handlers and
 * then builds a table from command name to caller object. HandleCommandAsync looks a name up in
 * that table and passes the raw payload to the caller's ProcessAsync. Callers and handlers reach
 * back through SendCommand, which forwards to the injected delegate, and through IsAuthorized,
 * which checks a command type against user management. Dispose releases the shared runtime client
 * and then each registered handler, while Stop waits for the client's asynchronous stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.System;
using RaldeRen.WebGateway.Callers;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Alarms;
using RaldeRen.WebGateway.Commands.Items;
using RaldeRen.WebGateway.Commands.Language;
using RaldeRen.WebGateway.Commands.Logging;
using RaldeRen.WebGateway.Commands.Project;
using RaldeRen.WebGateway.Commands.Recipe;
using RaldeRen.WebGateway.Commands.ServerObjects;
using RaldeRen.WebGateway.Commands.Texts;
using RaldeRen.WebGateway.Commands.Trends;
using RaldeRen.WebGateway.Commands.UserManagement;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Serialization;
using RaldeRen.WebGateway.Services;

namespace RaldeRen.WebGateway.Handler
{
    /// <summary>
    /// Implements ICommandHandler for one web client connection and owns the ServerRuntimeClient
    /// and the handlers built around it, which is why it is IDisposable.
    /// </summary>
    public class CommandHandler : ICommandHandler, IDisposable
    {
        /// <summary>
        /// A const, so any assembly that references it copies the value 24 into its own build and
        /// must be rebuilt to see a change.
        /// </summary>
        public const int ProtocolVersion = 24;

        /// <summary>
        /// The handler fields are filled once in the constructor and must all be set before
        /// BuildCommandMapping runs, because the mapping binds delegates to these instances.
        /// </summary>
        private readonly ProjectHandler projectHandler;
        private readonly AlarmHandler alarmHandler;
        private readonly VariableHandler variableHandler;
        private readonly LanguageHandler languageHandler;
        private readonly TrendHandler trendHandler;
        private readonly UserManagementHandler userManagementHandler;
        private readonly RecipeHandler recipeHandler;
        private readonly LoggingHandler loggingHandler;
        private readonly ServerObjectHandler serverObjectHandler;

        /// <summary>
        /// Keys are each command type's CommandName string, matched with the dictionary's default
        /// case-sensitive comparer. The collection initializer calls Add, so two entries with the
        /// same CommandName would throw while the mapping is built and the constructor would fail.
        /// </summary>
        private Dictionary<string, CallerBase> commandMapping;

        public IJsonSerializer Serializer { get; }
        /// <summary>
        /// Starts at -1 and can be set from outside; nothing in this class reads or writes it after
        /// construction.
        /// </summary>
        public int WebClientProtocolVersion { get; set; } = -1;
        /// <summary>
        /// Defaults to TimeSpan.Zero until someone sets it.
        /// </summary>
        public TimeSpan UtcDifference { get; set; }
        /// <summary>
        /// Read through to the shared runtime client on every access, so it reports that client's
        /// current state and is never cached here.
        /// </summary>
        public ProjectFileType ProjectFileType => this.vwClient.ProjectFileType;

        /// <summary>
        /// Factory that returns the handler as its interface; it does nothing beyond calling the
        /// constructor with the same arguments.
        /// </summary>
        public static ICommandHandler Create(IJsonSerializer serializer, WebGatewayServiceConfig config, Action<ICommand> sendCommandAction
            , string webClientIp, Func<Task> logOnAction, Func<Task> logOffAction)
        {
            return new CommandHandler(serializer, config, sendCommandAction, webClientIp, logOnAction, logOffAction);
        }

        /// <summary>
        /// Does its work synchronously and wraps the result with Task.FromResult. An exception
        /// thrown by the constructor therefore escapes from this call directly, not through the
        /// returned task.
        /// </summary>
        public static Task<ICommandHandler> CreateAsync(IJsonSerializer serializer, WebGatewayServiceConfig config, Action<ICommand> sendCommandAction
            , string webClientIp, Func<Task> logOnAction, Func<Task> logOffAction)
        {
            return Task.FromResult(Create(serializer, config, sendCommandAction, webClientIp, logOnAction, logOffAction));
        }

        /// <summary>
        /// config may be null. In that case command rights are turned off and the server object
        /// handler receives null for its assemblies. webClientIp is passed only to the project
        /// handler, and the two log-on/log-off callbacks only to the user management handler.
        /// </summary>
        public CommandHandler(IJsonSerializer serializer, WebGatewayServiceConfig config, Action<ICommand> sendCommandAction
            , string webClientIp, Func<Task> logOnAction, Func<Task> logOffAction)
        {
            // The send delegate is stored before any handler is built, so it is already in place
            // if a handler sends through this instance while it is being constructed.
            this.sendCommandAction = sendCommandAction;

            this.Serializer = serializer;

            // vwClient and handlerList come from field initializers, which run before this
            // constructor body even though they are declared at the end of the class. That is why
            // they are already non-null here.
            this.projectHandler = new ProjectHandler(this, this.vwClient, webClientIp);
            this.alarmHandler = new AlarmHandler(this, this.vwClient);
            this.variableHandler = new VariableHandler(this, this.vwClient);
            this.languageHandler = new LanguageHandler(this, this.vwClient);
            this.trendHandler = new TrendHandler(this, this.vwClient);
            // When config is null, or does not enable the flag, the handler starts with command
            // rights turned off.
            this.userManagementHandler = new UserManagementHandler(
                this, this.vwClient, (config?.UseRaldeRenCommandRights ?? false), logOnAction, logOffAction);
            this.recipeHandler = new RecipeHandler(this, this.vwClient);
            this.loggingHandler = new LoggingHandler(this, this.vwClient);
            this.serverObjectHandler = new ServerObjectHandler(this, this.vwClient, config?.ServerObjectAssemblies);

            // Only handlers in this list are notified in HandleCommunicationStatusChangeAsync and
            // disposed in Dispose. A handler created above but left out of this list gets neither.
            this.handlerList.AddRange(new HandlerBase[] {
                this.projectHandler, this.alarmHandler, this.variableHandler,
                this.languageHandler, this.trendHandler, this.userManagementHandler, this.loggingHandler,
                this.serverObjectHandler
            });

            // Must run last. Expressions such as this.variableHandler.DetachItemsAsync create
            // delegates bound to the handler instances, and binding to a handler field that is
            // still null would fail.
            BuildCommandMapping();
        }

        /// <summary>
        /// Creates a new dictionary each time it is called. Most entries use the generic Caller
        /// with one type argument, the command, or with two, the command and a response type, and
        /// pass a handler method directly. The dedicated Call* classes take the whole handler
        /// instead. QAttachItems and QAttachItemsExtended each get their own CallAttachItems
        /// instance. The raw get and set entries reuse CallGetValues and CallSetValues, passing
        /// true as the third argument. LogOff and QLogOn are written with global:: and their full
        /// namespace, so only the UserManagement types can be bound, whatever else with that name
        /// is in scope.
        /// </summary>
        private void BuildCommandMapping()
        {
            this.commandMapping = new Dictionary<string, CallerBase>
            {
                // items
                { QRunProject.CommandName, new CallRunProject(this, this.projectHandler) },
                { QAttachItems.CommandName, new CallAttachItems(this, this.variableHandler) },
                { QAttachItemsExtended.CommandName, new CallAttachItems(this, this.variableHandler) },
                { QDetachItems.CommandName, new Caller<QDetachItems>(this, this.variableHandler.DetachItemsAsync) },
                { QGetValues.CommandName, new CallGetValues(this, this.variableHandler) },
                { QSetValues.CommandName, new CallSetValues(this, this.variableHandler) },
                { QGetRawValues.CommandName, new CallGetValues(this, this.variableHandler, true) },
                { QSetRawValues.CommandName, new CallSetValues(this, this.variableHandler, true) },
                { QGetUnitClass.CommandName, new Caller<QGetUnitClass, RGetUnitClass>(this, this.variableHandler.GetUnitClassAsync) },
                { QGetUnitClasses.CommandName, new Caller<QGetUnitClasses, RGetUnitClasses>(this, this.variableHandler.GetUnitClassesAsync) },
                // languages
                { QGetCurrentLanguage.CommandName, new Caller<QGetCurrentLanguage, RGetCurrentLanguage>(this, this.languageHandler.GetCurrentLanguageAsync) },
                { QGetProjectLanguages.CommandName, new Caller<QGetProjectLanguages, RGetProjectLanguages>(this, this.languageHandler.GetProjectLanguagesAsync) },
                { QChangeLanguage.CommandName, new Caller<QChangeLanguage, RChangeLanguage>(this, this.languageHandler.ChangeLanguageAsync) },
                { QGetTexts.CommandName, new Caller<QGetTexts, RGetTexts>(this, this.languageHandler.GetTextsAsync) },
                { QGetLocalizedTexts.CommandName, new Caller<QGetLocalizedTexts, RGetLocalizedTexts>(this, this.languageHandler.GetLocalizedTextsAsync) },
                { SubscribeLocalizedText.CommandName, new Caller<SubscribeLocalizedText>(this, this.languageHandler.SubscribeLocalizedTextAsync) },
                { QSubscribeLocalizedTexts.CommandName, new Caller<QSubscribeLocalizedTexts, RSubscribeLocalizedTexts>(this, this.languageHandler.SubscribeLocalizedTextsAsync) },
                { UnsubscribeLocalizedText.CommandName, new Caller<UnsubscribeLocalizedText>(this, this.languageHandler.UnsubscribeLocalizedTextAsync) },
                { UnsubscribeLocalizedTexts.CommandName, new Caller<UnsubscribeLocalizedTexts>(this, this.languageHandler.UnsubscribeLocalizedTextsAsync) },
                { QChangeTextFormats.CommandName, new Caller<QChangeTextFormats, RChangeTextFormats>(this, this.languageHandler.ChangeTextFormatsAsync) },
                { QResetTextFormats.CommandName, new Caller<QResetTextFormats, RResetTextFormats>(this, this.languageHandler.ResetTextFormats) },
                { QAttachTextFormatsChanged.CommandName, new Caller<QAttachTextFormatsChanged, RAttachTextFormatsChanged>(this, this.languageHandler.AttachTextFormatsChangedAsync) },
                { QDetachTextFormatsChanged.CommandName, new Caller<QDetachTextFormatsChanged, RDetachTextFormatsChanged>(this, this.languageHandler.DetachTextFormatsChangedAsync) },
                // alarming: current alarms
                { QGetCurrentAlarms.CommandName, new CallGetCurrentAlarms(this, this.alarmHandler) },
                { ReleaseCurrentAlarms.CommandName, new Caller<ReleaseCurrentAlarms>(this, this.alarmHandler.ReleaseCurrentAlarmsAsync) },
                // alarming: historical alarms
                { QGetHistoricalAlarms.CommandName, new Caller<QGetHistoricalAlarms, RGetHistoricalAlarms>(this, this.alarmHandler.GetHistoricalAlarmsAsync) },
                // alarming: classes / groups / common
                { QGetAlarmClassNames.CommandName, new Caller<QGetAlarmClassNames, RGetAlarmClassNames>(this, this.alarmHandler.GetAlarmClassNamesAsync) },
                { QGetAlarmGroupNames.CommandName, new Caller<QGetAlarmGroupNames, RGetAlarmGroupNames>(this, this.alarmHandler.GetAlarmGroupNamesAsync) },
                { QGetAlarmClasses.CommandName, new Caller<QGetAlarmClasses, RGetAlarmClasses>(this, this.alarmHandler.GetAlarmClassesAsync) },
                { QGetAlarmGroups.CommandName, new Caller<QGetAlarmGroups, RGetAlarmGroups>(this, this.alarmHandler.GetAlarmGroupsAsync) },
                { QGetAlarmClassesAndGroups.CommandName, new Caller<QGetAlarmClassesAndGroups, RGetAlarmClassesAndGroups>(this, this.alarmHandler.GetAlarmClassesAndGroupsAsync) },
                { AcknowledgeAlarm.CommandName, new Caller<AcknowledgeAlarm>(this, this.alarmHandler.AcknowledgeAlarmAsync) },
                { AcknowledgeAllAlarms.CommandName, new Caller<AcknowledgeAllAlarms>(this, this.alarmHandler.AcknowledgeAllAlarms) },
                { AcknowledgeAlarmClass.CommandName, new Caller<AcknowledgeAlarmClass>(this, this.alarmHandler.AcknowledgeAlarmClassAsync) },
                { AcknowledgeAlarmGroup.CommandName, new Caller<AcknowledgeAlarmGroup>(this, this.alarmHandler.AcknowledgeAlarmGroupAsync) },
                { QGetLocalizedParam1.CommandName, new Caller<QGetLocalizedParam1, RGetLocalizedParam1>(this, this.alarmHandler.GetLocalizedParam1Async) },
                { QGetHistoricalAlarmsStream.CommandName, new Caller<QGetHistoricalAlarmsStream, RGetHistoricalAlarmsStream>(this, this.alarmHandler.GetHistoricalAlarmsStreamAsync) },
                { QReadHistoricalAlarmsStream.CommandName, new Caller<QReadHistoricalAlarmsStream, RReadHistoricalAlarmsStream>(this, this.alarmHandler.ReadHistoricalAlarmsStreamAsync) },
                { CloseHistoricalAlarmsStream.CommandName, new Caller<CloseHistoricalAlarmsStream>(this, this.alarmHandler.CloseHistoricalAlarmsStreamAsync) },
                // trends
                { QGetArchives.CommandName, new Caller<QGetArchives, RGetArchives>( this, this.trendHandler.GetArchivesAsync ) },
                { QGetTrends.CommandName, new Caller<QGetTrends, RGetTrends>( this, this.trendHandler.GetTrendsAsync ) },
                { QGetAllTrends.CommandName, new Caller<QGetAllTrends, RGetAllTrends>( this, this.trendHandler.GetAllTrendsAsync ) },
                { QInitializeTrends.CommandName, new Caller<QInitializeTrends, RInitializeTrends>( this, this.trendHandler.InitializeTrendsAsync) },
                { QGetTrendData.CommandName, new Caller<QGetTrendData, RGetTrendData>( this, this.trendHandler.GetTrendDataAsync) },
                { QGetTrendData2.CommandName, new Caller<QGetTrendData2, RGetTrendData2>( this, this.trendHandler.GetTrendData2Async ) },
                { SetTrendOnlineState.CommandName, new Caller<SetTrendOnlineState>( this, this.trendHandler.SetTrendsOnlineStateAsync ) },
                // user management
                { QAddRights.CommandName, new Caller<QAddRights, RAddRights>(this, this.userManagementHandler.AddRightsAsync) },
                { QAddUser.CommandName, new Caller<QAddUser, RAddUser>(this, this.userManagementHandler.AddUserAsync) },
                { QAddUserGroups.CommandName, new Caller<QAddUserGroups, RAddUserGroups>(this, this.userManagementHandler.AddUserGroupsAsync) },
                { QChangePassword.CommandName, new Caller<QChangePassword, RChangePassword>(this, this.userManagementHandler.ChangePasswordAsync) },
                { QChangeRights.CommandName, new Caller<QChangeRights, RChangeRights>(this, this.userManagementHandler.ChangeRightsAsync) },
                { QChangeUser.CommandName, new Caller<QChangeUser, RChangeUser>(this, this.userManagementHandler.ChangeUserAsync) },
                { QChangeUserGroups.CommandName, new Caller<QChangeUserGroups, RChangeUserGroups>(this, this.userManagementHandler.ChangeUserGroupsAsync) },
                { QGetAuthorizationSystem.CommandName, new Caller<QGetAuthorizationSystem, RGetAuthorizationSystem>(this, this.userManagementHandler.GetAuthorizationSystemAsync) },
                { QGetRight.CommandName, new Caller<QGetRight, RGetRight>(this, this.userManagementHandler.GetRightAsync) },
                { QGetRights.CommandName, new Caller<QGetRights, RGetRights>(this, this.userManagementHandler.GetRightsAsync) },
                { QGetUserGroup.CommandName, new Caller<QGetUserGroup, RGetUserGroup>(this, this.userManagementHandler.GetUserGroupAsync) },
                { QGetUserGroups.CommandName, new Caller<QGetUserGroups, RGetUserGroups>(this, this.userManagementHandler.GetUserGroupsAsync) },
                { QGetUserInfo.CommandName, new Caller<QGetUserInfo, RGetUserInfo>(this, this.userManagementHandler.GetUserInfoAsync) },
                { QGetUsers.CommandName, new Caller<QGetUsers, RGetUsers>(this, this.userManagementHandler.GetUsersAsync) },
                { QGetUsersOfGroup.CommandName, new Caller<QGetUsersOfGroup, RGetUsersOfGroup>(this, this.userManagementHandler.GetUsersOfGroupAsync) },
                { global::RaldeRen.WebGateway.Commands.UserManagement.LogOff.CommandName, new CallLogOff(this, this.userManagementHandler)  },
                { global::RaldeRen.WebGateway.Commands.UserManagement.QLogOn.CommandName, new CallLogOn(this, this.userManagementHandler)  },
                { QLogOnWithCode.CommandName, new Caller<QLogOnWithCode, RLogOnWithCode>(this, this.userManagementHandler.LogOnWithCodeAsync) },
                { QRemoveRights.CommandName, new Caller<QRemoveRights, RRemoveRights>(this, this.userManagementHandler.RemoveRightsAsync) },
                { QRemoveUserGroups.CommandName, new Caller<QRemoveUserGroups, RRemoveUserGroups>(this, this.userManagementHandler.RemoveUserGroupsAsync) },
                { QRemoveUsers.CommandName, new Caller<QRemoveUsers, RRemoveUsers>(this, this.userManagementHandler.RemoveUsersAsync) },
                { QVerifyPassword.CommandName, new Caller<QVerifyPassword, RVerifyPassword>(this, this.userManagementHandler.VerifyPasswordAsync) },
                { QVerifyUser.CommandName, new Caller<QVerifyUser, RVerifyUser>(this, this.userManagementHandler.VerifyUserAsync) },
                { SubscribeRightsModifiedEvent.CommandName, new Caller<SubscribeRightsModifiedEvent>(this, this.userManagementHandler.SubscribeRightsModifiedEventAsync) },
                { SubscribeUserGroupsModifiedEvent.CommandName, new Caller<SubscribeUserGroupsModifiedEvent>(this, this.userManagementHandler.SubscribeUserGroupsModifiedEventAsync) },
                { SubscribeUsersModifiedEvent.CommandName, new Caller<SubscribeUsersModifiedEvent>(this, this.userManagementHandler.SubscribeUsersModifiedEventAsync) },
                { UnsubscribeRightsModifiedEvent.CommandName, new Caller<UnsubscribeRightsModifiedEvent>(this, this.userManagementHandler.UnsubscribeRightsModifiedEventAsync) },
                { UnsubscribeGroupsModifiedEvent.CommandName, new Caller<UnsubscribeGroupsModifiedEvent>(this, this.userManagementHandler.UnsubscribeGroupsModifiedEventAsync) },
                { UnsubscribeUsersModifiedEvent.CommandName, new Caller<UnsubscribeUsersModifiedEvent>(this, this.userManagementHandler.UnsubscribeUsersModifiedEventAsync) },
                // Recipes
                { QRecipeServiceGetRecipeClassNames.CommandName, new Caller<QRecipeServiceGetRecipeClassNames, RRecipeServiceGetRecipeClassNames>(this, this.recipeHandler.GetRecipeClassNamesAsync) },
                { QRecipeServiceGetRecipeClass.CommandName, new Caller<QRecipeServiceGetRecipeClass, RRecipeServiceGetRecipeClass>(this, this.recipeHandler.GetRecipeClassAsync) },
                { QRecipeClassGetVariableNames.CommandName, new Caller<QRecipeClassGetVariableNames, RRecipeClassGetVariableNames>(this, this.recipeHandler.GetRecipeClassVariableNamesAsync) },
                { QRecipeClassGetFileNames.CommandName, new Caller<QRecipeClassGetFileNames, RRecipeClassGetFileNames>(this, this.recipeHandler.GetRecipeFileNamesAsync) },
                { QRecipeServiceGetRecipeFile.CommandName, new Caller<QRecipeServiceGetRecipeFile, RRecipeServiceGetRecipeFile>(this, this.recipeHandler.GetRecipeFileAsync) },
                { QRecipeClassGetValues.CommandName, new Caller<QRecipeClassGetValues, RRecipeClassGetValues>(this, this.recipeHandler.GetRecipeClassValuesAsync) },
                { QRecipeClassSetValues.CommandName, new Caller<QRecipeClassSetValues, RRecipeClassSetValues>(this, this.recipeHandler.SetRecipeClassValuesAsync) },
                { QRecipeClassWriteBufferToProcess.CommandName, new Caller<QRecipeClassWriteBufferToProcess, RRecipeClassWriteBufferToProcess>(this, this.recipeHandler.WriteRecipeBufferToProcessAsync) },
                { QRecipeClassReadProcessToBuffer.CommandName, new Caller<QRecipeClassReadProcessToBuffer, RRecipeClassReadProcessToBuffer>(this, this.recipeHandler.ReadProcessToRecipeBufferAsync) },
                { QRecipeClassLoadFromFileToBuffer.CommandName, new Caller<QRecipeClassLoadFromFileToBuffer, RRecipeClassLoadFromFileToBuffer>(this, this.recipeHandler.LoadRecipeClassValuesFromFileAsync) },
                { QRecipeClassSaveToFileFromBuffer.CommandName, new Caller<QRecipeClassSaveToFileFromBuffer, RRecipeClassSaveToFileFromBuffer>(this, this.recipeHandler.SaveRecipeClassValuesToFileAsync) },
                { QRecipeClassLoadFromFileToProcess.CommandName, new Caller<QRecipeClassLoadFromFileToProcess, RRecipeClassLoadFromFileToProcess>(this, this.recipeHandler.LoadRecipeClassValuesFromFileToProcessAsync) },
                { QRecipeClassGetChanges.CommandName, new Caller<QRecipeClassGetChanges, RRecipeClassGetChanges>(this, this.recipeHandler.GetRecipeChangesAsync) },
                { QRecipeClassClearChanges.CommandName, new Caller<QRecipeClassClearChanges, RRecipeClassClearChanges>(this, this.recipeHandler.ClearRecipeChangesAsync) },
                { QRecipeClassGetNotes.CommandName, new Caller<QRecipeClassGetNotes, RRecipeClassGetNotes>(this, this.recipeHandler.GetRecipeNotesAsync) },
                { QRecipeClassRemoveNote.CommandName, new Caller<QRecipeClassRemoveNote, RRecipeClassRemoveNote>(this, this.recipeHandler.RemoveRecipeNoteAsync) },
                { QRecipeClassClearNotes.CommandName, new Caller<QRecipeClassClearNotes, RRecipeClassClearNotes>(this, this.recipeHandler.ClearRecipeNotesAsync) },
                { QRecipeClassAddNote.CommandName, new Caller<QRecipeClassAddNote, RRecipeClassAddNote>(this, this.recipeHandler.AddRecipeNoteAsync) },
                { QGetRecipeLockState.CommandName, new Caller<QGetRecipeLockState, RGetRecipeLockState>(this, this.recipeHandler.GetRecipeLockStateAsync) },
                { QRecipeClassAttachLockStateChanged.CommandName, new Caller<QRecipeClassAttachLockStateChanged, RRecipeClassAttachLockStateChanged>(this, this.recipeHandler.AttachRecipeLockStateChangedAsync) },
                { QRecipeClassDetachLockStateChanged.CommandName, new Caller<QRecipeClassDetachLockStateChanged, RRecipeClassDetachLockStateChanged>(this, this.recipeHandler.DetachRecipeLockStateChangedAsync) },
                { QAttachRecipeBufferChanged.CommandName, new Caller<QAttachRecipeBufferChanged, RAttachRecipeBufferChanged>(this, this.recipeHandler.AttachRecipeBufferChangedAsync) },
                { QDetachRecipeBufferChanged.CommandName, new Caller<QDetachRecipeBufferChanged, RDetachRecipeBufferChanged>(this, this.recipeHandler.DetachRecipeBufferChangedAsync) },
                { QAttachRecipeNotesChanged.CommandName, new Caller<QAttachRecipeNotesChanged, RAttachRecipeNotesChanged>(this, this.recipeHandler.AttachRecipeNotesChangedAsync) },
                { QDetachRecipeNotesChanged.CommandName, new Caller<QDetachRecipeNotesChanged, RDetachRecipeNotesChanged>(this, this.recipeHandler.DetachRecipeNotesChangedAsync) },
                { QAttachRecipeFileChanged.CommandName, new Caller<QAttachRecipeFileChanged, RAttachRecipeFileChanged>(this, this.recipeHandler.AttachRecipeFileChangedAsync) },
                { QDetachRecipeFileChanged.CommandName, new Caller<QDetachRecipeFileChanged, RDetachRecipeFileChanged>(this, this.recipeHandler.DetachRecipeFileChangedAsync) },

                { QRecipeServiceLoadRecipeFileValues.CommandName, new Caller<QRecipeServiceLoadRecipeFileValues, RRecipeServiceLoadRecipeFileValues>(this, this.recipeHandler.GetRecipeValuesFromFile) },
                { QRecipeClassLockRecipe.CommandName, new Caller<QRecipeClassLockRecipe, RRecipeClassLockRecipe>(this, this.recipeHandler.LockRecipeClassAsync) },
                { QRecipeClassUnlockRecipe.CommandName, new Caller<QRecipeClassUnlockRecipe, RRecipeClassUnlockRecipe>(this, this.recipeHandler.UnlockRecipeClassAsync) },
                { QRecipeServiceUnlockAll.CommandName, new Caller<QRecipeServiceUnlockAll, RRecipeServiceUnlockAll>(this, this.recipeHandler.UnlockAllRecipeClassesAsync) },
                { QRecipeClassGetSubRecipes.CommandName, new Caller<QRecipeClassGetSubRecipes, RRecipeClassGetSubRecipes>(this, this.recipeHandler.GetSubRecipesAsync) },
                { QRecipeClassDeleteFile.CommandName, new Caller<QRecipeClassDeleteFile, RRecipeClassDeleteFile>(this, this.recipeHandler.DeleteFile) },
                { QGetCurrentRecipePath.CommandName, new Caller<QGetCurrentRecipePath, RGetCurrentRecipePath>(this, this.recipeHandler.GetCurrentRecipePathAsync) },
                { QSetCurrentRecipePath.CommandName, new Caller<QSetCurrentRecipePath, RSetCurrentRecipePath>(this, this.recipeHandler.SetCurrentRecipePathAsync) },
                { QIsExistingRecipeFile.CommandName, new Caller<QIsExistingRecipeFile, RIsExistingRecipeFile>(this, this.recipeHandler.IsExistingRecipeFileAsync) },
                { QSetRecipeDefaultValues.CommandName, new Caller<QSetRecipeDefaultValues, RSetRecipeDefaultValues>(this, this.recipeHandler.SetDefaultValuesAsync) },
                { QGetRecipeClassMemberDefinitions.CommandName, new Caller<QGetRecipeClassMemberDefinitions, RGetRecipeClassMemberDefinitions>(this, this.recipeHandler.GetRecipeClassMemberDefinitionsAsync) },
                // Logging
                { QGetLoggingCategories.CommandName, new Caller<QGetLoggingCategories, RGetLoggingCategories>(this, this.loggingHandler.GetLogCategoryFullNamesAsync) },
                { QGetLoggingCategory.CommandName, new Caller<QGetLoggingCategory, RGetLoggingCategory>(this, this.loggingHandler.GetLoggingCategoryAsync) },
                { QGetLoggingEvent.CommandName, new Caller<QGetLoggingEvent, RGetLoggingEvent>(this, this.loggingHandler.GetLoggingEventAsync) },
                { QGetAllLoggingCategoriesWithEvents.CommandName, new Caller<QGetAllLoggingCategoriesWithEvents, RGetAllLoggingCategoriesWithEvents>(this, this.loggingHandler.GetAllLoggingCategoriesWithEventsAsync) },
                { QLog.CommandName, new Caller<QLog, RLog>(this, this.loggingHandler.Log) },
                { QGetHistoricalLoggingEntries.CommandName, new Caller<QGetHistoricalLoggingEntries, RGetHistoricalLoggingEntries>(this, this.loggingHandler.GetHistoricalLoggingEntriesAsync) },
                { QGetHistoricalLoggingEntriesStream.CommandName, new Caller<QGetHistoricalLoggingEntriesStream, RGetHistoricalLoggingEntriesStream>(this, this.loggingHandler.GetHistoricalLoggingEntriesStreamAsync) },
                { QReadHistoricalLoggingEntriesStream.CommandName, new Caller<QReadHistoricalLoggingEntriesStream, RReadHistoricalLoggingEntriesStream>(this, this.loggingHandler.ReadHistoricalLoggingEntriesStreamAsync) },
                { CloseHistoricalLoggingEntriesStream.CommandName, new Caller<CloseHistoricalLoggingEntriesStream>(this, this.loggingHandler.CloseHistoricalLoggingEntriesStreamAsync) },
                // Server objects
                { QConnectToServerObject.CommandName, new Caller<QConnectToServerObject, RConnectToServerObject>(this, this.serverObjectHandler.ConnectToServerObject) },
                { QGetServerObjectPropertyValue.CommandName, new Caller<QGetServerObjectPropertyValue, RGetServerObjectPropertyValue>(this, this.serverObjectHandler.GetServerObjectPropertyValue) },
                { QSetServerObjectPropertyValue.CommandName, new Caller<QSetServerObjectPropertyValue, RSetServerObjectPropertyValue>(this, this.serverObjectHandler.SetServerObjectPropertyValue) },
                { QInvokeServerObjectMethod.CommandName, new Caller<QInvokeServerObjectMethod, RInvokeServerObjectMethod>(this, this.serverObjectHandler.InvokeServerObjectMethod) },
                { QAddServerObjectEventHandler.CommandName, new Caller<QAddServerObjectEventHandler, RAddServerObjectEventHandler>(this, this.serverObjectHandler.AddServerObjectEventHandler) },
                { QRemoveServerObjectEventHandler.CommandName, new Caller<QRemoveServerObjectEventHandler, RRemoveServerObjectEventHandler>(this, this.serverObjectHandler.RemoveServerObjectEventHandler) },
            };
        }

        /// <summary>
        /// Each message costs two lookups, ContainsKey followed by the indexer. Example:
        /// "QGetValues" finds the CallGetValues entry, and the task its ProcessAsync returns is
        /// handed back to the caller. A null commandName makes ContainsKey throw; that is caught
        /// below, logged, and a completed task is returned.
        /// </summary>
        public Task HandleCommandAsync(string commandName, string payload)
        {
            // The try only covers what happens synchronously. If ProcessAsync throws before
            // returning a task, that exception is caught here. If the returned task faults later,
            // the fault reaches whoever awaits the task and is not logged by this method.
            try
            {
                if (this.commandMapping.ContainsKey(commandName))
                {
                    return this.commandMapping[commandName].ProcessAsync(payload);
                }
                else
                {
                    // An unknown name is only traced at Error level. The method still returns a
                    // completed task, and nothing is sent to the client from here.
                    DebugTrace.WriteLine(DebugTraceLevel.Error, nameof(WebGateway), WebGatewayTraceGroups.Service,
                        "Unknown command: " + commandName);
                }
            }
            catch (Exception ex)
            {
                // Any synchronous failure is logged at Fatal level with the full exception text in
                // {0} and then swallowed, so the caller sees a completed task instead of an
                // exception.
                DebugTrace.WriteLine(DebugTraceLevel.Fatal, nameof(WebGateway), WebGatewayTraceGroups.Service,
                    "Exception occurred while processing message from web client:\n{0}", ex);
            }

            // Reached for unknown commands and for caught exceptions, so both of those paths look
            // like success to the caller.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Passes the command straight to the delegate supplied at construction and runs it on the
        /// calling thread. Both callers and handlers use this to push messages back to the client.
        /// </summary>
        public void SendCommand(ICommand command)
        {
            this.sendCommandAction(command);
        }

        /// <summary>
        /// Decides by the exact type argument, so a subclass of QLogOn or QChangePassword is not
        /// exempt. Every other type is checked by its simple Type.Name, without namespace; for
        /// example, IsAuthorized&lt;QGetUsers&gt;() asks the user management handler about
        /// "QGetUsers". If the type were generic, its Name would carry a backtick and an arity
        /// suffix.
        /// </summary>
        public bool IsAuthorized<TCmd>()
        {
            // logging on without authorization is always possible
            if (typeof(TCmd) == typeof(QLogOn)) { return true; }

            // changing password is always possible without authorization
            if (typeof(TCmd) == typeof(QChangePassword)) { return true; }

            //user authorized?
            return this.userManagementHandler.IsAuthorized(typeof(TCmd).Name);
        }

        /// <summary>
        /// Starts every registered handler's notification at once and finishes when all have
        /// finished. If any of them faults, the combined task faults with their exceptions. A
        /// handler that throws synchronously instead makes this method throw while Task.WhenAll
        /// enumerates the Select. With an empty list the task completes at once.
        /// </summary>
        public Task HandleCommunicationStatusChangeAsync(bool suspended)
        {
            return Task.WhenAll(this.handlerList.Select(h => h.OnCommunicationStatusChangedAsync(suspended)));
        }

        /// <summary>
        /// The shared runtime client is disposed before the handlers, so by the time each handler's
        /// TryDispose runs, the client it was given is already disposed.
        /// </summary>
        public void Dispose()
        {
            this.vwClient.Dispose();

            foreach (HandlerBase handler in this.handlerList)
            {
                handler.TryDispose();
            }
        }

        /// <summary>
        /// Blocks the calling thread until the runtime client has stopped, and a faulted stop
        /// surfaces as an AggregateException from Wait. If StopAsync returns null, there is nothing
        /// to wait for and the call returns at once. The object is not disposed here; Dispose is
        /// still needed afterwards.
        /// </summary>
        public void Stop()
        {
            this.vwClient?.StopAsync()?.Wait();
        }

        /// <summary>
        /// One client per CommandHandler, created by the field initializer before the constructor
        /// body runs. Every handler receives this same instance and this class owns it, disposing
        /// it in Dispose.
        /// </summary>
        private readonly ServerRuntimeClient vwClient = new ServerRuntimeClient();
        /// <summary>
        /// Filled once in the constructor and then only read, by
        /// HandleCommunicationStatusChangeAsync and Dispose.
        /// </summary>
        private readonly List<HandlerBase> handlerList = new List<HandlerBase>();
        /// <summary>
        /// Set once in the constructor and used only by SendCommand, which means every outgoing
        /// command goes through it.
        /// </summary>
        private readonly Action<ICommand> sendCommandAction;
    }
}
