/*
 * Presents one font row of a data page as an editable object for the Language Font dialog. Each
 * property maps to one column of the wrapped DataRow, and each setter writes the column and then
 * calls OnChanged. The getters differ in how strictly they read: Name and FontName go through
 * TryToGet, Size converts, and the rest cast directly.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Interfaces;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class FontDataRowObject : DataRowObjectBase
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPage"></param>
        /// <param name="dataRow"></param>
        public FontDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        #endregion

        /// <summary>
        /// Return the <see cref="Type"/> of dialogs.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                // The only edit dialog for this node is EditDialogs.Language.Font.
                return new Type[] { typeof(EditDialogs.Language.Font) };
            }
        }

        #region Properties

        /// <summary>
        /// Font Name
        /// </summary>
        public string FontName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "FontName");
            }
            set
            {
                _dataRow["FontName"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Font size
        /// </summary>
        public double Size
        {
            get
            {
                return Convert.ToDouble(_dataRow["Size"]);
            }
            set
            {
                _dataRow["Size"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Char set
        /// </summary>
        public Int16 CharSet
        {
            get
            {
                // Unboxing requires the column value to be exactly a boxed Int16; an int or DBNull
                // stored there makes this cast throw InvalidCastException.
                return (Int16)_dataRow["CharSet"];
            }
            set
            {
                _dataRow["CharSet"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Font Italic
        /// </summary>
        public bool Italic
        {
            get
            {
                // Italic, Underline, Strikethrough and Bold all cast directly, so their columns
                // must hold non-null bools.
                return (bool)_dataRow["Italic"];
            }
            set
            {
                _dataRow["Italic"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Font Underline
        /// </summary>
        public bool Underline
        {
            get
            {
                return (bool)_dataRow["Underline"];
            }
            set
            {
                _dataRow["Underline"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Strikethrough
        /// </summary>
        public bool Strikethrough
        {
            get
            {
                return (bool)_dataRow["Strikethrough"];
            }
            set
            {
                _dataRow["Strikethrough"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Font Bold
        /// </summary>
        public bool Bold
        {
            get
            {
                return (bool)_dataRow["Bold"];
            }
            set
            {
                _dataRow["Bold"] = value;
                OnChanged();
            }
        }

        public string Name
        {
            get
            {
                // Name is a separate column from FontName, so setting one leaves the other
                // unchanged.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name");
            }
            set
            {
                _dataRow["Name"] = value;
                OnChanged();
            }
        }

        #endregion
    }
}
