/*
 * Wraps a font row for the Language Font edit dialog, exposing the font name, size, character set
 * and style flags; each setter writes its column and calls OnChanged. It offers no by-name plug-in
 * access.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class FontDataRowObject : DataRowObjectBase
    {
        public FontDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        #region overrides
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { typeof(EditDialogs.Language.Font) };
            }
        }
        #endregion

        #region Getter/Setter
        public string FontName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "FontName"); }
            set { _dataRow["FontName"] = value; OnChanged(); }
        }

        public double Size
        {
            get { return Convert.ToDouble(_dataRow["Size"]); }
            set { _dataRow["Size"] = value; OnChanged(); }
        }

        public short CharSet
        {
            // This is a direct unboxing cast, so the cell must hold a boxed short; an int or
            // DBNull.Value throws InvalidCastException.
            get { return (short)_dataRow["CharSet"]; }
            set { _dataRow["CharSet"] = value; OnChanged(); }
        }

        public bool Italic
        {
            // Italic, Underline, Strikethrough and Bold unbox directly, so a DBNull.Value cell
            // throws InvalidCastException instead of yielding false.
            get { return (bool)_dataRow["Italic"]; }
            set { _dataRow["Italic"] = value; OnChanged(); }
        }

        public bool Underline
        {
            get { return (bool)_dataRow["Underline"]; }
            set { _dataRow["Underline"] = value; OnChanged(); }
        }

        public bool Strikethrough
        {
            get { return (bool)_dataRow["Strikethrough"]; }
            set { _dataRow["Strikethrough"] = value; OnChanged(); }
        }

        public bool Bold
        {
            get { return (bool)_dataRow["Bold"]; }
            set { _dataRow["Bold"] = value; OnChanged(); }
        }

        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }
        #endregion

    }
}
