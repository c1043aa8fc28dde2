/*
 * Marks an asset entry as a control asset, adding nothing to AssetInfo.
 */
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    public class ControlAssetInfo : AssetInfo, IControlAssetInfo
    {
    }
}
