using System.Windows;

namespace EASY.UI.WpfTools.Services
{
    /// <summary>
    /// Asks the user to pick one of several options (or, where allowed, to type one).
    /// </summary>
    public interface IMessageService
    {
        /// <summary>
        /// selectedOption gets the chosen text, or null when the user cancels.
        /// </summary>
        MessageBoxResult ShowCustomMessageBox(string message, string title, string header, string[] options, out string selectedOption,
            MessageBoxButton buttons = MessageBoxButton.OKCancel, MessageBoxImage icon = MessageBoxImage.None,
            string defaultOption = null, bool allowCustomInput = false);
    }
}
