/*
 * MultiplexerNode wraps a multiplexer row: its scalar properties write columns and call OnChanged.
 * It also subscribes to the Changed event of the StateCollection in the States column, so edits
 * inside the collection are reported the same way. HistoricalFileStorageHelper is not itself a row
 * object: it takes an existing DataRowObjectBase, reads and writes that object's DataRow, and
 * calls DataRowHasChanged after each write. LoggingSystemConfigurationNode in this document
 * creates one of these helpers with itself and exposes it as a property.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Property object for the multiplexer node
    /// </summary>
    [Serializable]
    public class MultiplexerNode : DataRowObjectBase
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPage"></param>
        /// <param name="dataRow"></param>
        public MultiplexerNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            ((StateCollection)_dataRow["States"]).Changed += new EventHandler(stateCollection_Changed);
        }

        #endregion

        #region Events

        /// <summary>
        /// Forwards any change inside the States collection to OnChanged. The constructor makes
        /// this subscription, so the States column must hold a StateCollection when the node is
        /// built.
        /// </summary>
        void stateCollection_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        #endregion

        #region Methods

        public override Type[] EditDialogTypes
        {
            get
            {
                // Two dialogs are returned, Common and Extended, both from the Multiplexer
                // namespace.
                return new Type[] { typeof(EditDialogs.DataAccess.Multiplexer.Common), typeof(EditDialogs.DataAccess.Multiplexer.Extended) };
            }
        }

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name");
            }
            set
            {
                _dataRow["Name"] = value;
                OnChanged();
            }
        }

        public string Comment
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment");
            }
            set
            {
                _dataRow["Comment"] = value;
                OnChanged();
            }
        }

        public bool Enabled
        {
            get
            {
                // A direct cast, so the Enabled column must hold a non-null bool.
                return (bool)_dataRow["Enabled"];
            }
            set
            {
                _dataRow["Enabled"] = value;
                OnChanged();
            }
        }

        public string SwitchItem
        {
            get
            {
                // SwitchItem is stored in the Switch column.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Switch");
            }
            set
            {
                _dataRow["Switch"] = value;
                OnChanged();
            }
        }

        public StateCollection MultiplexStates
        {
            get
            {
                // Read-only: callers edit the returned collection in place, and its Changed event,
                // not a setter, drives OnChanged.
                return ((StateCollection)_dataRow["States"]);
            }
        }

        #endregion
    }

    /// <summary>
    /// Adapts the file-storage columns of another row object. Each setter writes to
    /// dataRowObjectBase.DataRow and then calls DataRowHasChanged on that object instead of raising
    /// a change of its own.
    /// </summary>
    public class HistoricalFileStorageHelper
    {

        #region Members

        private DataRowObjectBase dataRowObjectBase;

        #endregion

        #region Constructor

        public HistoricalFileStorageHelper(DataRowObjectBase dataRowObjectBase)
        {
            this.dataRowObjectBase = dataRowObjectBase;
        }

        #endregion

        #region Properties

        public int MaxFilesCount
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(dataRowObjectBase.DataRow, "MaxFiles");
            }
            set
            {
                dataRowObjectBase.DataRow["MaxFiles"] = value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public int MaxFilesSize
        {
            get
            {
                // Maps to the MaxSizeKb column, and Convert.ToInt32 lets that column hold any
                // numeric type.
                return Convert.ToInt32(dataRowObjectBase.DataRow["MaxSizeKb"]);
            }
            set
            {
                dataRowObjectBase.DataRow["MaxSizeKb"] = value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public int FlushTime
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(dataRowObjectBase.DataRow, "FlushTime");
            }
            set
            {
                // FlushTime is written as a double although the property is an int, so a value of
                // 5 is stored as 5.0.
                dataRowObjectBase.DataRow["FlushTime"] = (double)value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public int MaximumBufferedEntriesCount
        {
            get
            {
                return Convert.ToInt32(dataRowObjectBase.DataRow["MaximumCachedEntriesCount"]);
            }
            set
            {
                dataRowObjectBase.DataRow["MaximumCachedEntriesCount"] = value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public int MaximumEntriesPerFile
        {
            get
            {
                // The setter stores a double and Convert.ToInt32 reads it back, so 250 round-trips
                // as 250.0 and then 250.
                return Convert.ToInt32(dataRowObjectBase.DataRow["MaximumEntriesPerFile"]);
            }
            set
            {
                dataRowObjectBase.DataRow["MaximumEntriesPerFile"] = (double)value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public string FileName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(dataRowObjectBase.DataRow, "FileName");
            }
            set
            {
                dataRowObjectBase.DataRow["FileName"] = value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public string FilePath
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(dataRowObjectBase.DataRow, "FilePath");
            }
            set
            {
                dataRowObjectBase.DataRow["FilePath"] = value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public string TriggerVariable
        {
            get
            {
                // TriggerVariable is stored in the Trigger column.
                return DataRowObjectHelper<string>.TryToGet(dataRowObjectBase.DataRow, "Trigger");
            }
            set
            {
                dataRowObjectBase.DataRow["Trigger"] = value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public TimeSpan FileChangeTimeout
        {
            get
            {
                // A direct unbox, so the FileChangeTimeout column must hold a TimeSpan.
                return (TimeSpan)dataRowObjectBase.DataRow["FileChangeTimeout"];
            }
            set
            {
                dataRowObjectBase.DataRow["FileChangeTimeout"] = value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        public int FileChangeEvent
        {
            get
            {
                // FileChangeEvent is stored in the PageEvent column and must be a non-null int.
                return (int)dataRowObjectBase.DataRow["PageEvent"];
            }
            set
            {
                dataRowObjectBase.DataRow["PageEvent"] = value;
                dataRowObjectBase.DataRowHasChanged();
            }
        }

        #endregion
    }
}
