/*
 * A recipe file storage handler for XmlRecipeFile; RecipeFileStorageHandler supplies all its
 * behaviour.
 */
namespace RaldeRen.Runtime.StorageHandler
{
	using RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile;

	public class RecipeXmlFileStorageHandler : RecipeFileStorageHandler<XmlRecipeFile>
	{
	}
}
