using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.PDB;

namespace MelveLor.Development.Selection.Dialogs
{
    /// <summary>
    /// The studio's common selection dialogs: choose a variable of the data access system or a text
    /// of the language system. Each lists the names of the system's item rows in a plain list dialog
    /// and returns null when cancelled.
    /// </summary>
    public static class CommonDialogs
    {
        public class LocalizedTextInfo
        {
            public LocalizedTextInfo(string text, string paramnames)
            {
                Text = text;
                Paramnames = paramnames;
            }

            public string Text { get; set; }

            public string Paramnames { get; set; }
        }

        /// <summary>
        /// A text of the language system: its name, group, text and parameter names.
        /// </summary>
        public class TextInfo
        {
            public string TextName { get; set; }

            public string TextGroup { get; set; }

            public string Text { get; set; }

            public string Paramnames { get; set; }
        }

        /// <summary>
        /// A variable name the item selection dialog opens on.
        /// </summary>
        public class ItemInfo
        {
            public ItemInfo(string item)
            {
                Item = item;
            }

            public string Item { get; set; }
        }

        /// <summary>
        /// The item selection settings for the event variable of an alarm when the project type
        /// gives no filter: one variable of any type.
        /// </summary>
        public static ItemSelectionDialogSettings GetItemSelectionDialogSettingsForAlarmEventItem()
        {
            return new ItemSelectionDialogSettings { ItemComplexFilter = RaldeRen.Controls.Design.ItemComplexFilter.Scalar };
        }

        /// <summary>
        /// Lets the user choose a date and time format (the patterns of the current culture);
        /// null when cancelled.
        /// </summary>
        public static string SelectDateTime(string format, Font font)
        {
            return ListSelectionDialog.Select("Date/Time", System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns(), format, font);
        }

        /// <summary>
        /// Lets the user choose a text of the language system by name; null when cancelled.
        /// </summary>
        public static TextInfo SelectText(ICommunicator communicator, string textName, DialogTextTypes textTypes, bool multiSelect)
        {
            string name = ListSelectionDialog.Select("Text", ItemNames(communicator, SystemTypes.Language), textName, null);
            return name == null ? null : new TextInfo { TextName = name, Text = name };
        }

        /// <summary>
        /// Lets the user choose a text (a name of the language system, written "@name"); the
        /// parameter names are kept.
        /// </summary>
        public static LocalizedTextInfo SelectLocalizedText(ICommunicator communicator, LocalizedTextInfo textInfo, Font font)
        {
            string current = textInfo?.Text;
            if (current != null && current.StartsWith("@", StringComparison.Ordinal))
            {
                current = current.Substring(1);
            }
            string name = ListSelectionDialog.Select("Text", ItemNames(communicator, SystemTypes.Language), current, font);
            return name == null ? null : new LocalizedTextInfo("@" + name, textInfo?.Paramnames);
        }

        /// <summary>
        /// Lets the user choose a variable; the settings come back with Item set to it.
        /// </summary>
        public static ItemSelectionDialogSettings SelectItem(ICommunicator communicator, ItemSelectionDialogSettings settings)
        {
            string name = ListSelectionDialog.Select("Item", ItemNames(communicator, SystemTypes.DataAccess), settings?.Item, null);
            if (name == null)
            {
                return null;
            }
            ItemSelectionDialogSettings result = settings ?? new ItemSelectionDialogSettings();
            result.Item = name;
            return result;
        }

        /// <summary>
        /// The values of the Name column of every node's item rows in the system.
        /// </summary>
        internal static List<string> ItemNames(ICommunicator communicator, SystemTypes systemType)
        {
            List<string> names = new List<string>();
            if (communicator == null)
            {
                return names;
            }
            communicator.InitializeSystem(systemType);
            RootNode root = communicator.GetSystemRoot(systemType);
            if (root == null)
            {
                return names;
            }
            foreach (Node node in root.FlatNodes)
            {
                using (IDataPage dataPage = communicator.GetDataPage(systemType, node.Key, EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    if (dataPage?.Items == null || !dataPage.Items.Columns.Contains("Name"))
                    {
                        continue;
                    }
                    foreach (DataRow row in dataPage.Items.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted && !(row["Name"] is DBNull) && !names.Contains((string)row["Name"]))
                        {
                            names.Add((string)row["Name"]);
                        }
                    }
                }
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names;
        }
    }

    /// <summary>
    /// A modal list of names with OK and Cancel.
    /// </summary>
    internal class ListSelectionDialog : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        private ListSelectionDialog(string caption, IEnumerable<string> names, string selected, Font font)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 360);
            if (font != null)
            {
                list.Font = font;
            }
            foreach (string name in names)
            {
                list.Items.Add(name);
            }
            list.SelectedItem = selected;
            list.DoubleClick += (sender, e) => { if (list.SelectedItem != null) { DialogResult = DialogResult.OK; } };

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        internal static string Select(string caption, IEnumerable<string> names, string selected, Font font)
        {
            using (ListSelectionDialog dialog = new ListSelectionDialog(caption, names, selected, font))
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.list.SelectedItem as string : null;
            }
        }
    }
}
