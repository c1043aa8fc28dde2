/*
 * Static file storage settings plus an encryption switch and an optional recipe file format.
 */
namespace RaldeRen.ProjectFileModel
{
    public class RecipeFileStorageHandlerConfiguration : StaticFileStorageHandlerConfiguration 
    {
        public bool Encrypt { get; set; }

        public RecipeFileFormat? FileFormat { get; set; } 
    }
}
