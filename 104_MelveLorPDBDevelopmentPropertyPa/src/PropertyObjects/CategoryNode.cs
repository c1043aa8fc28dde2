/*
 * Exposes one category row of a data page as an editable object: each property reads or writes a
 * named column of the wrapped DataRow, and each setter then calls OnChanged from the base class.
 * EditDialogTypes tells the caller which edit dialog belongs to this node. EventDataRowObject in
 * this document has the same column set; it differs only in its dialog type and in how
 * ActiveAtRuntime reads the Enabled column.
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
    public class CategoryNode : DataRowObjectBase
    {
        #region Construction

        #region Internal
        /// <summary>
        /// Default construction
        /// </summary>
        /// <param name="dataPage"></param>
        /// <param name="dataRow"></param>
        public CategoryNode(IDataPage dataPage, DataRow dataRow)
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
                // A single-element array: the Category dialog is the only edit page for this node.
                return new Type[]{
                    typeof(Category),
                };
            }
        }

        #region Properties

        #region Standard Properties
        
        /// <summary>
        /// Shown as ActiveAtRuntime but backed by the Enabled column. The direct cast requires that
        /// column to hold a bool, so a DBNull value makes the getter throw InvalidCastException.
        /// </summary>
        [CategoryAttribute("Standard")] 
        public bool ActiveAtRuntime
        {
            get
            {
                return (bool)_dataRow["Enabled"];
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
                // Reads the LanguageText column, so the property name and the column name differ;
                // a search for either must cover both.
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
                // Hidden from a property grid by Browsable(false). The setter puts the given list
                // into the row as a whole.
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
