namespace Lanrovel.Setup.Frame.Gui.Content
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of the setup frame pages (TextData.resx).
    /// </summary>
    internal class TextData
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("Lanrovel.Setup.Frame.Gui.Content.TextData", typeof(TextData).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string LogMissingLicenseTerms => ResourceManager.GetString("LogMissingLicenseTerms", Culture);

        internal static string PopupCaption => ResourceManager.GetString("PopupCaption", Culture);

        internal static string PopupQuestion => ResourceManager.GetString("PopupQuestion", Culture);
    }
}
