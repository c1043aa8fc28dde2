namespace EASY.UI.Designer.Models
{
    using System.Windows;

    /// <summary>
    /// Keeps the splash window (the program's main window) on top while the designer forces it there.
    /// </summary>
    public class ClientStateManager
    {
        private bool isForceToTop;

        public bool IsForceToTop
        {
            get => this.isForceToTop;
            set
            {
                this.isForceToTop = value;
                Application.Current?.MainWindow?.SetCurrentValue(Window.TopmostProperty, value);
            }
        }
    }
}
