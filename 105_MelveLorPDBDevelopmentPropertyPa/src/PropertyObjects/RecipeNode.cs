/*
 * Maps one recipe definition row to named properties, translating between property names and the
 * row's own column names such as On, Cmt, Path and the Itm-prefixed columns. All getters read
 * through DataRowObjectHelper<T>.TryToGet using the property's type. Every setter writes the cell
 * and then calls OnChanged. FileExtension is the only setter that changes its input before storing
 * it. Three flags carry the Options category so a property grid can group them.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes;
using MelveLor.PDB.Helper;
using System.ComponentModel;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class RecipeNode : DataRowObjectBase
    {
        public RecipeNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}

        /// <summary>
        /// Common, Extended and Extended2 resolve to the Recipe.Recipes dialogs through the using
        /// directive. A new array is built on every read.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] 
                {
                    typeof(Common),
                    typeof(Extended),
                    typeof(Extended2)
                };
            }
        }

        public bool DefinitionActive 
        {
            // DefinitionActive is stored in the column On, and Comment just below is stored in
            // Cmt.
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "On"); }
            set { _dataRow["On"] = value; OnChanged(); }
        }

        public string Comment 
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Cmt"); }
            set { _dataRow["Cmt"] = value; OnChanged(); }
        }

        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        public string FilePath
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Path"); }
            set { _dataRow["Path"] = value; OnChanged(); }
        }
        
		public string FileExtension 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Extension"); }
			// Keeps at most the first two characters. For example, "csv" is stored as "cs", while
			// "db" and "x" are stored unchanged. The length check dereferences value, so null
			// throws NullReferenceException before the row is touched. OnChanged runs after either
			// branch.
			set { if (value.Length <= 2)
                    _dataRow["Extension"] = value;
                  else
                    _dataRow["Extension"] = value.Substring(0,2);
                  OnChanged(); 
            }
		}
		
		public string RecipeFileName 
		{
			// These properties map to Itm-prefixed columns. RecipeFileName uses ItmRecipeName,
			// DescriptionVariable uses ItmDescription, the four triggers use ItmSave, ItmLoad,
			// ItmRead and ItmWrite, and ScheduledFactorVariable uses ItmSetValue.
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ItmRecipeName"); }
			set { _dataRow["ItmRecipeName"] = value; OnChanged(); }
		}
		
		public string DescriptionVariable 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ItmDescription"); }
			set { _dataRow["ItmDescription"] = value; OnChanged(); }
		}
		
		public string SaveTrigger 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ItmSave"); }
			set { _dataRow["ItmSave"] = value; OnChanged(); }
		}
		
		public string LoadTrigger 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ItmLoad"); }
			set { _dataRow["ItmLoad"] = value; OnChanged(); }
		}
		
		public string ReadTrigger 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ItmRead"); }
			set { _dataRow["ItmRead"] = value; OnChanged(); }
		}
		
		public string WriteTrigger 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ItmWrite"); }
			set { _dataRow["ItmWrite"] = value; OnChanged(); }
		}

		public double StandardFactor 
		{
			// StandardFactor is held in the StandardValue column and read as a double.
			get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "StandardValue"); }
			set { _dataRow["StandardValue"] = value; OnChanged(); }
		}
		
		public string ScheduledFactorVariable 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ItmSetValue"); }
			set { _dataRow["ItmSetValue"] = value; OnChanged(); }
		}
		
		public bool ActivateChangeLogging 
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveChanges"); }
			// ActivateChangeLogging is held in the SaveChanges column.
			set { _dataRow["SaveChanges"] = value; OnChanged(); }
		}

        /// <summary>
        /// CategoryAttribute groups this flag and the next two under Options in a PropertyGrid. The
        /// other properties here declare no category.
        /// </summary>
        [Category("Options")]
		public bool WriteChangedValuesDirect 
		{
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "WriteChangedValuesDirect"); }
			set { _dataRow["WriteChangedValuesDirect"] = value; OnChanged(); }
		}
		
        [Category("Options")]
		public bool SaveChangedValuesDirect 
		{
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveChangedValuesDirect"); }
			set { _dataRow["SaveChangedValuesDirect"] = value; OnChanged(); }
		}
		
        [Category("Options")]
		public bool SaveChangedVariablesKernelValuesDirect 
		{
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveChangedVariablesKernelValuesDirect"); }
            set { _dataRow["SaveChangedVariablesKernelValuesDirect"] = value; OnChanged(); }
		}
		
		public bool SaveSubRecipes 
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveSubRecipes"); }
			set { _dataRow["SaveSubRecipes"] = value; OnChanged(); }
		}

        public uint MaxFiles
        {
            get { return DataRowObjectHelper<uint>.TryToGet(_dataRow, "MaxFiles"); }
            // MaxFiles is unsigned, so a negative count cannot be expressed, and 0 is stored as
            // given.
            set { _dataRow["MaxFiles"] = value; OnChanged(); }
        }
    }
}
