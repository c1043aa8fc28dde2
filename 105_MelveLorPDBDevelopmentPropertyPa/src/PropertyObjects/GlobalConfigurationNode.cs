/*
 * Exposes the project-wide configuration DataRow as typed properties for the property pages. Most
 * members are read-only strings fetched through DataRowObjectHelper<string>.TryToGet. LCID is the
 * only getter that uses a direct cast. Only LCID, Developer, Customer, Comment and ProjectVersion
 * have setters, and each writes its cell and then calls OnChanged. EditDialogTypes names the three
 * dialogs from the Globals namespace.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class GlobalConfigurationNode : DataRowObjectBase
    {
        public GlobalConfigurationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}

        /// <summary>
        /// A new array is built per read, in the order Common, Extended, Language. These names
        /// resolve through the Globals using directive, not to the same-named dialogs in other
        /// namespaces.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] 
                {
                    typeof(Common),
                    typeof(Extended),
                    typeof(Language)
                };
            }
        }

        public int LCID
        {
            // Unlike the other members, LCID is read by a direct unboxing cast, so its cell must
            // hold a boxed int. DBNull there throws InvalidCastException.
            get { return (int)_dataRow["LCID"]; }
            set { _dataRow["LCID"] = value; OnChanged(); }
        }

        /// <summary>
        /// Read-only: without a setter, ProjectType cannot be changed through this object, and the
        /// same holds for every property down to ProjectTemplate.
        /// </summary>
        public string ProjectType
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectType"); }
        }

		public string DateCreated
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DateCreated"); }
		}

		public string DesignerProject 
		{
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DesignerProject"); }
        }
		
		public string DesignerType
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DesignerType"); }
		}
		
		public string RuntimeType 
		{
			// The property and column names differ here: RuntimeType reads the UIType column.
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "UIType"); }
		}
		
		public string ProjectName 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectName"); }
		}
		
		public string DBVersion 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DBVersion"); }
		}
        
        public string ProductType
        {
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProductType"); }
        }

        public string UserTemplate
        {
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "UserTemplate"); }
		}
		
		public string ProjectPath 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectPath"); }
		}
		
		public string DateLastModified 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DateLastModified"); }
		}
		
		public string MelveLorVersion 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "MelveLorVersion"); }
		}
		
		public string ProjectTemplate 
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectTemplate"); }
        }
        
        public string Developer
        {
            // Reads go through TryToGet, but writes use the DataRow indexer directly. Writing to a
            // column the row does not have therefore throws from DataRow.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Developer"); }
            set { _dataRow["Developer"] = value; OnChanged(); }
        }

        public string Customer
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Customer"); }
            set { _dataRow["Customer"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        public string ProjectVersion
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ProjectVersion"); }
            set { _dataRow["ProjectVersion"] = value; OnChanged(); }
        }
    }
}
