/*
 * Builds commands that write and read recipe info rows with Id, ClassName and Description. An
 * insert takes two steps: GetInsertRecipeInfoCommand creates the bare command, then AddRecipeInfo
 * binds its three parameters, with the Id supplied by the caller. Lookups go by class name, and
 * GetRecipeInfo turns the current reader row into a DbRecipeInfoEntry.
 */
using System.Data;
using System.Data.Common;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
  /// <summary>
  /// Contains methods to handle information about recipes.
  /// </summary>
  public static class RecipeInfoSqlCommands
  {
    private const string InsertRecipeInfo =
      "INSERT INTO [RecipeInfoEntries] ([Id],[ClassName],[Description]) VALUES (@Id,@ClassName,@Description)";

    public static DbCommand GetInsertRecipeInfoCommand(this DbConnection connection)
    {
      return connection.CreateCommand(InsertRecipeInfo);
    }

    /// <summary>
    /// The parameter names are fixed, so call this once per command.
    /// </summary>
    public static void AddRecipeInfo(this DbCommand command, int recipeInfoId, IRecipeInfo recipeInfo)
    {
      command.Parameters.AddWithValue("@Id", recipeInfoId);
      command.Parameters.AddWithValue("@ClassName", recipeInfo.ClassName);
      command.Parameters.AddWithValue("@Description", recipeInfo.Description);
    }


    private const string SelectRecipeInfo =
      "SELECT * FROM RecipeInfoEntries where ClassName = (@ClassName)";

    public static DbCommand GetSelectRecipeInfoCommand(this DbConnection connection, string className)
    {
      var command = connection.CreateCommand(SelectRecipeInfo);
      command.Parameters.AddWithValue("@ClassName", className);
      return command;
    }

    /// <summary>
    /// Reads ordinals 0 to 2 of the SELECT * result, so it depends on the table's columns coming in
    /// the order Id, ClassName, Description.
    /// </summary>
    internal static DbRecipeInfoEntry GetRecipeInfo(this DbDataReader reader)
    {
      return new DbRecipeInfoEntry
      {
        Id = reader.GetInt32(0),
        ClassName = reader.GetString(1),
        Description = reader.GetString(2)
      };
    }

  }
}
