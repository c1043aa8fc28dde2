/*
 * Chooses between the small and large variants of an asset image.
 */
namespace MelveLor.IDE.Services.AssetService
{
    public enum ImageSize
    {
        Small,
        Large
    }
}
