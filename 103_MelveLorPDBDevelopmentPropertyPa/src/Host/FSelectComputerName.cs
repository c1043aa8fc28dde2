using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SybeRen.PDB.Global.Helper
{
    // The computer name dialog of SybeRen.PDB.Global (130), which does not reference WinForms; it
    // is built here beside its callers.

    /// <summary>
    /// Lets the user choose a computer name: the names entered before in this session, or a new
    /// one typed in.
    /// </summary>
    public class FSelectComputerName : Form
    {
        private static readonly List<string> computerNames = new List<string>();

        private readonly ComboBox names = new ComboBox { Dock = DockStyle.Top };

        private FSelectComputerName(string computerName)
        {
            Text = "Computer";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 70);
            lock (computerNames)
            {
                names.Items.AddRange(computerNames.ToArray());
            }
            names.Text = computerName ?? string.Empty;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(names);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Remembers a computer name for the dialog's list.
        /// </summary>
        public static void AddComputerName(string computerName)
        {
            if (string.IsNullOrWhiteSpace(computerName))
            {
                return;
            }
            lock (computerNames)
            {
                if (!computerNames.Exists(n => string.Equals(n, computerName, StringComparison.OrdinalIgnoreCase)))
                {
                    computerNames.Add(computerName);
                }
            }
        }

        /// <summary>
        /// The chosen computer name; the given one when cancelled.
        /// </summary>
        public static string ShowDialog(string computerName)
        {
            using (FSelectComputerName dialog = new FSelectComputerName(computerName))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return computerName;
                }
                AddComputerName(dialog.names.Text);
                return dialog.names.Text;
            }
        }
    }
}
