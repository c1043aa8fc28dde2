/*
 * Describes one ribbon tab group read from XAML, holding its single buttons, its pop-up buttons
 * and its icon names. Both image properties resolve an icon on every read from the image name,
 * ExtensionPrefix and ConfigurationInfoFileFullPath.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    public class DesignTabGroup : IRibbonTabGroup, IAssetUsesImage
    {
        public DesignTabGroup()
        {
            SingleButtonConfigurations = new Collection<IAssetInfo>();
            PopUpButtonConfigurations = new Collection<IPopUpButtonConfiguration>();
        }

        public ImageSource ImageLargeImageSource
        {
            get { return ImageHelper.GetAssetInfoImage(ImageLarge, ExtensionPrefix, ImageSize.Large, ConfigurationInfoFileFullPath); }
        }

        public ImageSource ImageSmallImageSource
        {
            get { return ImageHelper.GetAssetInfoImage(ImageSmall, ExtensionPrefix, ImageSize.Small, ConfigurationInfoFileFullPath); }
        }
        #region implement IRibbonTabGroup

        /// <summary>
        /// Key of an asset tab group is used for indexing for adding the tab group in other configurations
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Name of an asset tab group
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// AssetService sorts loaded groups ascending by Position before adding them to the tab
        /// config.
        /// </summary>
        public int Position { get; set; }
        public Collection<IAssetInfo> SingleButtonConfigurations { get; set; }
        public Collection<IPopUpButtonConfiguration> PopUpButtonConfigurations { get; set; }
        public string ConfigurationInfoFileFullPath { get; set; }
        public string ImageLarge { get; set; }
        public string ImageSmall { get; set; }
        /// <summary>
        /// LoadExtensionAssetInfos sets this to the extension file name without its suffix; groups
        /// from the main file leave it unset.
        /// </summary>
        public string ExtensionPrefix { get; set; }
        #endregion
    }
}
