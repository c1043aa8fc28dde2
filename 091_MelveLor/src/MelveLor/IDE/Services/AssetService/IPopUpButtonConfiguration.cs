/*
 * A named pop-up button with images, whose content is a collection of asset entries.
 */
using System.Collections.ObjectModel; 

namespace MelveLor.IDE.Services.AssetService
{
    public interface IPopUpButtonConfiguration : IAssetUsesImage
    {
        string Name { get; set; }

        Collection<IAssetInfo> PopUpContent { get; set; }
    }
}
