namespace Lanrovel.Setup.Frame.Gui
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Markup;

    /// <summary>
    /// Helpers of the setup frame's controls.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Lets the control format and show texts in the current user interface language.
        /// </summary>
        public static void UpdateLanguage(this FrameworkElement control)
        {
            control.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
        }
    }
}
