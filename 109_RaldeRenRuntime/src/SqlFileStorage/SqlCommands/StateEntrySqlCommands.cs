/*
 * Builds one parameterized INSERT for a state entry; the appended SELECT last_insert_rowid() makes
 * the new row's id the result when the command is executed as a scalar. The schema version chooses
 * how times are stored, and the linked localized texts, definition and type instance are stored by
 * their ids.
 */
using System.Data.Common;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public static class StateEntrySqlCommands
    {
        /// <summary>
        /// The column list and the VALUES list pair up by position, so a new column needs its
        /// parameter at the same place in both.
        /// </summary>
        private const string InsertStateCommandText = "INSERT INTO [StateEntries] ([ActivationTime],[UserName],[MachineName],[State],[ActivationCount],[ActivationOrder],[Lcid],[UTCOffset],[AcknowledgeTime],[DeactivationTime],[Timestamp],[LocalizedGroupName_Id],[LocalizedClassName_Id],[LocalizedName_Id],[LocalizedText_Id],[Definition_Id],[LocalizedStateText_Id],[TypeInstance_Id]) VALUES(@activationTime, @userName, @machineName, @state, @activationCount, @activationOrder, @lcid, @utcOffset, @acknowledgeTime, @deactivationTime, @timestamp, @localizedGroupName_Id, @localizedClassName_Id, @localizedName_Id, @localizedText_Id, @definition_Id, @LocalizedStateText_Id, @typeInstance_Id); SELECT last_insert_rowid();";

        public static DbCommand GetInsertStateEntryCommand(this DbConnection connection, StateEntry state, int schemaVersion)
        {
            var command = connection.CreateCommand(InsertStateCommandText);
            // From schema version 2 on, times are stored as the UtcTicks value, below that as
            // LocalTicks; version 1, for example, writes local ticks.
            command.Parameters.AddWithValue("@activationTime", schemaVersion >= 2 ? state.ActivationTime.UtcTicks : state.ActivationTime.LocalTicks);
            command.Parameters.AddWithValue("@userName", state.UserName);
            command.Parameters.AddWithValue("@machineName", state.MachineName);
            command.Parameters.AddWithValue("@state", state.State);
            command.Parameters.AddWithValue("@activationCount", state.ActivationCount);
            command.Parameters.AddWithValue("@activationOrder", state.ActivationOrder);
            command.Parameters.AddWithValue("@lcid", state.Lcid);
            command.Parameters.AddWithValue("@utcOffset", state.UTCOffset);
            // A missing acknowledge or deactivation time gives a null parameter through ?.,
            // whatever the schema version.
            command.Parameters.AddWithValue("@acknowledgeTime", schemaVersion >= 2 ? state.AcknowledgeTime?.UtcTicks : state.AcknowledgeTime?.LocalTicks);
            command.Parameters.AddWithValue("@deactivationTime", schemaVersion >= 2 ? state.DeactivationTime?.UtcTicks : state.DeactivationTime?.LocalTicks);
            command.Parameters.AddWithValue("@timestamp", state.Timestamp);
            command.Parameters.AddWithValue("@localizedGroupName_Id", state.LocalizedGroupName?.Id);
            command.Parameters.AddWithValue("@localizedClassName_Id", state.LocalizedClassName?.Id);
            command.Parameters.AddWithValue("@localizedName_Id", state.LocalizedName?.Id);
            // This parameter takes LocalizedText's id; @LocalizedStateText_Id takes LocalizedStateText's id.
            command.Parameters.AddWithValue("@localizedText_Id", state.LocalizedText?.Id);
            // Definition is dereferenced without a null check, so the entry must carry one before
            // this is called; the same holds for TypeInstance.
            command.Parameters.AddWithValue("@definition_Id", state.Definition.Id);
            command.Parameters.AddWithValue("@LocalizedStateText_Id", state.LocalizedStateText?.Id);
            command.Parameters.AddWithValue("@typeInstance_Id", state.TypeInstance.Id);
            return command;
        }
    }
}
