/*
 * Finds rows by a key made of Section and Entry joined with "|". The constructor registers that
 * key as an index, and GetFindColumns reports the same two columns. FindRowBySearchValue returns
 * the first row whose key equals the given string, or null when none does.
 */
using System;
using System.Linq;
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TcfgSystem : BaseTable<TcfgSystemColumns>
    {
        private TcfgSystemColumns[] FindColumns { get; } = new TcfgSystemColumns[] { TcfgSystemColumns.Section, TcfgSystemColumns.Entry };

        public TcfgSystem(TableContainer tableContainer)
            : base(tableContainer)
        {
            this.AddIndex(this.TcfgSystemFindSectionEntryValue);
        }

        public override Array GetFindColumns()
        {
            return this.FindColumns;
        }

        internal object TcfgSystemFindSectionEntryValue(Row<TcfgSystemColumns> x)
        {
            // Section "Net" and Entry "Port" give "Net|Port"; a null part adds nothing to the
            // string, so a null Section gives "|Port".
            return x[TcfgSystemColumns.Section] + "|" + x[TcfgSystemColumns.Entry];
        }
    
    
        protected Row<TcfgSystemColumns> FindRowByValueInternal(string value)
        {
            return this.Rows.FindValue(this.TcfgSystemFindSectionEntryValue, value).FirstOrDefault();
        }
    
    
        public override Row FindRowBySearchValue(string value)
        {
            return this.FindRowByValueInternal(value);
        }
    }
}
