/*
 * Builds a modal selection dialog in code on every call and reports which button closed it,
 * together with the chosen text. result starts as Cancel and only a button's Click handler changes
 * it, so closing the window with its close box counts as Cancel. CustomMessageBoxService passes
 * all of its arguments to a new MessageService. The short overload reduces the outcome to a bool.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EASY.UI.WpfTools.Services
{
    /// <summary>
    /// Shows the selection as a modal WPF window: header, message, a list of the options (editable
    /// when custom input is allowed) and the requested buttons. Its methods are not virtual, so a
    /// caller loads without WPF until a box is actually shown.
    /// </summary>
    public class MessageService
    {
        /// <summary>
        /// OK/Cancel selection; true when the user confirmed an option.
        /// </summary>
        public bool ShowCustomMessageBox(string message, string title, string header, string[] options, out string selectedOption)
        {
            // Fixes the buttons to OK and Cancel.
            MessageBoxResult result = ShowCustomMessageBox(message, title, header, options, out selectedOption, MessageBoxButton.OKCancel);
            // True needs both OK and a non-null selection. With an empty options array
            // SelectedItem is null, so even OK gives false.
            return result == MessageBoxResult.OK && selectedOption != null;
        }

        public MessageBoxResult ShowCustomMessageBox(string message, string title, string header, string[] options, out string selectedOption,
            MessageBoxButton buttons, MessageBoxImage icon = MessageBoxImage.None,
            string defaultOption = null, bool allowCustomInput = false)
        {
            // A null array becomes empty so that Contains and FirstOrDefault below still work; the
            // list then shows nothing.
            options = options ?? new string[0];
            // Only a button click overwrites this value, so closing the window any other way
            // leaves Cancel.
            var result = MessageBoxResult.Cancel;

            var window = new Window
            {
                Title = title,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ResizeMode = ResizeMode.NoResize,
                MinWidth = 360
            };
            var panel = new StackPanel { Margin = new Thickness(12) };
            if (!string.IsNullOrEmpty(header))
                panel.Children.Add(new TextBlock { Text = header, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) });
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 480, Margin = new Thickness(0, 0, 0, 8) });

            var choice = new ComboBox { IsEditable = allowCustomInput, ItemsSource = options, Margin = new Thickness(0, 0, 0, 12) };
            // The default is preselected only when it is one of the options; otherwise the first
            // option is, or null when there are none. Example: options A and B with default C
            // select A.
            choice.SelectedItem = defaultOption != null && options.Contains(defaultOption) ? defaultOption : options.FirstOrDefault();
            // With custom input the text shows the default even when it is not in the list.
            if (allowCustomInput && defaultOption != null)
                choice.Text = defaultOption;
            panel.Children.Add(choice);

            var buttonRow = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (MessageBoxResult button in ButtonsOf(buttons))
            {
                // The click handler captures this copy, so each button reports its own value.
                MessageBoxResult value = button;
                // The caption is the enum name, for example OK, Yes or No. Only a Cancel button is
                // IsCancel, so Escape triggers it; a Yes/No box has no button for Escape.
                var control = new Button { Content = value.ToString(), MinWidth = 75, Margin = new Thickness(6, 0, 0, 0), IsCancel = value == MessageBoxResult.Cancel };
                // Setting DialogResult closes the window. No closes it with false, and result
                // still records which button was pressed.
                control.Click += (s, e) => { result = value; window.DialogResult = value != MessageBoxResult.Cancel; };
                buttonRow.Children.Add(control);
            }
            panel.Children.Add(buttonRow);
            window.Content = panel;

            // Blocks until a button or the window's close box ends the dialog.
            window.ShowDialog();

            // Cancel and No give null. OK or Yes give the typed text when custom input is allowed,
            // and otherwise the selected item.
            selectedOption = result == MessageBoxResult.Cancel || result == MessageBoxResult.No
                ? null
                : (allowCustomInput ? choice.Text : choice.SelectedItem as string);
            return result;
        }

        private static MessageBoxResult[] ButtonsOf(MessageBoxButton buttons)
        {
            switch (buttons)
            {
                case MessageBoxButton.OK: return new[] { MessageBoxResult.OK };
                case MessageBoxButton.YesNo: return new[] { MessageBoxResult.Yes, MessageBoxResult.No };
                case MessageBoxButton.YesNoCancel: return new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };
                // OKCancel is handled here, along with any value not listed above.
                default: return new[] { MessageBoxResult.OK, MessageBoxResult.Cancel };
            }
        }
    }

    /// <summary>
    /// The IMessageService that view models get handed: the same window as MessageService.
    /// </summary>
    public class CustomMessageBoxService : IMessageService
    {
        public MessageBoxResult ShowCustomMessageBox(string message, string title, string header, string[] options, out string selectedOption,
            MessageBoxButton buttons = MessageBoxButton.OKCancel, MessageBoxImage icon = MessageBoxImage.None,
            string defaultOption = null, bool allowCustomInput = false)
        {
            // A new MessageService is created for each call, so no state carries over from one box
            // to the next.
            return new MessageService().ShowCustomMessageBox(message, title, header, options, out selectedOption, buttons, icon, defaultOption, allowCustomInput);
        }
    }
}
