/*
 * Presents one recipe definition row as categorized properties for a property grid, and lists the
 * four dialogs used to edit a new recipe: Common, FileOptions, Transfer and Automation. The
 * Category attribute groups the properties into Standard, Extended and Options. Every value lives
 * in the wrapped DataRow, under a column whose name often differs from the property name. No state
 * is kept outside the row.
 */
using System;
using System.Collections.Generic;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using System.ComponentModel;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class RecipeNode : DataRowObjectBase
    {
        public RecipeNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }


        /// <summary>
        /// A fresh four-element array is built on every read, so a caller may change the returned
        /// array without affecting later reads.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New.Common),
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New.FileOptions),
                     typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New.Transfer),
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New.Automation)};

            }
        }
        #region "Standard"
        /// <summary>
        /// DefinitionActive maps to the Enabled column and is cast directly, so a DBNull there
        /// throws InvalidCastException rather than reading as false.
        /// </summary>
        [Category("Standard")]
        public bool DefinitionActive
        {
            get
            {
                return (bool)this._dataRow["Enabled"];
            }
            set
            {
                // The row is written first, so OnChanged is called only after the row already
                // holds the new value; every setter in this class follows that order.
                this._dataRow["Enabled"] = value;
                OnChanged();
            }
        }


        [Category("Standard")]
        public string Comment
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "Comment");
            }
            set
            {
                this._dataRow["Comment"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Name reads and writes the column Name. Nothing here checks it for empty text or for
        /// duplicates among other recipes.
        /// </summary>
        [Category("Standard")]
        public string Name
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "Name");
            }
            set
            {
                this._dataRow["Name"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// LocalizedText is stored in the column LanguageText.
        /// </summary>
        [Category("Standard")]
        public string LocalizedText
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "LanguageText");
            }
            set
            {
                this._dataRow["LanguageText"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// ParamNames has no Category attribute, so the grid does not place it in the Standard
        /// group. The row cell holds the list object itself.
        /// </summary>
        public List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase> ParamNames
        {
            get
            {
                return DataRowObjectHelper<List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>>.TryToGet(this._dataRow, "ParamNames");
            }
            set
            {
                this._dataRow["ParamNames"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// FilePath and FileExtension are stored separately, exactly as given. Nothing here joins
        /// them or checks the format of the extension.
        /// </summary>
        [Category("Standard")]
        public string FilePath
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "FilePath");
            }
            set
            {
                this._dataRow["FilePath"] = value;
                OnChanged();
            }
        }

        [Category("Standard")]
        public string FileExtension
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "FileExtension");
            }
            set
            {
                this._dataRow["FileExtension"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// RecipeFileName is kept in the column VarRecipeName, and DescriptionVariable below is
        /// kept in VarDescription. The Var prefix of those column names is not carried into the
        /// property names.
        /// </summary>
        [Category("Standard")]
        public string RecipeFileName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarRecipeName");
            }
            set
            {
                this._dataRow["VarRecipeName"] = value;
                OnChanged();
            }
        }

        [Category("Standard")]
        public string DescriptionVariable
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarDescription");
            }
            set
            {
                this._dataRow["VarDescription"] = value;
                OnChanged();
            }
        }

        [Category("Standard")]
        public string VarRecipeNamePLC
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarRecipeNamePLC");
            }
            set
            {
                this._dataRow["VarRecipeNamePLC"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// VarRecipeNamePLC above and VarRecipeNameBuffer use their column names unchanged as
        /// property names.
        /// </summary>
        [Category("Standard")]
        public string VarRecipeNameBuffer
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarRecipeNameBuffer");
            }
            set
            {
                this._dataRow["VarRecipeNameBuffer"] = value;
                OnChanged();
            }
        }


        #endregion

        #region "Extended"
        /// <summary>
        /// The four trigger properties in this group map to the columns VarSave, VarLoad, VarRead
        /// and VarWrite. Each holds a string as stored, and nothing here checks that it names an
        /// existing variable.
        /// </summary>
        [Category("Extended")]
        public string SaveTrigger
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarSave");
            }
            set
            {
                this._dataRow["VarSave"] = value;
                OnChanged();
            }
        }

        [Category("Extended")]
        public string LoadTrigger
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarLoad");
            }
            set
            {
                this._dataRow["VarLoad"] = value;
                OnChanged();
            }
        }

        [Category("Extended")]
        public string ReadTrigger
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarRead");
            }
            set
            {
                this._dataRow["VarRead"] = value;
                OnChanged();
            }
        }

        [Category("Extended")]
        public string WriteTrigger
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarWrite");
            }
            set
            {
                this._dataRow["VarWrite"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// InitialRecipeName, InitialRecipeDescription and SendTrigger (column VarSend) have no
        /// Category attribute. A #region has no effect on the grid, so they are not grouped under
        /// Extended.
        /// </summary>
        public string InitialRecipeName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "InitialRecipeName");
            }
            set
            {
                this._dataRow["InitialRecipeName"] = value;
                OnChanged();
            }
        }
        public string InitialRecipeDescription
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "InitialRecipeDescription");
            }
            set
            {
                this._dataRow["InitialRecipeDescription"] = value;
                OnChanged();
            }
        }

        public string SendTrigger
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarSend");
            }
            set
            {
                this._dataRow["VarSend"] = value;
                OnChanged();
            }
        }



        #endregion

        #region "Options"

        /// <summary>
        /// ActivateChangeLogging maps to the column SaveChanges and is read by direct cast, so a
        /// DBNull there throws InvalidCastException.
        /// </summary>
        [Category("Options")]
        public bool ActivateChangeLogging
        {
            get
            {
                return (bool)this._dataRow["SaveChanges"];
            }
            set
            {
                this._dataRow["SaveChanges"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// ProtectRecipeManipulation is stored in the column CryptEngine. It has no Category
        /// attribute and is read by direct cast, like the flag above.
        /// </summary>
        public bool ProtectRecipeManipulation
        {
            get
            {
                return (bool)this._dataRow["CryptEngine"];
            }
            set
            {
                this._dataRow["CryptEngine"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The Options flags from here to LoadLastRecipeFileOnStartup use column names equal to
        /// their property names, and they read through DataRowObjectHelper&lt;bool&gt; instead of a
        /// direct cast.
        /// </summary>
        [Category("Options")]
        public bool WriteChangedValuesDirect
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(this._dataRow, "WriteChangedValuesDirect");
            }
            set
            {
                this._dataRow["WriteChangedValuesDirect"] = value;
                OnChanged();
            }
        }

        [Category("Options")]
        public bool SaveChangedValuesDirect
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(this._dataRow, "SaveChangedValuesDirect");
            }
            set
            {
                this._dataRow["SaveChangedValuesDirect"] = value;
                OnChanged();
            }
        }

        [Category("Options")]
        public bool SaveChangedVariablesKernelValuesDirect
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(this._dataRow, "SaveChangedVariablesKernelValuesDirect");
            }
            set
            {
                this._dataRow["SaveChangedVariablesKernelValuesDirect"] = value;
                OnChanged();
            }
        }

        [Category("Options")]
        public bool GetProcessValuesOnChange
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(this._dataRow, "GetProcessValuesOnChange");
            }
            set
            {
                this._dataRow["GetProcessValuesOnChange"] = value;
                OnChanged();
            }
        }

        [Category("Options")]
        public bool LoadLastRecipeFileOnStartup
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(this._dataRow, "LoadLastRecipeFileOnStartup");
            }
            set
            {
                this._dataRow["LoadLastRecipeFileOnStartup"] = value;
                OnChanged();
            }
        }


        /// <summary>
        /// SaveSubRecipes has no Category attribute. Unlike the neighbouring Options flags it is
        /// read by direct cast, so its column must hold a bool.
        /// </summary>
        public bool SaveSubRecipes
        {
            get
            {
                return (bool)this._dataRow["SaveSubRecipes"];
            }
            set
            {
                this._dataRow["SaveSubRecipes"] = value;
                OnChanged();
            }
        }
        #endregion
    }
}
