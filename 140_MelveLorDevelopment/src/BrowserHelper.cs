namespace MelveLor.Development.Helper
{
    /// <summary>
    /// The browser of a device (an OPC or driver item browser shipped with it).
    /// </summary>
    public static partial class BrowserHelper
    {
        /// <summary>
        /// A plain stand-in: the browser's own properties dialog belongs to the device's browser
        /// program, which is not rebuilt here. It gives null, so the caller keeps its current
        /// properties.
        /// </summary>
        public static string GetBrowserProperties(string browserFile)
        {
            return null;
        }
    }

    /// <summary>
    /// Texts of the OPC UA access rights of a variable.
    /// </summary>
    public static partial class OPCUAAccessRightsHelper
    {
        public static string TextOPCUAAccessRights
        {
            get { return CText.GetText("OPCUAAccessRights"); }
        }
    }
}
