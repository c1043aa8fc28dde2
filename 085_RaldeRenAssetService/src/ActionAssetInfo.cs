/*
 * Marks an asset entry as an action asset, adding nothing to AssetInfo.
 */
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    public class ActionAssetInfo : AssetInfo, IActionAssetInfo
    {
    }
}
