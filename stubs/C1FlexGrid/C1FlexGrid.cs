// Stand-in for C1.Win.C1FlexGrid.C1FlexGrid: a grid of cells addressed by row and column as the
// property pages use it. Rows 0 .. Rows.Fixed-1 are header rows; the others are shown and edited in
// a DataGridView. Editing a cell raises BeforeEdit, ValidateEdit (which can cancel) and AfterEdit
// with the grid's own row and column numbers. Only the members the pages call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }
    public enum AllowSortingEnum { None, SingleColumn, MultiColumn }
    public enum FocusRectEnum { None, Light, Heavy, Solid, Raised, Inset, HeavyBox }
    public enum HighLightEnum { Never, Always, WithFocus }
    public enum ImageAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, CenterLeft, Stretch, Tile, Hide, Scale }
    public enum AutoSizeFlags { None }

    [Flags]
    public enum EditFlags { None = 0, AutoSearch = 1, CycleOnDoubleClick = 2 }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }

    public class ValidateEditEventArgs : RowColEventArgs
    {
        public ValidateEditEventArgs(int row, int col)
            : base(row, col)
        {
        }
    }

    public class CellStyle
    {
        public ImageAlignEnum ImageAlign { get; set; }
    }

    public class Column
    {
        private readonly C1FlexGrid grid;

        internal Column(C1FlexGrid grid)
        {
            this.grid = grid;
        }

        public int Index => grid.Cols.IndexOf(this);
        public string Name { get; set; }
        public string Caption { get => grid.GetData(0, Index) as string ?? Name; set { grid.SetData(0, Index, value); } }
        public int Width { get; set; } = 80;
        public bool Visible { get; set; } = true;
        public Type DataType { get; set; } = typeof(object);
        public IDictionary DataMap { get; set; }
    }

    public class Row
    {
        private readonly C1FlexGrid grid;

        internal Row(C1FlexGrid grid)
        {
            this.grid = grid;
        }

        internal readonly Dictionary<int, object> Cells = new Dictionary<int, object>();
        internal readonly Dictionary<int, Image> Images = new Dictionary<int, Image>();
        internal readonly Dictionary<int, CellStyle> Styles = new Dictionary<int, CellStyle>();

        public int Index => grid.Rows.IndexOf(this);
        /// <summary>
        /// Selected is a plain flag not tied to the view's selection, unlike C1FlexGrid, where
        /// setting it selects the row.
        /// </summary>
        public bool Selected { get; set; }
        public bool AllowEditing { get; set; } = true;
        // The choices of the row's cells, "|A|B": a cell holding one of them is edited in a list.
        public string ComboList { get; set; }
        public object this[int col] { get => grid.GetData(Index, col); set => grid.SetData(Index, col, value); }
        public object this[string col] { get => grid.GetData(Index, col); set => grid.SetData(Index, col, value); }
    }

    public class ColumnCollection : IEnumerable<Column>
    {
        private readonly C1FlexGrid grid;
        private readonly List<Column> columns = new List<Column>();

        internal ColumnCollection(C1FlexGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get => columns.Count;
            set
            {
                while (columns.Count < value) columns.Add(new Column(grid));
                while (columns.Count > value) columns.RemoveAt(columns.Count - 1);
                grid.Refill();
            }
        }

        /// <summary>
        /// Fixed columns default to 0 here, unlike C1FlexGrid, which starts with one fixed column.
        /// Here, column numbers map straight onto the view's columns.
        /// </summary>
        public int Fixed { get; set; }
        public Column this[int index] => columns[index];
        public Column this[string name] => columns.Find(c => c.Name == name);
        internal int IndexOf(Column column) => columns.IndexOf(column);
        public IEnumerator<Column> GetEnumerator() => columns.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RowCollection : IEnumerable<Row>
    {
        private readonly C1FlexGrid grid;
        private readonly List<Row> rows = new List<Row>();

        internal RowCollection(C1FlexGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get => rows.Count;
            set
            {
                while (rows.Count < value) rows.Add(new Row(grid));
                while (rows.Count > value) rows.RemoveAt(rows.Count - 1);
                grid.Refill();
            }
        }

        public int Fixed { get; set; } = 1;
        public int DefaultSize { get; set; } = 17;
        public Row this[int index] => rows[index];

        public Row Add()
        {
            Row row = new Row(grid);
            rows.Add(row);
            grid.Refill();
            return row;
        }

        public void Remove(int index)
        {
            rows.RemoveAt(index);
            grid.Refill();
        }

        public void Remove(Row row)
        {
            rows.Remove(row);
            grid.Refill();
        }

        public void RemoveRange(int index, int count)
        {
            rows.RemoveRange(index, count);
            grid.Refill();
        }

        internal int IndexOf(Row row) => rows.IndexOf(row);
        public IEnumerator<Row> GetEnumerator() => rows.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // The grid's base class; the pages reach the columns through it.
    public class C1FlexGridBase : UserControl
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnCollection Cols { get; protected set; }
    }

    public class C1FlexGrid : C1FlexGridBase, ISupportInitialize
    {
        private readonly DataGridView view = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
        private bool redraw = true;

        public C1FlexGrid()
        {
            Cols = new ColumnCollection(this);
            Rows = new RowCollection(this);
            Controls.Add(view);
            view.CellBeginEdit += (s, e) =>
            {
                if (!Rows[e.RowIndex + Rows.Fixed].AllowEditing)
                {
                    e.Cancel = true;
                    return;
                }
                RowColEventArgs args = new RowColEventArgs(e.RowIndex + Rows.Fixed, e.ColumnIndex);
                BeforeEdit?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            view.CellValidating += (s, e) =>
            {
                if (!view.IsCurrentCellInEditMode) return;
                Editor.Text = Convert.ToString(e.FormattedValue, CultureInfo.CurrentCulture);
                ValidateEditEventArgs args = new ValidateEditEventArgs(e.RowIndex + Rows.Fixed, e.ColumnIndex);
                ValidateEdit?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            view.CellEndEdit += (s, e) =>
            {
                SetData(e.RowIndex + Rows.Fixed, e.ColumnIndex, view.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                AfterEdit?.Invoke(this, new RowColEventArgs(e.RowIndex + Rows.Fixed, e.ColumnIndex));
            };
            view.CurrentCellChanged += (s, e) => RowColChange?.Invoke(this, EventArgs.Empty);
        }

        public event RowColEventHandler BeforeEdit;
        public event RowColEventHandler AfterEdit;
        public event ValidateEditEventHandler ValidateEdit;
        public event EventHandler RowColChange;
        public event RowColEventHandler CellChanged;


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowCollection Rows { get; }

        /// <summary>
        /// The text box of the cell being edited.
        /// </summary>
        public TextBox Editor { get; } = new TextBox();

        /// <summary>
        /// These settings, down to StyleInfo, are only stored and change nothing in the view. In
        /// C1FlexGrid they change how the grid selects, sorts, highlights and draws.
        /// </summary>
        public SelectionModeEnum SelectionMode { get; set; }
        public AllowSortingEnum AllowSorting { get; set; }
        public FocusRectEnum FocusRect { get; set; }
        public HighLightEnum HighLight { get; set; }
        public EditFlags EditOptions { get; set; }
        public bool ExtendLastCol { get; set; }
        public bool AutoResize { get; set; }
        public string StyleInfo { get; set; }
        public new C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum BorderStyle { get; set; }
        public object this[int row, string col] { get => GetData(row, col); set => SetData(row, col, value); }

        public int Row
        {
            get => view.CurrentCell == null ? -1 : view.CurrentCell.RowIndex + Rows.Fixed;
            set { if (value >= Rows.Fixed && value < Rows.Count && Cols.Count > 0) view.CurrentCell = view.Rows[value - Rows.Fixed].Cells[Math.Max(0, Col)]; }
        }

        public int Col
        {
            get => view.CurrentCell == null ? -1 : view.CurrentCell.ColumnIndex;
            set { if (Row >= Rows.Fixed && value >= 0 && value < Cols.Count) view.CurrentCell = view.Rows[Row - Rows.Fixed].Cells[value]; }
        }

        public int TopRow
        {
            get => view.FirstDisplayedScrollingRowIndex + Rows.Fixed;
            set { int index = Math.Min(value, Rows.Count - 1) - Rows.Fixed; if (index >= 0 && index < view.Rows.Count) view.FirstDisplayedScrollingRowIndex = index; }
        }

        public bool Redraw
        {
            get => redraw;
            set { redraw = value; if (value) Refill(); }
        }

        /// <summary>
        /// The C1 column layout string: "cols,fixedCols,...,Columns:1{Name:"a";Caption:"A";Width:30;...}\t2{...}".
        /// </summary>
        public string ColumnInfo
        {
            // The getter always gives null, unlike C1FlexGrid, which returns the current column
            // layout string.
            get => null;
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                int count = int.Parse(value.Split(',')[0], CultureInfo.InvariantCulture);
                Cols.Count = count;
                int start = value.IndexOf("Columns:", StringComparison.Ordinal);
                if (start < 0) return;
                foreach (string part in value.Substring(start + 8).Split('\t'))
                {
                    int open = part.IndexOf('{');
                    if (open <= 0 || !int.TryParse(part.Substring(0, open), out int number) || number >= count) continue;
                    Column column = Cols[number];
                    foreach (string pair in part.Substring(open + 1).TrimEnd('}').Split(';'))
                    {
                        int colon = pair.IndexOf(':');
                        if (colon <= 0) continue;
                        string key = pair.Substring(0, colon), text = pair.Substring(colon + 1).Trim('"');
                        if (key == "Name") column.Name = text;
                        else if (key == "Caption") column.Caption = text;
                        else if (key == "Width" && int.TryParse(text, out int width)) column.Width = width;
                        else if (key == "Visible") column.Visible = text != "False";
                        else if (key == "DataType") column.DataType = Type.GetType(text) ?? typeof(object);
                    }
                }
                Refill();
            }
        }

        public object GetData(int row, int col)
        {
            if (row < 0 || row >= Rows.Count) return null;
            return Rows[row].Cells.TryGetValue(col, out object value) ? value : null;
        }

        public object GetData(int row, string colName) => GetData(row, Cols[colName]?.Index ?? -1);

        public bool SetData(int row, int col, object value)
        {
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Cols.Count) return false;
            Rows[row].Cells[col] = value;
            if (row >= Rows.Fixed && redraw && row - Rows.Fixed < view.Rows.Count) ShowCell(Rows[row], row - Rows.Fixed, col, value);
            CellChanged?.Invoke(this, new RowColEventArgs(row, col));
            return true;
        }

        public bool SetData(int row, string colName, object value) => SetData(row, Cols[colName]?.Index ?? -1, value);

        public void SetCellImage(int row, int col, Image image)
        {
            if (row < 0 || row >= Rows.Count) return;
            // The image is only stored and no cell ever shows it, unlike C1FlexGrid, which draws
            // it in the cell.
            if (image == null) Rows[row].Images.Remove(col); else Rows[row].Images[col] = image;
        }

        public CellStyle GetCellStyleDisplay(int row, int col)
        {
            Row r = Rows[row];
            if (!r.Styles.TryGetValue(col, out CellStyle style)) r.Styles[col] = style = new CellStyle();
            return style;
        }

        /// <summary>
        /// The first row from rowStart whose cell in col holds the text (case-sensitive or not,
        /// whole or start), -1 when none does.
        /// </summary>
        public int FindRow(string text, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap)
        {
            StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int i = Math.Max(rowStart, 0); i < Rows.Count; i++)
            {
                string cell = Convert.ToString(GetData(i, col), CultureInfo.CurrentCulture) ?? string.Empty;
                if (fullMatch ? string.Equals(cell, text, comparison) : cell.StartsWith(text ?? string.Empty, comparison)) return i;
            }
            return wrap && rowStart > 0 ? FindRow(text, 0, col, caseSensitive, fullMatch, false) : -1;
        }

        public bool FinishEditing(bool cancel)
        {
            if (view.IsCurrentCellInEditMode) { if (cancel) view.CancelEdit(); view.EndEdit(); }
            return true;
        }

        public bool FinishEditing() => FinishEditing(false);

        public bool StartEditing() => StartEditing(Row, Col);

        public bool StartEditing(int row, int col)
        {
            Row = row;
            Col = col;
            return view.BeginEdit(true);
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Shows the cells of the rows below the fixed rows.
        /// </summary>
        // Shows a cell's value; a value that is one of its row's ComboList choices is edited in a list.
        private void ShowCell(Row row, int viewRow, int col, object value)
        {
            string[] choices = string.IsNullOrEmpty(row.ComboList) ? null : row.ComboList.TrimStart('|').Split('|');
            if (choices != null && Array.IndexOf(choices, value as string) >= 0 && !(view.Rows[viewRow].Cells[col] is DataGridViewComboBoxCell))
            {
                DataGridViewComboBoxCell combo = new DataGridViewComboBoxCell();
                combo.Items.AddRange(choices);
                view.Rows[viewRow].Cells[col] = combo;
            }
            view.Rows[viewRow].Cells[col].Value = value;
        }

        internal void Refill()
        {
            if (!redraw || Cols == null || Rows == null) return;
            view.Columns.Clear();
            foreach (Column column in Cols)
            {
                int index = view.Columns.Add(column.Name ?? "c" + column.Index, column.Caption);
                view.Columns[index].Width = column.Width;
                view.Columns[index].Visible = column.Visible;
            }
            view.Rows.Clear();
            for (int i = Rows.Fixed; i < Rows.Count && Cols.Count > 0; i++)
            {
                int index = view.Rows.Add();
                foreach (KeyValuePair<int, object> cell in Rows[i].Cells)
                {
                    if (cell.Key < Cols.Count) ShowCell(Rows[i], index, cell.Key, cell.Value);
                }
            }
        }
    }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, Light, Fixed3D, FixedSingle, Light3D }
}
