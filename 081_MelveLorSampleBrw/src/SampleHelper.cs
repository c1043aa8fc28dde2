/*
 * Static fields that hold the init info and project path set by Browser.Initialize.
 */
using System.Text;using MelveLor.Browser.Shared;

namespace MelveLor.Sample.Brw
{
    public class SampleHelper
    {
        public static MelveLor.Browser.Shared.BrowserInitInfo VWNBrowserInitInfo;
        public static string VWNProjectPath;
    }
}
