/*
 * Presents one user row to the user edit dialog. Every property reads its column through
 * DataRowObjectHelper, and its setter writes the column and calls OnChanged. No value is validated
 * or transformed on the way in.
 */
using System;
using System.Data;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()] 
	public class UserDataRowObject : MelveLor.Development.DataRowObjectBase
	{
		public UserDataRowObject(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}

		public override System.Type[] EditDialogTypes 
		{
			get {return new Type[]{typeof(EditDialogs.Security.User)};}
		}

		//		<xs:element name="Name" type="xs:string"/>
		public string Name
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Name");}
			set
			{
				_dataRow["Name"] = value;
				OnChanged();
			}
		}
        //		<xs:element name="FullName" type="xs:string"/>
        public string FullName
        {
            get
            { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "FullName"); }
            set
            {
                _dataRow["FullName"] = value;
                OnChanged();
            }
        }
        //		<xs:element name="Password" type="xs:string"/>
        public string Password
		{
			// The setter stores the string as passed and calls OnChanged, like the other setters.
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Password");}
			set
			{
				_dataRow["Password"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="UserState" type="xs:integer"/>
		public int UserState
		{
			// An int stored as given; no set of allowed values is enforced here.
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "UserState");}
			set
			{
				_dataRow["UserState"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="Comment" type="xs:string"/>
		public string Comment
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment");}
			set
			{
				_dataRow["Comment"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="Code" type="xs:string"/>
		public string Code
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Code");}
			set
			{
				_dataRow["Code"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="Checksum" type="xs:float"/>
		public int Checksum
		{
			// Read and written as an int; this class only stores the checksum and never computes
			// it from the other fields.
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "Checksum");}
			set
			{
				_dataRow["Checksum"] = value;
				OnChanged();
			}
		}
	}
}
