/*
 * A keyed, named ribbon tab group with images. It holds pop-up buttons that each hold assets, and
 * single buttons that each hold one asset.
 */
using System.Collections.ObjectModel; 

namespace MelveLor.IDE.Services.AssetService
{
    public interface IRibbonTabGroup : IAssetUsesImage
    {
        string Key { get; set; }

        string Name { get; set; }

        Collection<IPopUpButtonConfiguration> PopUpButtonConfigurations { get; set; }

        Collection<IAssetInfo> SingleButtonConfigurations { get; set; }
    }
}
