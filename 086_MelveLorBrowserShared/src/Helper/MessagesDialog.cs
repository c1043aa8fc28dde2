/*
 * Builds a resizable-content message list with an OK button, one list row for each string in the
 * sequence. The sequence is read once in the constructor, so later changes to it do not show.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MelveLor.Browser.Shared.Helper
{
    /// <summary>
    /// Shows the messages a browser collected while reading its address space.
    /// </summary>
    public class MessagesDialog : Form
    {
        private readonly ListBox lstMessages;
        private readonly Button btnOk;

        public MessagesDialog(IEnumerable<string> messages)
        {
            Text = "Messages";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 320);

            lstMessages = new ListBox { Name = "lstMessages", Dock = DockStyle.Fill, HorizontalScrollbar = true };
            foreach (string message in messages)
            {
                lstMessages.Items.Add(message);
            }

            btnOk = new Button { Name = "btnOk", Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // Enter closes the dialog through the OK button, which returns DialogResult.OK.
            AcceptButton = btnOk;

            // The Fill list is added before the Bottom button, so docking gives the button its
            // strip first and the list does not cover it.
            Controls.Add(lstMessages);
            Controls.Add(btnOk);
        }
    }
}
