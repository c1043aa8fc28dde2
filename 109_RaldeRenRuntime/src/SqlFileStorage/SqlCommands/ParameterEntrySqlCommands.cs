using System;
using System.Data.Common;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
  /// <summary>
  /// Contains methods for handling SQL commands concerning ParameterDefinitionEntries.
  /// </summary>
  internal static class ParameterEntrySqlCommands
  {
    /// <summary>
    /// The insert command: Ignore insert when the same parameter definition
    /// already exists and ignore insert when there already is an entry with a new autoinc id
    /// but the same content for all compared fields.
    /// See SQL optimizing: https://topanswers.xyz/databases?q=77
    /// </summary>
    private const string InsertParameterDefinitionCommandText =
      "INSERT INTO ParameterDefinitionEntries ([PIndex],[Name],[Checksum],[ParameterTypeName],[ValueSourceKey],[AvoidCache],[TextGroupFullName],[UTC],[TypeName],[LocalizableName],[DefinitionEntry_Id],[SystemLocalizedName],[SystemLocalizedValue_Id]) " +
      "SELECT (@pindex), (@name), (@checksum), (@parameterTypeName), (@valueSourceKey), (@avoidCache), (@textGroupFullName), (@utc), (@typeName), (@localizableName), (@definitionEntry_Id), (@systemLocalizedName), (@systemLocalizedValue_Id) " +
      "WHERE NOT EXISTS " +
        "    (SELECT 1 FROM ParameterDefinitionEntries" + ParameterDefinitionEqualityWhereClause + "); " +
      "SELECT Id FROM ParameterDefinitionEntries" + ParameterDefinitionEqualityWhereClause + "; ";

    /// <summary>
    /// Comparison for the attributes of two parameter definitions, excluding the Id, checksum,
    /// cache flag, UTC flag and the reference on the definition entry.
    /// Note that the actual condition begins with a space.
    /// </summary>
    private const string ParameterDefinitionEqualityWhereClause =
      " WHERE " +
      " (Name IS NULL AND (@name) IS NULL " +
      " OR  Name = (@name)) " +
      " AND (TypeName IS NULL AND (@typeName) IS NULL " +
      " OR  TypeName = (@typeName)) " +
      " AND (ParameterTypeName IS NULL AND (@parameterTypeName) IS NULL " +
      " OR  ParameterTypeName = (@parameterTypeName)) " +
      " AND (PIndex IS NULL AND (@pindex) IS NULL " +
      " OR  PIndex = (@pindex)) " +
      " AND (TextGroupFullName IS NULL AND (@textGroupFullName) IS NULL " +
      " OR  TextGroupFullName = (@textGroupFullName)) " +
      " AND (ValueSourceKey IS NULL AND (@valueSourceKey) IS NULL " +
      " OR  ValueSourceKey = (@valueSourceKey)) " +
      " AND (LocalizableName IS NULL AND (@localizableName) IS NULL " +
      " OR  LocalizableName = (@localizableName)) " +
      " AND (SystemLocalizedName IS NULL AND (@systemLocalizedName) IS NULL " +
      " OR  SystemLocalizedName = (@systemLocalizedName)) " +
      " AND (SystemLocalizedValue_Id IS NULL AND (@systemLocalizedValue_Id) IS NULL " +
      " OR  SystemLocalizedValue_Id = (@systemLocalizedValue_Id)) ";

    /// <summary>
    /// Creates a parameterized <see cref="DbCommand"/> to insert a parameter definition entry into the
    /// database.
    /// </summary>
    /// <param name="connection">The database connection for this instance to work with.</param>
    /// <param name="defId">The ID of the db-entry that was created for the definition entry.</param>
    /// <param name="paramDef">The parameter definition to be stored.</param>
    /// <returns>A <see cref="DbCommand"/> to insert a parameter definition entry.</returns>
    public static DbCommand GetInsertParameterDefinitionCommand(this DbConnection connection,
      int defId, ParameterDefinitionEntry paramDef)
    {
      // We prepare the database query and assign all parameters.
      var cmd = connection.CreateCommand(InsertParameterDefinitionCommandText);
      // positional condition for comparing
      cmd.Parameters.AddWithValue("@pindex", paramDef.PIndex);
      // Name, TypeName, ParameterTypeName, PIndex, TextGroupFullName, ValueSourceKey,
      // LocalizableName, SystemLocalizedName and SystemLocalizedValue_Id feed the equality clause,
      // so a change to any of them yields a new definition row.
      cmd.Parameters.AddWithValue("@name", paramDef.Name);
      // Checksum, AvoidCache and UTC are stored but not compared, so a definition differing only
      // in these reuses the first stored row and keeps its values.
      cmd.Parameters.AddWithValue("@checksum", paramDef.Checksum);
      cmd.Parameters.AddWithValue("@parameterTypeName", paramDef.ParameterTypeName);
      cmd.Parameters.AddWithValue("@valueSourceKey", paramDef.ValueSourceKey);
      cmd.Parameters.AddWithValue("@avoidCache", paramDef.AvoidCache);
      cmd.Parameters.AddWithValue("@textGroupFullName", paramDef.TextGroupFullName);
      cmd.Parameters.AddWithValue("@utc", paramDef.UTC);
      cmd.Parameters.AddWithValue("@typeName", paramDef.TypeName);
      cmd.Parameters.AddWithValue("@localizableName", paramDef.LocalizableName);
      // reference on the definition entry
      cmd.Parameters.AddWithValue("@definitionEntry_Id", defId);
      cmd.Parameters.AddWithValue("@systemLocalizedName", paramDef.SystemLocalizedName);
      // A missing static value becomes a null id; the clause matches it through its IS NULL
      // branch, since a plain equality never matches NULL.
      cmd.Parameters.AddWithValue("@systemLocalizedValue_Id", paramDef.SystemLocalizedValue?.Id);
      // The second statement returns the Id of the matching row whether it was just inserted or
      // already present, so a caller always gets an id.
      return cmd;
    }
  }
}
