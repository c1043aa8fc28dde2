/*
 * Holds the tab groups of one design category from a configuration file; XAML content fills
 * DesignTabGroups, and the category type is fixed.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    [ContentProperty("DesignTabGroups")]
    public class DesignTabConfig : ContentControl, IDesignTabConfig, IAssetCategory
    {
        public DesignTabConfig()
        {
            DesignTabGroups = new Collection<IRibbonTabGroup>();
        }

        public Collection<IRibbonTabGroup> DesignTabGroups { get; set; }

        #region implemented from IAssetCategory

        public AssetCategoryType CategoryType
        {
            get
            {
                return AssetCategoryType.Design;
            }

            // Assignments are ignored, so the category reports Design even when XAML sets it.
            set
            {
            }
        }
        #endregion
    }
}
