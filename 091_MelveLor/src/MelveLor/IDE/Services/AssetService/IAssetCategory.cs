/*
 * Asset category kinds. Design is an alias with DesignTabConfiguration's value, so the two compare
 * equal.
 */
namespace MelveLor.IDE.Services.AssetService
{
    public enum AssetCategoryType{
        DesignTabConfiguration,
        Design = DesignTabConfiguration
    }

    public interface IAssetCategory
    {
       AssetCategoryType CategoryType { get; set; }
    }
}
