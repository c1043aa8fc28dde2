/*
 * Maps the plug-in's integer status codes to PowerFailStatus: 1 to 4 map to the members of the
 * same name, and any other value, whether 0 (ExitPlugIn) or an unknown code such as 7, maps to
 * ExitPowerFail.
 */
using RaldeRen.ProcessManagement;

namespace RaldeRen.ServerManager
{
    public static class PowerFailStatusExtensions
    {
        public static PowerFailStatus ToPowerFailStatus(this int status)
        {
            switch (status)
            {
                case PowerFailManagerPlugInHandler.PowerFailManagerPlugIn.QuickPowerDown:
                    return PowerFailStatus.QuickPowerDown;
                case PowerFailManagerPlugInHandler.PowerFailManagerPlugIn.PowerDown:
                    return PowerFailStatus.PowerDown;
                case PowerFailManagerPlugInHandler.PowerFailManagerPlugIn.PowerCritical:
                    return PowerFailStatus.PowerCritical;
                case PowerFailManagerPlugInHandler.PowerFailManagerPlugIn.PowerUp:
                    return PowerFailStatus.PowerUp;
                default:
                    return PowerFailStatus.ExitPowerFail;
            }
        }
    }
}
