/*
 * Looks up the highest Id in four recipe tables through GetMaxEntryAsync. The info and value
 * lookups turn a null maximum into 0, while the note and change lookups pass null through to the
 * caller.
 */
namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
  using System;
  using System.Data.Common;
  using System.Diagnostics.CodeAnalysis;
  using System.Threading;
  using System.Threading.Tasks;
  using RemoteService;
  using Runtime.RecipeServer;
  using SqlFileStorage.Entries;

  /// <summary>
  /// Contains methods to create SQL commands concerning recipes (all kinds of Recipe entries).
  /// </summary>
  public static class RecipeSqlCommands
  {
    public static async Task<int> GetMaxRecipeInfoEntryIdAsync(this DbConnection connection, CancellationToken token)
    {
      var max = await connection.GetMaxEntryAsync("RecipeInfoEntries", "Id", token)
        .ConfigureAwait(false);
      // A null maximum becomes 0, so callers of this method always get a number.
      return max ?? 0;
    }

    /// <summary>
    /// Unlike the info and value variants, this returns null unchanged when no maximum is found.
    /// </summary>
    public static Task<int?> GetMaxRecipeNoteEntryIdAsync(this DbConnection connection, CancellationToken token)
    {
      return connection.GetMaxEntryAsync("RecipeNoteEntries", "Id", token);
    }

    public static Task<int?> GetMaxRecipeChangeEntryIdAsync(this DbConnection connection, CancellationToken token)
    { 
      return connection.GetMaxEntryAsync("RecipeValueChangeEntries", "Id", token);
    }

    public static async Task<int> GetMaxRecipeValueEntryIdAsync(this DbConnection connection, CancellationToken token)
    {
      var max = await connection.GetMaxEntryAsync("RecipeValueEntries", "Id", token)
        .ConfigureAwait(false);
      return max ?? 0;
    }

  }
}
