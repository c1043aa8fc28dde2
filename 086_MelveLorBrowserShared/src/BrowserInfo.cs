using System;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Marked serializable so a plug-in can hand this across a serialization boundary; every public
    /// field must stay serializable for that to keep working.
    /// </summary>
    [Serializable]
    public class BrowserInfo
    {
        /// <summary>
        /// Only English characters.
        /// </summary>
        public String Vendor;
        /// <summary>
        /// Description of the Plugin.
        /// </summary>
        public String Description;
        /// <summary>
        /// Only English characters. The description includes version information.
        /// </summary>
        public String ID;
        /// <summary>
        /// Version of the plugin.
        /// </summary>
        public String Version;
        /// <summary>
        /// Reserved for future extension.
        /// </summary>
        public Object Reserved;
    }
}
