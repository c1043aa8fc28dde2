/*
 * Stores user-manager history in a SQL file: per-user records in HistoricalUsers and earlier
 * password hashes in HistoricalPasswords, linked by HistoricalUser_Id. Each public method runs its
 * parameterized SQL from UserManagerFileCommands inside ManageDatabaseAccessAsync, passing true
 * when it writes and false when it only reads. Methods that write password data or user fields
 * first look up the user's row by name and insert an empty one if none exists, so that a row Id is
 * available. The metadata overrides are fixed stubs that give the entry the name
 * "UserManagerRuntimeConfig" and accept any stored metadata.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.UserManagerServer
{
    /// <summary>
    /// The user manager data runtime file storage backend.
    /// </summary>
    public class UserManagerFile : RawSqlFileEntryMetaBase, IFileStorage
    {
        /// <summary>
        /// Creates the schema through the shared database client factory; when no factory instance
        /// is set, the task completes and nothing is created.
        /// </summary>
        protected override Task OnCreateDatabaseAsync(DbConnection connection, CancellationToken ct) =>
            DataBaseClientFactory.Instance?.CreateDatabaseAsync(connection, DatabaseFiles.UserManagerFile, ct) ?? Task.CompletedTask;

        /// <summary>
        /// Returns every stored hash for the user as an array, or an empty array if the user has no
        /// row or no passwords.
        /// </summary>
        public async Task<IEnumerable<FormerPassword>> GetPasswordHistoryAsync(string userName) => await ManageDatabaseAccessAsync(false, async (connection, token) =>
        {
            using DbCommand getCommand = connection.CreateCommand();
            getCommand.CommandText = UserManagerFileCommands.GetHistoricalPasswordsByUserCommands;
            getCommand.Parameters.AddWithValue("UserName", userName);

            List<FormerPassword> passwords = new();
            using var reader = await getCommand.ExecuteReaderAsync(token).ConfigureAwait(false);
            while (await reader.ReadAsync(token).ConfigureAwait(false))
            {
                // FormerPassword reads the current row itself, so the SELECT's column list has to
                // match what that constructor expects.
                passwords.Add(new FormerPassword(reader));
            }

            return passwords.ToArray();
        }).ConfigureAwait(false);
        /// <summary>
        /// The user lookup, the optional creation of a user row and the password insert each run in
        /// their own ManageDatabaseAccessAsync call, one after another.
        /// </summary>
        public async Task AddPasswordToHistoryAsync(string userName, FormerPassword password)
        {
            int historicalUserId;
            if (await GetUserHistoryAsync(userName).ConfigureAwait(false) is StoreableUser historicalUser)
            {
                historicalUserId = historicalUser.Id;
            }
            else
            {
                historicalUserId = await CreateHistoricalUserAsync(userName).ConfigureAwait(false);
            }

            await ManageDatabaseAccessAsync(true, async (connection, token) =>
            {
                using DbCommand insertCommand = connection.CreateCommand();
                insertCommand.CommandText = UserManagerFileCommands.InsertHistoricalPasswordCommand;
                // A null TimeChanged is stored as SQL NULL rather than being sent as a null
                // parameter.
                insertCommand.Parameters.AddWithValue("LastUsed", (object)password.TimeChanged ?? DBNull.Value);
                insertCommand.Parameters.AddWithValue("CryptedPassword", (object)password.CryptedPassword);
                insertCommand.Parameters.AddWithValue("HistoricalUser_Id", historicalUserId);
                _ = await insertCommand.ExecuteNonQueryAsync(token).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }
        /// <summary>
        /// Only the HistoricalUsers row is deleted here, matched by exact name.
        /// </summary>
        public async Task RemoveUserHistoryAsync(string userName) => await ManageDatabaseAccessAsync(true, async (connection, token) =>
        {
            using DbCommand deleteCommand = connection.CreateCommand();
            deleteCommand.CommandText = UserManagerFileCommands.DeleteHistoricalUserByNameCommand;
            deleteCommand.Parameters.AddWithValue("@UserName", userName);
            _ = await deleteCommand.ExecuteNonQueryAsync(token).ConfigureAwait(false);
        }).ConfigureAwait(false);

        /// <summary>
        /// Does nothing if the user has no history row; otherwise runs a single DELETE against that
        /// user's passwords.
        /// </summary>
        public async Task RemoveExpiredPasswordsFromHistoryAsync(string userName, DateTime maximumPasswordAge, uint minimumPasswordChanges)
        {
            if (await GetUserHistoryAsync(userName).ConfigureAwait(false) is not StoreableUser user)
            {
                return;
            }

            await ManageDatabaseAccessAsync(true, (connection, token) => connection.ExecuteCommandAsync(conn =>
                {
                    var command = connection.CreateCommand(UserManagerFileCommands.DeleteExpiredHistoricalPasswordsCommand);
                    command.Parameters.AddWithValue("@UserId", user.Id);
                    command.Parameters.AddWithValue("@MaximumPasswordAge", maximumPasswordAge);
                    // DateTime.MinValue turns off the age check, so every password of the user
                    // counts as recent enough to keep.
                    command.Parameters.AddWithValue("@IgnoreAge", maximumPasswordAge == DateTime.MinValue ? 1 : 0);
                    // The SQL keeps at most this many of the newest qualifying entries and deletes
                    // all of the user's other entries. For example, with 5 stored passwords, 4 of
                    // them on or after the cutoff and a limit of 3, the 3 newest are kept and 2
                    // are deleted. A value of 0 becomes -1 cast to uint, which is 4294967295, so
                    // in effect every qualifying entry is kept.
                    command.Parameters.AddWithValue("@MinimumPasswordChanges", (uint)(minimumPasswordChanges > 0 ? (int)minimumPasswordChanges : -1));
                    return command;
                },
                CancellationToken.None)).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns the first row matched by name, compared case-insensitively through COLLATE
        /// NOCASE, or null when no row matches.
        /// </summary>
        public async Task<StoreableUser> GetUserHistoryAsync(string userName) => await this.ManageDatabaseAccessAsync(false, async (connection, token) =>
        {
            using (var getCommand = connection.CreateCommand(UserManagerFileCommands.GetHistoricalUserByNameCommand))
            {
                getCommand.Parameters.AddWithValue("@UserName", userName);

                using var reader = await getCommand.ExecuteReaderAsync(token).ConfigureAwait(false);
                if (await reader.ReadAsync(token).ConfigureAwait(false))
                {
                    return new StoreableUser(reader);
                }
            }

            return null;
        }).ConfigureAwait(false);

        /// <summary>
        /// Loads every user row; the historical file manager uses this to fill its cache.
        /// </summary>
        public async Task<IEnumerable<StoreableUser>> GetAllUserHistoriesAsync() => await this.ManageDatabaseAccessAsync(false, async (connection, token) =>
        {
            List<StoreableUser> users = new();
            using (var getCommand = connection.CreateCommand(UserManagerFileCommands.GetAllHistoricalUsersCommand))
            {
                using var reader = await getCommand.ExecuteReaderAsync(token).ConfigureAwait(false);
                while (await reader.ReadAsync(token).ConfigureAwait(false))
                {
                    users.Add(new StoreableUser(reader));
                }
            }

            return users;
        }).ConfigureAwait(false);
        /// <summary>
        /// Sets historicalUser.Id in place, either to the existing row's Id or to the Id of a newly
        /// inserted empty row, so the UPDATE below always targets an existing row.
        /// </summary>
        public async Task SetUserHistoryAsync(string userName, StoreableUser historicalUser)
        {
            if (await GetUserHistoryAsync(userName).ConfigureAwait(false) is StoreableUser existingStorableUser)
            {
                historicalUser.Id = existingStorableUser.Id;
            }
            else
            {
                historicalUser.Id = await CreateHistoricalUserAsync(userName).ConfigureAwait(false);
            }

            await ManageDatabaseAccessAsync(true, async (connection, token) =>
            {
                using DbCommand updateFileDbEntryCommand = connection.CreateCommand();
                updateFileDbEntryCommand.CommandText = UserManagerFileCommands.UpdateHistoricalUserCommand;

                updateFileDbEntryCommand.Parameters.AddWithValue("@Id", historicalUser.Id);
                // A null date and DateTime.MinValue are both written as NULL, so they cannot be
                // told apart after a round trip.
                updateFileDbEntryCommand.Parameters.AddWithValue("@FirstLogOn", historicalUser.FirstLogOn == null || historicalUser.FirstLogOn == DateTime.MinValue ? DBNull.Value : (object)historicalUser.FirstLogOn.Value);
                updateFileDbEntryCommand.Parameters.AddWithValue("@InvalidatedUntil", historicalUser.InvalidatedUntil == null || historicalUser.InvalidatedUntil == DateTime.MinValue ? DBNull.Value : (object)historicalUser.InvalidatedUntil.Value);
                // LastLogOn is stored in the LastValidation column.
                updateFileDbEntryCommand.Parameters.AddWithValue("@LastValidation", historicalUser.LastLogOn == null || historicalUser.LastLogOn == DateTime.MinValue ? DBNull.Value : (object)historicalUser.LastLogOn.Value);
                updateFileDbEntryCommand.Parameters.AddWithValue("@RemainingLogOns", historicalUser.RemainingLogOns == null ? DBNull.Value : (object)historicalUser.RemainingLogOns.Value);
                updateFileDbEntryCommand.Parameters.AddWithValue("@PasswordUsedSince", historicalUser.PasswordUsedSince == null || historicalUser.PasswordUsedSince == DateTime.MinValue ? DBNull.Value : (object)historicalUser.PasswordUsedSince.Value);

                _ = await updateFileDbEntryCommand.ExecuteNonQueryAsync(token).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Inserts a row that holds only the name, with every other column NULL. The second
        /// statement in the SQL, last_insert_rowid(), returns the new row's Id as the scalar
        /// result.
        /// </summary>
        private Task<int> CreateHistoricalUserAsync(string userName) => this.ManageDatabaseAccessAsync(true, (connection, token) => connection.ExecuteCommandScalarAsync<int>(con =>
        {
            var command = con.CreateCommand(UserManagerFileCommands.InsertHistoricalUserCommand);
            command.Parameters.AddWithValue("@LastValidation", DBNull.Value);
            command.Parameters.AddWithValue("@FirstLogOn", DBNull.Value);
            command.Parameters.AddWithValue("@UserName", userName);
            command.Parameters.AddWithValue("@PasswordUsedSince", DBNull.Value);
            command.Parameters.AddWithValue("@RemainingLogOns", DBNull.Value);
            command.Parameters.AddWithValue("@InvalidatedUntil", DBNull.Value);
            return command;
        }, token));

        protected override Task<bool> OnReadMetadataFromDBAsync(DbConnection c, CancellationToken t) => Task.FromResult(true);
        protected override Task OnUpdateMetadataAsync(CancellationToken a) => Task.CompletedTask;
        /// <summary>
        /// This fixed name is the one the file manager asks for when it opens or creates the file.
        /// </summary>
        protected override void OnUpdatePropertiesFromMetaData(DbMetadataCollection metaData) => Name = "UserManagerRuntimeConfig";
        protected override bool OnValidateMetaData() => true;

        /// <summary>
        /// SQL text for each operation; the NOCASE collation and last_insert_rowid() are SQLite
        /// syntax.
        /// </summary>
        internal static class UserManagerFileCommands
        {
            public static readonly string GetHistoricalUserByNameCommand = "SELECT Id, UserName, FirstLogOn, InvalidatedUntil, LastValidation, RemainingLogOns, PasswordUsedSince FROM [HistoricalUsers] WHERE [HistoricalUsers].UserName = @UserName COLLATE NOCASE";
            public static readonly string GetHistoricalUsersByNamesCommand = "SELECT Id, UserName, FirstLogOn, InvalidatedUntil, LastValidation, RemainingLogOns, PasswordUsedSince FROM [HistoricalUsers] WHERE [UserName] COLLATE NOCASE IN (@usernames)";
            public static readonly string GetAllHistoricalUsersCommand = "SELECT Id, UserName, FirstLogOn, InvalidatedUntil, LastValidation, RemainingLogOns, PasswordUsedSince FROM [HistoricalUsers]";
            public static readonly string GetHistoricalPasswordsByUserCommands = "SELECT CryptedPassword, LastUsed FROM [HistoricalPasswords] INNER JOIN [HistoricalUsers] ON [HistoricalPasswords].HistoricalUser_Id = [HistoricalUsers].Id WHERE [HistoricalUsers].UserName = @UserName";
            public static readonly string DeleteExpiredHistoricalPasswordsCommand = "DELETE FROM [HistoricalPasswords] WHERE [HistoricalPasswords].HistoricalUser_Id = @UserId AND Id NOT IN (SELECT Id FROM [HistoricalPasswords] WHERE [HistoricalPasswords].HistoricalUser_Id = @UserId AND ([HistoricalPasswords].LastUsed >= @MaximumPasswordAge OR 1 =  @IgnoreAge) ORDER BY LastUsed DESC LIMIT @MinimumPasswordChanges)";

            public static readonly string InsertHistoricalPasswordCommand = "INSERT INTO [HistoricalPasswords] ([LastUsed], [CryptedPassword], [HistoricalUser_Id]) VALUES (@LastUsed, @CryptedPassword, @HistoricalUser_Id)";
            public static readonly string InsertHistoricalUserCommand = "INSERT INTO [HistoricalUsers] ([LastValidation], [FirstLogOn], [UserName], [PasswordUsedSince], [RemainingLogOns], [InvalidatedUntil]) VALUES (@LastValidation, @FirstLogOn, @UserName, @PasswordUsedSince, @RemainingLogOns, @InvalidatedUntil); SELECT last_insert_rowid();";
            public static readonly string UpdateHistoricalUserCommand = "UPDATE [HistoricalUsers] SET [FirstLogOn] = @FirstLogOn, [InvalidatedUntil] = @InvalidatedUntil, [LastValidation] = @LastValidation, [RemainingLogOns] = @RemainingLogOns, [PasswordUsedSince] = @PasswordUsedSince WHERE [Id] = @Id";
            public static readonly string DeleteHistoricalUserByNameCommand = "DELETE FROM [HistoricalUsers] WHERE [UserName] = @UserName";
        }
    }
}
