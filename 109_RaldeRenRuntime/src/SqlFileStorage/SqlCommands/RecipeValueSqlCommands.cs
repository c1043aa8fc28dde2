/*
 * Builds commands that store and load recipe values. GetInsertRecipeValueCommand creates an insert
 * that repeated AddRecipeValue calls grow into one multi-row INSERT, each row's placeholders
 * getting a unique suffix taken from its Id. The two selects find values by recipe class name, and
 * GetRecipeValue turns the current reader row into a DbRecipeValueEntry.
 */
namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
  using System.Data;
  using System.Data.Common;
  using SqlFileStorage.Entries;

  public static class RecipeValueSqlCommands
  {
    /// <summary>
    /// Column ordinals shared by both SELECT strings below, so the order must match their column
    /// lists.
    /// </summary>
    enum SelectRecipeEntry
    {
      VariableName,
      ValueTypeName,
      BitfieldValue,
      StringValue,
      Data,
    }

    /// <summary>
    /// At least one AddRecipeValue call with first set to true must follow before execution, since
    /// these placeholders still carry __RID.
    /// </summary>
    private const string InsertRecipeValue =
      "INSERT INTO [RecipeValueEntries] ([Id],[VariableName],[ValueTypeName],[BitfieldValue],[StringValue],[Data],[RecipeInfo_Id]) " +
      "VALUES (@Id__RID, @VariableName__RID, @ValueTypeName__RID, @BitfieldValue__RID, @StringValue__RID, @Data__RID, @RecipeInfoId__RID)";

    /// <summary>
    /// The extra VALUES tuple keeps the __RID marker until the AddRecipeValue call that appends it
    /// gives it that row's suffix.
    /// </summary>
    private const string RecipeValue =
      ",(@Id__RID, @VariableName__RID, @ValueTypeName__RID, @BitfieldValue__RID, @StringValue__RID, @Data__RID, @RecipeInfoId__RID)";

    public static DbCommand GetInsertRecipeValueCommand(this DbConnection connection)
    {
      // We prepare the database query.
      return connection.CreateCommand(InsertRecipeValue);
    }

    public static void AddRecipeValue(this DbCommand command, int id, RaldeRen.Runtime.RecipeServer.IRecipeValue value, int recipeInfoId, bool first)
    {
      // Splits the value into the four storage columns: type name, bitfield, string and data.
      var dbObject = value.Value.ToDBObject<RawDBObject>();
      var suffix = id.ToString();
      if (!first)
      {
        command.CommandText += RecipeValue;
      }
      command.CommandText = command.CommandText.Replace("__RID", suffix);
      command.Parameters.AddWithValue("@Id" + suffix, id);
      command.Parameters.AddWithValue("@VariableName" + suffix, value.VariableName);
      command.Parameters.AddWithValue("@ValueTypeName" + suffix, dbObject.ValueTypeName);
      command.Parameters.AddWithValue("@BitfieldValue" + suffix, dbObject.BitfieldValue);
      command.Parameters.AddWithValue("@StringValue" + suffix, dbObject.StringValue);
      command.Parameters.AddWithValue("@Data" + suffix, dbObject.Data);
      command.Parameters.AddWithValue("@RecipeInfoId" + suffix, recipeInfoId);
    }

    /// <summary>
    /// Joins the info table so that values are selected by recipe class name rather than by
    /// RecipeInfo_Id.
    /// </summary>
    private const string SelectRecipeValues =
      "SELECT rve.VariableName,rve.ValueTypeName,rve.BitfieldValue,rve.StringValue,rve.Data FROM [RecipeValueEntries] AS rve " +
      "JOIN [RecipeInfoEntries] info ON info.Id = rve.RecipeInfo_Id " +
      "WHERE info.ClassName = @className";

    public static DbCommand GetSelectRecipeValuesCommand(this DbConnection connection, string className)
    {
      var command = connection.CreateCommand(SelectRecipeValues);
      command.Parameters.AddWithValue("@className", className);
      return command;
    }

    private const string SelectSingleRecipeValue =
      "SELECT rve.VariableName,rve.ValueTypeName,rve.BitfieldValue,rve.StringValue,rve.Data FROM RecipeValueEntries AS rve " +
      "JOIN RecipeInfoEntries info ON info.Id = rve.RecipeInfo_Id " +
      "WHERE info.ClassName = @className AND rve.VariableName = @variableName";

    public static DbCommand GetSelectSingleRecipeValueCommand(this DbConnection connection, string className, string variableName)
    {
      var command = connection.CreateCommand(SelectSingleRecipeValue);
      command.Parameters.AddWithValue("@className", className);
      command.Parameters.AddWithValue("@variableName", variableName);
      return command;
    }

    /// <summary>
    /// Reads the row by the SelectRecipeEntry ordinals; BitfieldValue is read as a nullable long.
    /// </summary>
    internal static DbRecipeValueEntry GetRecipeValue(this DbDataReader reader)
    {
      return new DbRecipeValueEntry
      {
        VariableName = reader.GetString((int)SelectRecipeEntry.VariableName),
        ValueTypeName = reader.GetString((int)SelectRecipeEntry.ValueTypeName),
        BitfieldValue = reader.GetNullable<long>(SelectRecipeEntry.BitfieldValue),
        StringValue = reader.GetValue<string>(SelectRecipeEntry.StringValue),
        Data = reader.GetBlob(SelectRecipeEntry.Data)
      };
    }
  }
}
