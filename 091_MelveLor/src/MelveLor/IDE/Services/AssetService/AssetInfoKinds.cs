namespace MelveLor.IDE.Services.AssetService
{
    /// <summary>
    /// Marks an asset that places a control.
    /// </summary>
    public interface IControlAssetInfo
    {
    }

    /// <summary>
    /// Marks an asset that attaches a behavior.
    /// </summary>
    public interface IBehaviorAssetInfo
    {
    }

    /// <summary>
    /// Marks an asset that attaches an action.
    /// </summary>
    public interface IActionAssetInfo
    {
    }
}
