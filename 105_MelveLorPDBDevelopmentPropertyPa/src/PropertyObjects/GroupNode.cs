/*
 * Exposes a group row's scan time, activation flag, activation mode, comment and name as
 * properties over DataRow columns. Each setter writes its column before calling OnChanged.
 * EditDialogTypes returns a new one-page array on every get.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable]
	public class GroupNode : DataRowObjectBase
	{
		public GroupNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		public override Type[] EditDialogTypes
		{
			get 
			{
				return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Groups.Common) };
			}
		}

		public int ScanTime
		{
			get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "UpdateRate"); }
			set { _dataRow["UpdateRate"] = value; OnChanged(); }
		}

		public bool DefinitionActive
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "On"); }
			set { _dataRow["On"] = value; OnChanged(); }
		}

		public int ActiveMode
		{
			get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "ActivationMode"); }
			// The value is cast to short before it is stored, so in an unchecked context an int
			// outside -32768..32767 wraps: 40000 is stored as -25536 and read back as -25536.
			set { _dataRow["ActivationMode"] = (short)value; OnChanged(); }
		}

		public string Comment
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "Cmt"); }
			set { _dataRow["Cmt"] = value; OnChanged(); }
		}

		public string Name
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "Name"); }
			set { _dataRow["Name"] = value; OnChanged(); }
		}

	}
}
