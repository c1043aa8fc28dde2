/*
 * Supplies the design tab configuration, looks up asset info by type name and provides default and
 * user-control images. It also holds the currently selected asset.
 */
using System.Windows.Media;

namespace MelveLor.IDE.Services.AssetService
{
    public interface IAssetService
    {
        IDesignTabConfig GetDesignTabConfig();
        
        object GetControlAssetInfoInstance();

        IAssetInfo GetAssetByType(string type);

        ImageSource GetDefaultImageSmall();

        ImageSource GetDefaultImageLarge();

        IAssetInfo SelectedAsset { get; set; }

        ImageSource GetUserControlImage(string imageName);

    }
}
