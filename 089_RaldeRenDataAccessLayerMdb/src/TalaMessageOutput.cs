/*
 * Keeps message output rows searchable by the pair of ParentID and ChannelID, using one key
 * function both to register an index and to look rows up. Also converts serialized dynamic column
 * data into a byte array.
 */
namespace RaldeRen.DataAccessLayerMdb
{
    using System;
    using System.Data.Common;
    using System.Linq;
    using RaldeRen.DataAccessLayerMdb.Data;
    using System.IO;

    public class TalaMessageOutput : BaseTable<TalaMessageOutputColumns>
    {
        private TalaMessageOutputColumns[] FindColumns { get; } = new TalaMessageOutputColumns[] { TalaMessageOutputColumns.ParentID ,TalaMessageOutputColumns.ChannelID  };
        #region Constructors
        public TalaMessageOutput(TableContainer tableContainer) : 
                base(tableContainer)
        {
            this.AddIndex(TalaMessageOutputFindParentIDChannelIDValue);
        }

        public override Array GetFindColumns()
        {
            return this.FindColumns;
        }

        /// <summary>
        /// Builds the key as ParentID, "|", ChannelID; for example, 5 and 2 give "5|2". A null
        /// column adds nothing, so a null ChannelID gives "5|".
        /// </summary>
        internal object TalaMessageOutputFindParentIDChannelIDValue(Row<TalaMessageOutputColumns> x)
        {
            return x[TalaMessageOutputColumns.ParentID]?.ToString() + "|" + x[TalaMessageOutputColumns.ChannelID]?.ToString();
        }
        #endregion Constructors

        #region Public Methods

        protected Row<TalaMessageOutputColumns> FindRowByValueInternal(string value)
        {
            // Returns the first row whose key equals value, or null when none matches.
            return this.Rows.FindValue(TalaMessageOutputFindParentIDChannelIDValue, value).FirstOrDefault();
       }

        public override Row FindRowBySearchValue(string value)
        {
            return this.FindRowByValueInternal(value);
        }

        protected override object ChangeSerializeRowDataForDynamicColumns(object obj)
        {
            // A string ending in ".VW7bin" is treated as a file path and its bytes are read from
            // disk; any other string is decoded as Base64. obj must not be null, since ToString is
            // called on it.
            if (!obj.ToString().EndsWith(".VW7bin"))
                return Convert.FromBase64String(obj.ToString());
            else
                return File.ReadAllBytes(obj.ToString());
        }
        #endregion Public Methods
    }
}
