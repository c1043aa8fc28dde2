using System.ComponentModel;
using System.Windows.Media;
using MelveLor.Development;
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    /// <summary>
    /// this file defines types for the configuration files of the asset library
    /// these types are instanzied by the loading of the xaml configuration files
    /// via XamlReader.Load
    /// after loading  some modules of RaldeRen search for all classes that inplements e.g. IControlAssetInfo
    /// to add the defined classes with its properties to the asset library
    /// </summary>
    public class AssetInfo : IAssetInfo, IAssetUsesImage
    {
        /// <summary>
        /// in this case the Fulltypename of the class from category "Controls"
        /// inserted in the "Project.xaml"
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Name of the assembly from type
        /// </summary>
        public string Assembly { get; set; }

        /// <summary>
        /// Name of the class from category "Controls"
        /// any class can has more then one "asset" assigned
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// description of an asset
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Configuration info file was loaded from this path
        /// </summary>
        public string ConfigurationInfoFileFullPath { get; set; }

        /// <summary>
        /// Gets or sets large icon
        /// </summary>
        public string ImageLarge { get; set; }

        /// <summary>
        /// Gets the image source of the large icon (for binding)
        /// </summary>
        public ImageSource ImageLargeImageSource
        {
            // Resolved again on every get, with no caching; the value depends on ExtensionPrefix
            // and ConfigurationInfoFileFullPath being set by the loader.
            get { return ImageHelper.GetAssetInfoImage(ImageLarge, ExtensionPrefix, ImageSize.Large, ConfigurationInfoFileFullPath); }
        }

        /// <summary>
        /// Gets or sets small icon
        /// </summary>
        public string ImageSmall { get; set; }        

        /// <summary>
        /// Gets the image source of the small icon (for binding)
        /// </summary>
        public ImageSource ImageSmallImageSource
        {
            // Same rules as ImageLargeImageSource but requests the small size.
            get { return ImageHelper.GetAssetInfoImage(ImageSmall, ExtensionPrefix, ImageSize.Small, ConfigurationInfoFileFullPath); }
        }

        /// <summary>
        /// Gets or sets name text
        /// </summary>
        public string Name { get; set; }        

        /// <summary>
        /// Company
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// Set from the extension file name by LoadExtensionAssetInfos, e.g. "Foo" for
        /// "Foo_AssetConfigurationExtension.xaml". It stays null for assets from the main
        /// configuration file.
        /// </summary>
        public string ExtensionPrefix { get; set; }
    }
}
