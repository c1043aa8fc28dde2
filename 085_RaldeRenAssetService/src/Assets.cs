using System.Windows.Markup;
using MelveLor.Development;
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    /// <summary>
    /// The main class from xaml configuration files
    /// </summary>
    [ContentProperty("AssetsList")]
    public class Assets : IAssets
    {
        #region IAssets Member
        /// <summary>
        /// ContentProperty lets the XAML list categories directly as children of Assets.
        /// </summary>
        public IAssetCategory[] AssetsList { get; set; }

        /// <summary>
        /// full path from config xamls
        /// </summary>
        public string ConfigFileDirectory { get; set; }
        #endregion
    }
}
