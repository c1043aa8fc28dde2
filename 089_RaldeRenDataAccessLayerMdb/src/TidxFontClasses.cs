/*
 * When dynamic column data is serialized, each value's text is parsed as a double with invariant
 * culture, so "12.5" becomes 12.5 on any locale. Non-numeric text throws FormatException.
 */
using System.Globalization;
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TidxFontClasses : BaseTable<TidxFontClassesColumns>
    {
        public TidxFontClasses(TableContainer tableContainer)
            : base(tableContainer)
        {
        }

        protected override object ChangeSerializeRowDataForDynamicColumns(object obj)
        {
            return double.Parse(obj.ToString(), CultureInfo.InvariantCulture);
        }
    }
}
