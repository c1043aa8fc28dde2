using System;
using System.Windows.Forms;

namespace MelveLor.Development
{
    public static partial class CGlobal
    {
        /// <summary>
        /// Shows the text in a message box when the studio runs a window (a message loop); without
        /// one it goes to the error output.
        /// </summary>
        public static void ShowMessageBox(string text)
        {
            if (Environment.UserInteractive && Application.MessageLoop)
            {
                MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                Console.Error.WriteLine(text);
            }
        }
    }
}
