/*
 * Exposes a value alarm row as typed properties over its DataRow. It uses the same column layout
 * as BitBlockAlarmDataRowObject, except that an Int32 Value column replaces BitNo and there is no
 * LowAct flag. Getters read through DataRowObjectHelper.TryToGet, and setters write the column and
 * then call OnChanged.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	public class ValueAlarmDataRowObject : DataRowObjectBase
	{
		public ValueAlarmDataRowObject(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				// Creates a new two-element array on every get, naming the Value alarm pages
				// rather than the BitBlock ones.
				return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Alarms.Common),
									typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Alarms.Extended)};
			}
		}

		public string Name
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "Name"); }
			set { _dataRow["Name"] = value; this.OnChanged(); }
		}

		public string Comment
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "Cmt"); }
			set { _dataRow["Cmt"] = value; this.OnChanged(); }
		}

		public string ClassID
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "Cls"); }
			set { _dataRow["Cls"] = value; this.OnChanged(); }
		}

		public string LocalizedText
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "Text"); }
			set { _dataRow["Text"] = value; this.OnChanged(); }
		}

		public string ParamNames
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "ParamNames"); }
			set { _dataRow["ParamNames"] = value; this.OnChanged();  }
		}

		public int Priority
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "Prio"); }
			set { _dataRow["Prio"] = value; this.OnChanged(); }
		}

		/// <summary>
		/// Value is an Int32 column, so this property cannot store non-integral values.
		/// </summary>
		public int Value
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "Value"); }
			set { _dataRow["Value"] = value; this.OnChanged(); }
		}

		/// <summary>
		/// VarState/VarStateBitNo and VarAck/VarAckBitno pair a string column with an Int32 bit
		/// column (ItmSt/ItmStB, ItmAck/ItmAckB). Each setter touches only its own column.
		/// </summary>
		public string VarState
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "ItmSt"); }
			set { _dataRow["ItmSt"] = value; this.OnChanged(); }
		}

		public int VarStateBitNo
		{
			get {  return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "ItmStB"); }
			set { _dataRow["ItmStB"] = value; this.OnChanged(); }
		}

		public string VarAck
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "ItmAck"); }
			set { _dataRow["ItmAck"] = value; this.OnChanged(); }
		}

		public int VarAckBitno
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "ItmAckB"); }
			set { _dataRow["ItmAckB"] = value; this.OnChanged(); }
		}

		/// <summary>
		/// Parameter1 is a string column and Parameter2 an Int32 column.
		/// </summary>
		public string Parameter1
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "P1"); }
			set { _dataRow["P1"] = value; this.OnChanged(); }
		}

		public int Parameter2
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "P2"); }
			set { _dataRow["P2"] = value; this.OnChanged(); }
		}

		/// <summary>
		/// Backed by column On and read as Boolean.
		/// </summary>
		public bool Enabled
		{
			get { return DataRowObjectHelper<Boolean>.TryToGet(_dataRow, "On"); }
			set { _dataRow["On"] = value; this.OnChanged(); ; }
		}
	}
}
