/*
 * Describes one pop-up button whose XAML content fills PopUpContent with the asset entries it
 * shows. Both image properties resolve an icon on every read from the image name, ExtensionPrefix
 * and ConfigurationInfoFileFullPath.
 */
using System.Collections.ObjectModel;
using System.Windows.Markup;
using System.Windows.Media;
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    [ContentProperty("PopUpContent")]
    public class PopUpButtonConfiguration : IPopUpButtonConfiguration, IAssetUsesImage
    {
        public PopUpButtonConfiguration()
        {
            PopUpContent = new Collection<IAssetInfo>();
        }

        public ImageSource ImageLargeImageSource
        {
            get { return ImageHelper.GetAssetInfoImage(ImageLarge, ExtensionPrefix, ImageSize.Large, ConfigurationInfoFileFullPath); }
        }

        public ImageSource ImageSmallImageSource
        {
            get { return ImageHelper.GetAssetInfoImage(ImageSmall, ExtensionPrefix, ImageSize.Small, ConfigurationInfoFileFullPath); }
        }
        #region implemented from IPopUpButtonConfiguration

        /// <summary>
        /// AssetService matches an extension pop-up to an existing one in the same group by this
        /// Name and merges their contents.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets PopUpContent.
        /// </summary>
        public Collection<IAssetInfo> PopUpContent { get; set; }
        #endregion

        #region implemented from IAssetUsesImage
        public string ConfigurationInfoFileFullPath { get; set; }
        public string ImageLarge { get; set; }
        public string ImageSmall { get; set; }
        /// <summary>
        /// LoadExtensionAssetInfos sets this to the extension file name without its suffix; pop-ups
        /// from the main file leave it unset.
        /// </summary>
        public string ExtensionPrefix { get; set; }
        #endregion
    }
}
