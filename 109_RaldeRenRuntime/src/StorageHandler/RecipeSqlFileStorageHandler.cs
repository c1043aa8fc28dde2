/*
 * A recipe file storage handler for SqlRecipeFile; RecipeFileStorageHandler supplies all its
 * behaviour.
 */
namespace RaldeRen.Runtime.StorageHandler
{
	using RaldeRen.Runtime.SqlFileStorage;

	public class RecipeSqlFileStorageHandler : RecipeFileStorageHandler<SqlRecipeFile>
	{
	}
}
