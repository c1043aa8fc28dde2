/*
 * Wraps one event row of a data page so that property-grid edits read and write its columns; each
 * setter writes the column and then calls OnChanged. Its properties match CategoryNode column for
 * column, while EditDialogTypes points to the Event dialog instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging;
using MelveLor.PDB.Interfaces;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{

    [Serializable]
    public class EventDataRowObject : DataRowObjectBase
    {
        #region Construction

        #region Internal
        /// <summary>
        /// Default construction
        /// </summary>
        /// <param name="dataPage"></param>
        /// <param name="dataRow"></param>
        public EventDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        #endregion

        #endregion Construction

        /// <summary>
        /// Return the <see cref="Type"/> of dialogs.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                // Only one dialog, Event, edits this node.
                return new Type[]{
                    typeof(Event),
                };
            }
        }

        #region Properties

        #region Standard Properties
        
        /// <summary>
        /// The properties marked Standard are grouped under that heading in a property grid through
        /// CategoryAttribute.
        /// </summary>
        [CategoryAttribute("Standard")] 
        public bool ActiveAtRuntime
        {
            get
            {
                // Backed by the Enabled column and read through TryToGet<bool>, whereas
                // CategoryNode casts the same column directly. A change to either reader should
                // take the other into account.
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Enabled");
            }
            set
            {
                _dataRow["Enabled"] = value;
                OnChanged();
            }
        }

        [CategoryAttribute("Standard")] 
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

        [CategoryAttribute("Standard")] 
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

        [CategoryAttribute("Standard")] 
        public string LocalizedText
        {
            get
            {
                // LocalizedText maps to the LanguageText column, not to a column of the same name.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText");
            }
            set
            {
                _dataRow["LanguageText"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Get or set parameter names
        /// </summary>
        [Browsable(false)]
        public List<TextAttachedParameterBase> ParamNames
        {
            get
            {
                // ParamNames is hidden from the property grid. Its list is read through TryToGet
                // and replaced as a whole by the setter, which is the only path here that calls
                // OnChanged for it.
                return DataRowObjectHelper<List<TextAttachedParameterBase>>.TryToGet(_dataRow, "ParamNames");
            }
            set
            {
                _dataRow["ParamNames"] = value;
                OnChanged();
            }
        }

        #endregion

        #endregion


    }
}
