/*
 * Adds a Project Explorer context menu entry whose command is always enabled and does nothing when
 * run. Alt+A is bound as its shortcut, and the displayed gesture text is built for the current
 * culture.
 */
using System.Windows.Input;
using EASY.UI.PackageImplementation.CustomCommands;
using IDE.Extensibility.ContextMenu.ContextMenuItems;
using IDE.Extensibility.ContextMenu.ProjectExplorer;

namespace EASY.UI.PackageImplementation.CustomCommands
{
    public class CommandDummy : ContextMenuCommand
    {
        public CommandDummy()
        {
            Text = "This context menu item was added in the extension";
            // Method groups are passed, so ActionCommand forwards to this class's own CanExecute
            // and Execute.
            Command = new ActionCommand(Execute, CanExecute);
            KeyGesture = new KeyGesture(Key.A, ModifierKeys.Alt);
            KeyGestureText = KeyGesture.GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentCulture);
        }

        public bool CanExecute(object param)
        {
            return true;
        }

        public void Execute(object param)
        {
        }
    }
}
