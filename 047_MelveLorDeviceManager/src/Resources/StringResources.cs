/*
 * Looks up localized strings in a resource set chosen once by the configured culture's LCID, and
 * falls back to caller-supplied defaults when a name is missing or empty.
 */
namespace MelveLor.DeviceManager.Resources
{
    using System.Reflection;
    using System.Resources;
    using MelveLor;

    internal class StringResources
    {
        private static ResourceManager resMan;

        static StringResources()
        {
            int LCID = MelveLorSettings.Instance.Culture.LCID;
            // The LCID becomes the last segment of the base name, so the LCID 1033 selects
            // ...Resources.Strings.1033.
            resMan = new ResourceManager(string.Format("MelveLor.DeviceManager.Resources.Strings.{0}", LCID), typeof(StringResources).Assembly);
        }

        public static string GetString(string name, string defaultString)
        {
            string str = resMan.GetString(name);
            return (((str == null) || (str.Length <= 0)) ? defaultString : str);
        }

        public static string GetString(string name, string defaultString, params object[] args)
        {
            string str = resMan.GetString(name);
            // Only a found resource is formatted with args; the fallback default is returned
            // unformatted.
            return (((str == null) || (str.Length <= 0)) ? defaultString : string.Format(str, args));
        }
    }
}
