/*
 * Uses the recipe file storage handler with SqlRecipeFile as its file type.
 */
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageHandler;

namespace RaldeRen.Runtime.StorageHandler
{
    public class SqlRecipeFileStorageHandler : RecipeFileStorageHandler<SqlRecipeFile>
    { }
}
