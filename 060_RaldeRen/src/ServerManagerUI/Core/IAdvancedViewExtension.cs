using System.Globalization;

namespace RaldeRen.ServerManagerUI.Core
{
    /// <summary>
    /// Interface between Team Development and Server Manager.
    /// This interface is internal and should be used for Ralderen internally only.
    /// </summary>
    public interface IAdvancedViewExtension
    {
        /// <summary>
        /// Header text depends on the given culture, so supply the culture the header should be
        /// shown in.
        /// </summary>
        string GetHeaderText(CultureInfo cultureInfo);
        object GetTabContent();

        bool IsConfigurationView { get; }
    }
}
