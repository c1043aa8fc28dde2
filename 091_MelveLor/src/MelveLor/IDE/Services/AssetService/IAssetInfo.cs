/*
 * Describes one asset in text fields and inherits its image settings from IAssetUsesImage.
 * ExtensionPrefix is declared in both interfaces, so one public property can serve both.
 */
namespace MelveLor.IDE.Services.AssetService
{
    public interface IAssetInfo : IAssetUsesImage
    {

        string Name { get; set; }

        string Description { get; set; }

        string Category { get; set; }

        string Company { get; set; }

        string Type { get; set; }

        string Assembly { get; set; }

        string ExtensionPrefix { get; set; }
    }
}
