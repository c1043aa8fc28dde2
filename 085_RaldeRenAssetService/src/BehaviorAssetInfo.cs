/*
 * Marks an asset entry as a behavior asset, adding nothing to AssetInfo.
 */
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    public class BehaviorAssetInfo : AssetInfo, IBehaviorAssetInfo
    {
    }
}
