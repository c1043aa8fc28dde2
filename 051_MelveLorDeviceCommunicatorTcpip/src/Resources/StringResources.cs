using System.Resources;

namespace MelveLor.DeviceCommunicator.Tcpip.Resources
{
    /// <summary>
    /// gives access to the error infos
    /// </summary>
    internal class StringResources
    {

        private static ResourceManager resMan;

        /// <summary>
        /// Picks the resource set by the LCID of the configured culture, such as 1031 giving
        /// "...Resources.Strings.1031".
        /// </summary>
        static StringResources()
        {
            int lci = MelveLorSettings.Instance.Culture.LCID;

            resMan = new ResourceManager(string.Format("MelveLor.DeviceCommunicator.Tcpip.Resources.Strings.{0}", lci), typeof(StringResources).Assembly);
        }

        /// <summary>
        /// provides the required string in the current language 
        /// with the given name
        /// </summary>
        /// <param name="name">the name of a resource entry</param>
        /// <param name="defaultString">a string that will be used, when no 
        /// string with this name is found in the dictionary</param>
        public static string GetString(string name, string defaultString)
        {

            string resultString = resMan.GetString(name);


            if (resultString == null || resultString.Length <= 0)
            {
                return defaultString;
            }
            else
            {
                return resultString;
            }
        }

        /// <summary>
        /// provides the required string in the current language 
        /// with the given name
        /// </summary>
        /// <param name="name">the name of a resource entry</param>
        /// <param name="defaultString">a string that will be used, when no 
        /// string with this name is found in the dictionary</param>
        /// <param name="args">arguments that will be embedded in the default string</param>
        public static string GetString(string name, string defaultString, params object[] args)
        {

            string resultString = resMan.GetString(name);


            // With no resource the default string is used, with args inserted.
            if (resultString == null || resultString.Length <= 0)
            {
                return string.Format(defaultString, args);
            }
            else
            {
                return string.Format(resultString, args);
            }
        }
    }
}
