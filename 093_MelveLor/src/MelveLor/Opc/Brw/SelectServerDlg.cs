/*
 * Builds a modal form in code with a specification label, a two-column server list and OK/Cancel
 * buttons. ShowDialog(specification) refills the list from OpcServerList.GetServers() each time
 * and shows the form. It then turns the single selected row back into a DetailedServer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OPC.Data;

namespace MelveLor.Opc.Brw
{
    /// <summary>
    /// Lets the user pick one of the OPC servers this machine offers for a specification.
    /// </summary>
    public class SelectServerDlg : Form
    {
        private readonly Label SpecificationLB;
        private readonly Label lblLvwDescription;
        private readonly ListView lvwServers;
        private readonly ColumnHeader colProgID;
        private readonly ColumnHeader colDescription;
        private readonly Button _btnOK;
        private readonly Button _btnCancel;

        public SelectServerDlg()
        {
            Name = "SelectServerDlg";
            Text = "Select OPC server";
            ClientSize = new Size(520, 340);
            StartPosition = FormStartPosition.CenterParent;

            SpecificationLB = new Label { Name = "SpecificationLB", Location = new Point(12, 9), AutoSize = true };
            lblLvwDescription = new Label { Name = "lblLvwDescription", Text = "Servers:", Location = new Point(12, 32), AutoSize = true };
            colProgID = new ColumnHeader { Name = "colProgID", Text = "ProgID", Width = 220 };
            colDescription = new ColumnHeader { Name = "colDescription", Text = "Description", Width = 270 };
            // With MultiSelect off, at most one row is selected; with HideSelection off, that row
            // stays highlighted when the list loses focus.
            lvwServers = new ListView
            {
                Name = "lvwServers",
                Location = new Point(12, 52),
                Size = new Size(496, 240),
                View = View.Details,
                FullRowSelect = true,
                MultiSelect = false,
                HideSelection = false
            };
            lvwServers.Columns.AddRange(new[] { colProgID, colDescription });
            // A double-click closes with OK only when exactly one row is selected, the same
            // condition ShowDialog checks afterwards.
            lvwServers.DoubleClick += (s, e) => { if (lvwServers.SelectedItems.Count == 1) DialogResult = DialogResult.OK; };
            // Each button carries its DialogResult, so clicking it closes the form without a
            // handler; AcceptButton and CancelButton map Enter and Escape to them.
            _btnOK = new Button { Name = "_btnOK", Text = "OK", Location = new Point(352, 304), DialogResult = DialogResult.OK };
            _btnCancel = new Button { Name = "_btnCancel", Text = "Cancel", Location = new Point(433, 304), DialogResult = DialogResult.Cancel };
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;

            Controls.AddRange(new Control[] { SpecificationLB, lblLvwDescription, lvwServers, _btnOK, _btnCancel });
        }

        /// <summary>
        /// Lists the servers and returns the one picked, or null when the dialog is cancelled or
        /// nothing is picked.
        /// </summary>
        public DetailedServer ShowDialog(global::Opc.Specification specification)
        {
            SpecificationLB.Text = specification.Description;
            // The list is cleared first so that a dialog shown again does not list its servers
            // twice.
            lvwServers.Items.Clear();
            foreach (OpcServerInfo server in OpcServerList.GetServers())
            {
                ListViewItem item = new ListViewItem(new[] { server.ProgID, server.Description });
                lvwServers.Items.Add(item);
            }

            // Pressing OK with no row selected also returns null.
            if (ShowDialog() != DialogResult.OK || lvwServers.SelectedItems.Count != 1)
            {
                return null;
            }
            ListViewItem selected = lvwServers.SelectedItems[0];
            // Sub-item 0 holds the ProgID and 1 the description, in the order the rows were built
            // above.
            return new DetailedServer(selected.SubItems[0].Text, selected.SubItems[1].Text);
        }
    }
}
