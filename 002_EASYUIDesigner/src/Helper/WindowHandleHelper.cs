namespace EASY.UI.Designer.Helper
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The command-line parameters the designer was started with, kept for the wizard.
    /// </summary>
    public static class WindowHandleHelper
    {
        public static IReadOnlyList<string> Parameters { get; private set; } = new string[0];

        public static void HandleParameter(string[] args)
        {
            Parameters = (args ?? new string[0]).ToList();
        }
    }
}
