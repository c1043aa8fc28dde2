using System;
using System.Collections.Generic;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Interfaces;
using MelveLor;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{

    /// <summary>
    /// Base LoggingSystemConfigurationNode property object.
    /// </summary>
    [Serializable]
    public class LoggingSystemConfigurationNode : DataRowObjectBase
    {

        /// <summary>
        /// Created once in the constructor and bound to this node, so file storage edits made
        /// through it report changes for this row.
        /// </summary>
        private HistoricalFileStorageHelper historicalFileStorageHelper = null;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPage"></param>
        /// <param name="dataRow"></param>
        public LoggingSystemConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            historicalFileStorageHelper = new HistoricalFileStorageHelper(this);
        }

        #endregion

        /// <summary>
        /// Return the <see cref="Type"/> of dialogs.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                // The order gives the dialog order: Common, then RuntimeSettings.
                return new List<Type>()
                {
                    typeof(Common),
                    typeof(RuntimeSettings),
                }.ToArray();
            }
        }

        #region Properties

        /// <summary>
        /// Gets the historical file storage helper.
        /// </summary>
        public HistoricalFileStorageHelper HistoricalFileStorageHelper
        {
            get
            {
                return historicalFileStorageHelper;
            }
        }

        /// <summary>
        /// Gets or sets the text that shall be logged when no user is logged on to the system.
        /// </summary>
        public string TextForNoUserLoggedOn
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "SystemUserText");
            }
            set
            {
                _dataRow["SystemUserText"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Gets or sets a flag if user shall be saved or not
        /// </summary>
        public bool SaveUsername
        {
            get
            {
                // A direct cast, so SaveUsers must not be DBNull.
                return (bool)_dataRow["SaveUsers"];
            }
            set
            {
                _dataRow["SaveUsers"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Gets or sets the file name parameters.
        /// </summary>
        public string FileNameParameters
        {
            get
            {
                // The parameter names are held as one string in ParamNames, unlike on CategoryNode
                // and EventDataRowObject, where the same column name holds a list.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames");
            }
            set
            {
                _dataRow["ParamNames"] = value;
                OnChanged();
            }
        }

        #endregion
    
    }
}
