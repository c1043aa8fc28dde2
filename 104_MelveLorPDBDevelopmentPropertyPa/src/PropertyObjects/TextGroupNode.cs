/*
 * Wraps one text-group row of a data page for editing. Name reads the Name column through
 * TryToGet, and its setter writes the column and calls OnChanged.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Interfaces;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class TextGroupNode : DataRowObjectBase
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPage"></param>
        /// <param name="dataRow"></param>
        public TextGroupNode(IDataPage dataPage, DataRow dataRow)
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
                // The Language Group dialog is the only edit page for this node.
                return new Type[] { typeof(EditDialogs.Language.Group) };
            }
        }

        #region Properties

        /// <summary>
        /// Group Name
        /// </summary>
        public string Name
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name");
            }
            set
            {
                // OnChanged is called on every write, even when the new name equals the stored
                // one.
                _dataRow["Name"] = value;
                OnChanged();
            }
        }

        #endregion
    }
}
