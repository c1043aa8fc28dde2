/*
 * Builds and fills the SQL commands that store recipe value changes, and reads the stored changes
 * back. Rows are written as one multi-row INSERT: GetInsertRecipeChangeCommand creates the command
 * with one value tuple, then AddRecipeChange is called once per change, with first set on the
 * first call only, adding a tuple and twelve numbered parameters each time. Reading uses
 * GetSelectRecipeChangesCommand, which joins change rows to their recipe value and recipe info by
 * class name, and GetRecipeChange, which maps one reader row into an entry by column position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.MultidimensionalArrays;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public static class RecipeChangeSqlCommands
    {
        // Filling the table via insert commands is slow
        // because every insert command results in a nested transaction
        // If multiple values are queried it is way faster, to insert all values at once via a single insert command
        // Inspired by https://system.data.sqlite.org/index.html/info/790a0ac77bdd9bcf

        private enum SelectRecipeChangeEntry { VariableName, BaseTypeName, Timestamp, User, Machine, ValueTypeName, NewBitfieldValue, NewStringValue, NewData, PreviousBitfieldValue, PreviousStringValue, PreviousData, ArrayIndex };

        private const string InsertRecipeChange = "INSERT INTO [RecipeValueChangeEntries] ([Timestamp],[User],[Machine],[ValueTypeName],[NewBitfieldValue],[NewStringValue],[NewData],[PreviousBitfieldValue],[PreviousStringValue],[PreviousData],[ArrayIndex],[RecipeValue_Id]) VALUES (@Timestamp__RID, @User__RID, @Machine__RID, @ValueTypeName__RID, @NewBitfieldValue__RID, @NewStringValue__RID, @NewData__RID, @PreviousBitfieldValue__RID, @PreviousStringValue__RID, @PreviousData__RID, @ArrayIndex__RID, @RecipeValue_Id__RID)";

        /// <summary>
        /// Appended once per extra row, with the placeholder filled in by the same AddRecipeChange
        /// call.
        /// </summary>
        private const string RecipeChange = ",(@Timestamp__RID, @User__RID, @Machine__RID, @ValueTypeName__RID, @NewBitfieldValue__RID, @NewStringValue__RID, @NewData__RID, @PreviousBitfieldValue__RID, @PreviousStringValue__RID, @PreviousData__RID, @ArrayIndex__RID, @RecipeValue_Id__RID)";

        /// <summary>
        /// The column order here must match the SelectRecipeChangeEntry enum, because
        /// GetRecipeChange reads each value by that enum's position; the recipe value's own type is
        /// aliased BaseTypeName to keep it apart from the change row's ValueTypeName.
        /// </summary>
        private const string SelectRecipeChanges = "SELECT " +
            "rve.VariableName," +
            "rve.ValueTypeName as BaseTypeName," +
            "rce.Timestamp,rce.User,rce.Machine,rce.ValueTypeName,rce.NewBitfieldValue,rce.NewStringValue,rce.NewData,rce.PreviousBitfieldValue,rce.PreviousStringValue,rce.PreviousData,rce.ArrayIndex " +
            "FROM RecipeValueChangeEntries AS rce " +
            "JOIN RecipeValueEntries rve ON rve.Id = rce.RecipeValue_Id " +
            "JOIN RecipeInfoEntries info ON info.Id = rve.RecipeInfo_Id " +
            "WHERE info.ClassName = @className";

        public static DbCommand GetInsertRecipeChangeCommand(this DbConnection connection)
        {
            return connection.CreateCommand(InsertRecipeChange);
        }

        /// <summary>
        /// Adds one change as the next row of a command from GetInsertRecipeChangeCommand;
        /// nameToIdTable maps variable names to RecipeValueEntries ids, and first must be true for
        /// the first row only.
        /// </summary>
        public static void AddRecipeChange(this DbCommand command, IRecipeChange change, IDictionary<string, int> nameToIdTable, bool first)
        {
            // A change whose variable has no id is traced as an error and skipped; it adds no
            // parameters, so the row numbering of later calls is unchanged.
            if (!nameToIdTable.ContainsKey(change.VariableName))
            {
                RuntimeServerAsync<RecipeSystem, RecipeSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Error, RecipeSystemTraceGroups.Errors, change.VariableName + " is not a member of this recipe");
                return;
            }

            // Each row adds exactly twelve parameters, so the count divided by twelve is the index
            // of the row being added: the first call sees 0 parameters and gets "0", the second
            // sees 12 and gets "1", the third sees 24 and gets "2".
            string suffix = (command.Parameters.Count / 12).ToString();
            // Both values are converted to the raw form whose bitfield, string and data parts map
            // onto the table columns; only the new value's type name is stored.
            RawDBObject newValue = change.NewValue.ToDBObject<RawDBObject>();
            RawDBObject previousValue = change.PreviousValue.ToDBObject<RawDBObject>();
            int recipeValueId = nameToIdTable[change.VariableName];

            // Every row after the first appends its own tuple here. Only the newest value tuple
            // still holds the "__RID" placeholder, so this replaces it with the current suffix.
            if (!first)
            {
                command.CommandText += RecipeChange;
            }
            // Earlier tuples already had their placeholders replaced, so this only rewrites the
            // newest tuple, for example turning @Timestamp__RID into @Timestamp1 on the second
            // call.
            command.CommandText = command.CommandText.Replace("__RID", suffix);
            command.Parameters.AddWithValue("@Timestamp" + suffix, change.Timestamp);
            command.Parameters.AddWithValue("@User" + suffix, change.User);
            command.Parameters.AddWithValue("@Machine" + suffix, change.Machine);
            command.Parameters.AddWithValue("@ValueTypeName" + suffix, newValue.ValueTypeName);
            command.Parameters.AddWithValue("@NewBitfieldValue" + suffix, newValue.BitfieldValue);
            command.Parameters.AddWithValue("@NewStringValue" + suffix, newValue.StringValue);
            command.Parameters.AddWithValue("@NewData" + suffix, newValue.Data);
            command.Parameters.AddWithValue("@PreviousBitfieldValue" + suffix, previousValue.BitfieldValue);
            command.Parameters.AddWithValue("@PreviousStringValue" + suffix, previousValue.StringValue);
            command.Parameters.AddWithValue("@PreviousData" + suffix, previousValue.Data);
            command.Parameters.AddWithValue("@ArrayIndex" + suffix, change.Indices.IndexesToString());
            command.Parameters.AddWithValue("@RecipeValue_Id" + suffix, recipeValueId);
        }

        public static DbCommand GetSelectRecipeChangesCommand(this DbConnection connection, string className, IEnumerable<IClause> filter)
        {
            DbCommand command = connection.CreateCommand(SelectRecipeChanges);
            command.Parameters.AddWithValue("@className", className);
            return command;
        }

        /// <summary>
        /// Maps a filter column to its qualified name in SelectRecipeChanges, using the rce alias
        /// for change fields and rve for the variable name; any other column gives null.
        /// </summary>
        internal static string FormatSelectQueryFieldNames(RecipeColumns col)
        {
            switch (col)
            {
                case RecipeColumns.Timestamp: return "rce.Timestamp";
                case RecipeColumns.User: return "rce.User";
                case RecipeColumns.Machine: return "rce.Machine";
                case RecipeColumns.VariableName: return "rve.VariableName";
                default: return null;
            }
        }

        /// <summary>
        /// Reads the reader's current row by the position of each SelectRecipeChangeEntry member,
        /// so the BaseTypeName column at position 1 is not read; bitfields come back as nullable
        /// longs.
        /// </summary>
        internal static DbRecipeValueChangeEntry GetRecipeChange(this DbDataReader reader)
        {
            return new DbRecipeValueChangeEntry()
            {
                VariableName = reader.GetValue<string>(SelectRecipeChangeEntry.VariableName),
                ValueTypeName = reader.GetValue<string>(SelectRecipeChangeEntry.ValueTypeName),
                Timestamp = reader.GetValue<long>(SelectRecipeChangeEntry.Timestamp),
                Machine = reader.GetValue<string>(SelectRecipeChangeEntry.Machine),
                User = reader.GetValue<string>(SelectRecipeChangeEntry.User),
                NewValue = new DbRecipeValueChangeEntry.DBObject()
                {
                    BitfieldValue = reader.GetNullable<long>(SelectRecipeChangeEntry.NewBitfieldValue),
                    StringValue = reader.GetValue<string>(SelectRecipeChangeEntry.NewStringValue),
                    Data = reader.GetBlob(SelectRecipeChangeEntry.NewData)
                },
                PreviousValue = new DbRecipeValueChangeEntry.DBObject()
                {
                    BitfieldValue = reader.GetNullable<long>(SelectRecipeChangeEntry.PreviousBitfieldValue),
                    StringValue = reader.GetValue<string>(SelectRecipeChangeEntry.PreviousStringValue),
                    Data = reader.GetBlob(SelectRecipeChangeEntry.PreviousData)
                },
                Indices = reader.GetValue<string>(SelectRecipeChangeEntry.ArrayIndex)
            };
        }
    }
}
