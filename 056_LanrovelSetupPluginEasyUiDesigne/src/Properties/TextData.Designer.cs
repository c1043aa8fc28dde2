namespace Lanrovel.Setup.Plugin.Common
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of the setup plug-in (TextData.resx).
    /// </summary>
    internal class TextData
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("Lanrovel.Setup.Plugin.Common.TextData", typeof(TextData).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string Title => ResourceManager.GetString("Title", Culture);

        internal static string LogMsgDetectRaldeRen => ResourceManager.GetString("LogMsgDetectRaldeRen", Culture);

        internal static string LogMsgResultDetected => ResourceManager.GetString("LogMsgResultDetected", Culture);

        internal static string RaldeRenExistsCaption => ResourceManager.GetString("RaldeRenExistsCaption", Culture);

        internal static string RaldeRenExistsText => ResourceManager.GetString("RaldeRenExistsText", Culture);
    }
}
