using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.Filter;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    /// <summary>
    /// Same batching scheme as the recipe change commands, with five parameters per note row.
    /// </summary>
    public static class RecipeNoteSqlCommands
    {
        // Filling the table via insert commands is slow
        // because every insert command results in a nested transaction
        // If multiple values are queried it is way faster, to insert all values at once via a single insert command
        // Inspired by https://system.data.sqlite.org/index.html/info/790a0ac77bdd9bcf

        private enum SelectRecipeEntry { Timestamp, Text, User, Machine };

        private const string InsertRecipeNote = "INSERT INTO [RecipeNoteEntries] ([Timestamp],[Text],[User],[Machine],[RecipeInfo_Id]) VALUES (@Timestamp__RID, @Text__RID, @User__RID, @Machine__RID, @RecipeInfoId__RID)";

        private const string RecipeNote = ",(@Timestamp__RID, @Text__RID, @User__RID, @Machine__RID, @RecipeInfoId__RID)";

        private const string SelectRecipeNotes = "SELECT " +
            "rne.Timestamp,rne.Text,rne.User,rne.Machine " +
            "FROM RecipeNoteEntries AS rne " +
            "JOIN RecipeInfoEntries AS info ON info.Id = rne.RecipeInfo_Id " +
            "WHERE info.ClassName = @className";

        public static DbCommand GetInsertRecipeNoteCommand(this DbConnection connection)
        {
            return connection.CreateCommand(InsertRecipeNote);
        }

        public static void AddRecipeNote(this DbCommand command, IRecipeNote note, int recipeInfoId, bool first)
        {
            // Five parameters per earlier row gives this row's index. With 10 parameters already
            // present, the suffix is "2".
            string suffix = (command.Parameters.Count / 5).ToString();

            // Every row after the first appends its own tuple here. Only the newest tuple still
            // holds the "__RID" placeholder, so this replaces it with the current suffix.
            if (!first)
            {
                command.CommandText += RecipeNote;
            }
            command.CommandText = command.CommandText.Replace("__RID", suffix);
            command.Parameters.AddWithValue("@Timestamp" + suffix, note.Timestamp);
            command.Parameters.AddWithValue("@Text" + suffix, note.Text);
            command.Parameters.AddWithValue("@User" + suffix, note.User);
            command.Parameters.AddWithValue("@Machine" + suffix, note.Machine);
            command.Parameters.AddWithValue("@RecipeInfoId" + suffix, recipeInfoId);
        }

        /// <summary>
        /// The filter is ignored. Only the class name restricts the rows.
        /// </summary>
        public static DbCommand GetSelectRecipeNotesCommand(this DbConnection connection, string className, IEnumerable<IClause> filter)
        {
            DbCommand command = connection.CreateCommand(SelectRecipeNotes);
            command.Parameters.AddWithValue("@className", className);
            return command;
        }

        /// <summary>
        /// Enum ordinals follow the SELECT column order: Timestamp, Text, User, Machine.
        /// </summary>
        internal static DbRecipeNoteEntry GetRecipeNote(this DbDataReader reader)
        {
            return new DbRecipeNoteEntry()
            {
                Timestamp = reader.GetValue<long>(SelectRecipeEntry.Timestamp),
                User = reader.GetValue<string>(SelectRecipeEntry.User),
                Machine = reader.GetValue<string>(SelectRecipeEntry.Machine),
                Text = reader.GetValue<string>(SelectRecipeEntry.Text)
            };
        }
    }
}
