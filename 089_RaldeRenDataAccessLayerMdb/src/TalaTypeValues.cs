/*
 * Holds the state rows of alarm types and finds them by a key of ParentID and Name. ParentID is
 * the ID of the owning TalaTypes row, per that table's TalaTypeValues link. FindRowBySearchValue
 * expects the joined form, such as "3|Off", and returns the first matching row or null.
 */
namespace RaldeRen.DataAccessLayerMdb
{
    using System;
    using System.Data.Common;
    using RaldeRen.DataAccessLayerMdb.Data;
    using System.Linq;

    /// <summary>
    /// The states of a multi state alarm
    /// </summary>
    public class TalaTypeValues : BaseTable<TalaTypeValuesColumns>
    {
        private TalaTypeValuesColumns[] FindColumns { get; } = new TalaTypeValuesColumns[] { TalaTypeValuesColumns.ParentID ,TalaTypeValuesColumns.Name  };
        #region Constructors
        public TalaTypeValues(TableContainer tableContainer) : 
                base(tableContainer)
        {
            this.AddIndex(TalaTypeValuesFindParentIDNameValue);
        }

        public override Array GetFindColumns()
        {
            return this.FindColumns;
        }

        internal object TalaTypeValuesFindParentIDNameValue(Row<TalaTypeValuesColumns> x)
        {
            // A null ParentID or Name adds empty text, so such rows get keys like "3|".
            return x[TalaTypeValuesColumns.ParentID]?.ToString() + "|" + x[TalaTypeValuesColumns.Name]?.ToString();
        }
        #endregion Constructors

        #region Public Methods

        protected Row<TalaTypeValuesColumns> FindRowByValueInternal(string value)
        {
            return this.Rows.FindValue(TalaTypeValuesFindParentIDNameValue, value).FirstOrDefault();
       }

        public override Row FindRowBySearchValue(string value)
        {
            return this.FindRowByValueInternal(value);
        }
        #endregion Public Methods
    }
}
