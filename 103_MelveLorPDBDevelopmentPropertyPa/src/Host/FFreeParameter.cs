/*
 * Edits one free parameter of an alarm row in every language. ShowDialog collects one value per
 * LCID from the row's localizable list, adds the development language from the row's own column
 * when the list lacks it, and fills the grid with display texts. Values are kept in _values,
 * parallel by index to _lcids and to the grid rows, so every step reads and writes the same index.
 * On OK, TakeValues parses text-edited types back into _values, while byte values come only from
 * LoadFile. ShowDialog then writes each value through SetAlarmFreeParameterLocalizedValue and
 * copies the development language's value into the row's column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelveLor.PDB;

namespace MelveLor.Development
{
    /// <summary>
    /// The studio's dialog for the value of one free parameter of an alarm in every language of the
    /// project (the alarm row's AlarmFreeParameterLocalizables). OK writes the values back into that
    /// list and the value of the development language into the row's column of the parameter.
    /// Texts and numbers are edited in the grid; files and pictures are loaded with "Load...".
    /// </summary>
    public class FFreeParameter : Form
    {
        /// <summary>
        /// Rows cannot be added or deleted, so grid row i always stays aligned with entry i of
        /// _lcids and _values.
        /// </summary>
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly Label lblComment = new Label { Dock = DockStyle.Top, Height = 30 };
        private readonly Button btnLoad = new Button { Text = "Load...", Dock = DockStyle.Left };

        public FFreeParameter()
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 300);
            grid.Columns.Add("colLanguage", "Language");
            grid.Columns.Add("colValue", "Value");
            // Only the language column is fixed here; whether the value column is editable depends
            // on the data type and is set in ShowDialog.
            grid.Columns[0].ReadOnly = true;
            Button ok = new Button { Text = "OK", Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            // The dialog closes with OK only when TakeValues accepts every text, so an invalid
            // number leaves it open for correction.
            ok.Click += (sender, e) => { if (TakeValues()) DialogResult = DialogResult.OK; };
            btnLoad.Click += (sender, e) => LoadFile();
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnLoad);
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(lblComment);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        private FreeParameterDataTypes _dataType;
        /// <summary>
        /// Index i of this list and of _values describes grid row i; both are filled once in
        /// ShowDialog and never reordered.
        /// </summary>
        private readonly List<int> _lcids = new List<int>();
        private readonly List<object> _values = new List<object>();

        /// <summary>
        /// Other types (files, pictures) are never typed in: their value column is read-only and
        /// "Load..." is shown instead.
        /// </summary>
        private bool IsEditedAsText
        {
            get { return _dataType == FreeParameterDataTypes.String || _dataType == FreeParameterDataTypes.Int || _dataType == FreeParameterDataTypes.Double; }
        }

        /// <summary>
        /// Shows the values of the parameter for the alarm row; true when the user confirmed them
        /// (they are then written to the row).
        /// </summary>
        public bool ShowDialog(string name, FreeParameterDataTypes dataType, string comment, int lcid, DataRow alarmRow)
        {
            _dataType = dataType;
            Text = name;
            lblComment.Text = comment;
            btnLoad.Visible = !IsEditedAsText;
            grid.Columns[1].ReadOnly = !IsEditedAsText;

            // When the column is missing or holds no such list, no stored translations are shown.
            List<AlarmFreeParameterLocalizable> localizables = alarmRow.Table.Columns.Contains("AlarmFreeParameterLocalizables") ? alarmRow["AlarmFreeParameterLocalizables"] as List<AlarmFreeParameterLocalizable> : null;
            AlarmFreeParameterLocalizable localizable = localizables == null ? null : localizables.FirstOrDefault(l => l.Name == name);
            if (localizable != null)
            {
                foreach (AlarmFreeParameterLocalizableValue value in localizable.Values)
                {
                    _lcids.Add(value.LCID);
                    _values.Add(value.Value);
                }
            }
            // Example: the list holds values for 1031 and 1033 and lcid is 1036, so a third entry
            // is added from the row's column, or DBNull when the row has no such column.
            if (!_lcids.Contains(lcid))
            {
                _lcids.Add(lcid);
                _values.Add(alarmRow.Table.Columns.Contains(name) ? alarmRow[name] : DBNull.Value);
            }
            for (int i = 0; i < _lcids.Count; i++)
            {
                grid.Rows.Add(new CultureInfo(_lcids[i]).DisplayName, Display(_values[i]));
            }

            // Any result other than OK returns without touching the row or the list.
            if (ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            for (int i = 0; i < _lcids.Count; i++)
            {
                AlarmFreeParameterLocalizable.SetAlarmFreeParameterLocalizedValue(name, localizables, _lcids[i], _values[i]);
                // The development language's value is also mirrored into the row's column, with
                // null stored as DBNull.
                if (_lcids[i] == lcid && alarmRow.Table.Columns.Contains(name))
                {
                    alarmRow[name] = _values[i] ?? DBNull.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Binary values are shown only by their size, e.g. a loaded 2048-byte file reads "2048
        /// bytes". Null and DBNull show as empty, and everything else is shown as current-culture
        /// text.
        /// </summary>
        private string Display(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            byte[] bytes = value as byte[];
            return bytes != null ? bytes.Length.ToString(CultureInfo.CurrentCulture) + " bytes" : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Takes the edited texts as values of the parameter's type; a text that is no number of
        /// that type is reported and keeps the dialog open.
        /// </summary>
        private bool TakeValues()
        {
            // Values of non-text types were already set by LoadFile, so nothing needs parsing.
            if (!IsEditedAsText)
            {
                return true;
            }
            // Commits the cell still being edited, so its new text is read below.
            grid.EndEdit();
            for (int i = 0; i < _lcids.Count; i++)
            {
                string text = Convert.ToString(grid.Rows[i].Cells[1].Value, CultureInfo.CurrentCulture) ?? string.Empty;
                // An empty cell clears the value for every type.
                if (text.Length == 0)
                {
                    _values[i] = DBNull.Value;
                }
                else if (_dataType == FreeParameterDataTypes.Int)
                {
                    int number;
                    // With the Integer style only a sign and surrounding whitespace are allowed,
                    // so "1.5" or "1,000" is rejected.
                    if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out number))
                    {
                        MessageBox.Show(this, "'" + text + "' is no whole number.", Text);
                        // Earlier rows may already be overwritten in _values, but nothing reaches
                        // the row unless OK later succeeds.
                        return false;
                    }
                    _values[i] = number;
                }
                else if (_dataType == FreeParameterDataTypes.Double)
                {
                    double number;
                    // Parsed in the current culture, so under a culture with a decimal comma "1,5"
                    // gives 1.5.
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                    {
                        MessageBox.Show(this, "'" + text + "' is no number.", Text);
                        return false;
                    }
                    _values[i] = number;
                }
                else
                {
                    _values[i] = text;
                }
            }
            return true;
        }

        private void LoadFile()
        {
            // Without a selected row there is no entry to load into.
            if (grid.CurrentCell == null)
            {
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    int index = grid.CurrentCell.RowIndex;
                    // The whole file is held as a byte array; the grid shows only its length.
                    _values[index] = File.ReadAllBytes(dialog.FileName);
                    grid.Rows[index].Cells[1].Value = Display(_values[index]);
                }
            }
        }
    }
}
