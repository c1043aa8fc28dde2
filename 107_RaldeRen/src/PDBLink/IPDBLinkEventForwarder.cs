/*
 * Internal contract with one Fire method per kind of PDB notification: value, storage, alarm,
 * rights, group, user, recipe lock and trigger, trend, archive file, text format and logging
 * changes. Each method takes the same event-args type as one event of IPDBLinkEvents. The system
 * connection and shutdown events there have no Fire method here.
 */
namespace RaldeRen.PDBLink
{
    internal interface IPDBLinkEventForwarder
    {
        void FireValueChange(PDBValueChangeEventArgs e);

        /// <summary>
        /// Fires the storage changed event.
        /// </summary>
        void FireStorageChanged(PDBStorageChangedEventArgs e);


        void FireChangedAlarms(PDBChangeAlarmEventArgs e);

        void FireRightsModified(PDBRightsModifiedEventArgs e);

        void FireGroupsModified(PDBGroupsModifiedEventArgs e);

        void FireUsersModified(PDBUsersModifiedEventArgs e);

        void FireRecipeLockStateChanged(PDBRecipeLockStateChangedEventArgs e);

        void FireRecipeTriggered(PDBRecipeTriggeredEventArgs e);

        void FireTrendDataRecorded(PDBTrendDataRecordedEventArgs e);

        void FireArchiveFileChanged(PDBArchiveFileChangedEventArgs e);

        void FireTextFormatsChanged(PDBTextFormatsChangedEventArgs e);



        void FireLoggingCategoriesModified(PDBLoggingCategoriesModifiedEventArgs e);

        void FireLoggingEventsModified(PDBLoggingEventsModifiedEventArgs e);


    }
}
