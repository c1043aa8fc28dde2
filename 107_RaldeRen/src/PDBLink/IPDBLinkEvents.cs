using System;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Events a runtime link raises for connection, values, users, alarms, storage, logging,
    /// recipes, trends, archives and text formats.
    /// </summary>
    public interface IPDBLinkEvents
    {
		/// <summary>
		/// Occurs when [system connection event].
		/// </summary>
		event EventHandler<PDBSystemConnectionEventArgs> SystemConnectionEvent;
		/// <summary>
		/// Raised when a system shutdown is requested.
		/// </summary>
		event EventHandler<PDBSystemShutdownEventArgs> SystemShutdownRequestedEvent;

        /// <summary>
        /// Occurs when [value change event].
        /// </summary>
        event EventHandler<PDBValueChangeEventArgs> ValueChangeEvent;

	    /// <summary>
	    /// Occurs when [rights modified event].
	    /// </summary>
	    event EventHandler<PDBRightsModifiedEventArgs> RightsModifiedEvent;

	    /// <summary>
	    /// Occurs when [groups modified event].
	    /// </summary>
	    event EventHandler<PDBGroupsModifiedEventArgs> GroupsModifiedEvent;

	    /// <summary>
	    /// Occurs when [users modified event].
	    /// </summary>
	    event EventHandler<PDBUsersModifiedEventArgs> UsersModifiedEvent;

        /// <summary>
        /// Occurs when [CH alarm event].
        /// </summary>
        event EventHandler<PDBChangeAlarmEventArgs> ChangeAlarmEvent;

        /// <summary>
        /// Occurs when [storage changed].
        /// </summary>
        event EventHandler<PDBStorageChangedEventArgs> StorageChanged;

        /// <summary>
        /// Occurs when [messages modified].
        /// </summary>
        event EventHandler<PDBLoggingEventsModifiedEventArgs> LoggingEventsModified;

        /// <summary>
        /// Occurs when [message types modified].
        /// </summary>
        event EventHandler<PDBLoggingCategoriesModifiedEventArgs> LoggingCategoriesModified;

		/// <summary>
		/// Occurs when [recipe lock state changed event].
		/// </summary>
		event EventHandler<PDBRecipeLockStateChangedEventArgs> RecipeLockStateChangedEvent;

		/// <summary>
		/// Occurs when [recipe triggered event].
		/// </summary>
		event EventHandler<PDBRecipeTriggeredEventArgs> RecipeTriggered;

        /// <summary>
        /// Raised after trend data has been recorded.
        /// </summary>
        event EventHandler<PDBTrendDataRecordedEventArgs> TrendDataRecorded;


        /// <summary>
        /// Raised when an archive file changes.
        /// </summary>
        event EventHandler<PDBArchiveFileChangedEventArgs> ArchiveFileChanged;

        /// <summary>
        /// Raised when text formats change; cached localized texts may need reloading.
        /// </summary>
        event EventHandler<PDBTextFormatsChangedEventArgs> TextFormatsChanged;
    }
}
