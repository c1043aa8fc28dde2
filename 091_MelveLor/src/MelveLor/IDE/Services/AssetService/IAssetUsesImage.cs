/*
 * Image settings shared by assets. The small and large image names are stored as strings, and each
 * has a read-only WPF ImageSource. A configuration file path and an extension prefix sit alongside
 * them.
 */
using System.Windows.Media; 

namespace MelveLor.IDE.Services.AssetService
{
    public interface IAssetUsesImage
    {
        string ConfigurationInfoFileFullPath { get; set; }

        string ImageSmall { get; set; }
        ImageSource ImageSmallImageSource { get; }

        string ImageLarge { get; set; }
        ImageSource ImageLargeImageSource { get; }

        string ExtensionPrefix { get; set; }
    }
}
