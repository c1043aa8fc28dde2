/*
 * Holds the array of asset categories and the directory of their configuration files.
 */
namespace MelveLor.IDE.Services.AssetService
{
    public interface IAssets
    {
        IAssetCategory[] AssetsList { get; set; }

        string ConfigFileDirectory { get; set; }
    }
}
