/*
 * Exposes one bit-block alarm entry as typed properties over a DataRow held by DataRowObjectBase.
 * Every getter reads its column through DataRowObjectHelper.TryToGet typed to the property. Every
 * setter writes the raw value into the column and then calls OnChanged, so the row already holds
 * the new value when OnChanged runs. EditDialogTypes names the two dialog pages shown for such an
 * entry.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	public class BitBlockAlarmDataRowObject : DataRowObjectBase
	{
		public BitBlockAlarmDataRowObject(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				// Builds a new two-element array on every get, so a caller may alter it without
				// affecting later calls. These are the per-alarm BitBlock.Alarms pages, not the
				// type-level BitBlock pages that BitBlockAlarmTypeNode returns.
				return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Alarms.Common),
									typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Alarms.Extended)};
			}
		}

		/// <summary>
		/// Property names differ from column names (Comment is Cmt, ClassID is Cls, Priority is
		/// Prio, LocalizedText is Text), so code that filters or binds the DataRow directly must
		/// use the column names from the indexers.
		/// </summary>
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
			set { _dataRow["ParamNames"] = value; this.OnChanged(); }
		}

		public int Priority
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "Prio"); }
			set { _dataRow["Prio"] = value; this.OnChanged(); ; }
		}

		/// <summary>
		/// An Int32 column; the setter stores any int unchanged, with no range check against a bit
		/// count.
		/// </summary>
		public int BitNo
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "BitNo"); }
			set { _dataRow["BitNo"] = value; this.OnChanged(); }
		}

		public string VarState
		{
			get { return DataRowObjectHelper<String>.TryToGet(_dataRow, "ItmSt"); }
			set { _dataRow["ItmSt"] = value; this.OnChanged(); }
		}

		/// <summary>
		/// VarState/VarStateBitNo and VarAck/VarAckBitno each pair a string column with an Int32
		/// bit column (ItmSt/ItmStB, ItmAck/ItmAckB). Each setter writes only its own column, so
		/// changing one half leaves the other as it was.
		/// </summary>
		public int VarStateBitNo
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "ItmStB"); }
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
		/// Parameter1 is read as a string and Parameter2 as an Int32, so the P1 and P2 columns hold
		/// different types.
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
		/// Enabled is backed by column On and LowActive by LowAct, both read as Boolean.
		/// </summary>
		public bool Enabled
		{
			get { return DataRowObjectHelper<Boolean>.TryToGet(_dataRow, "On"); }
			set { _dataRow["On"] = value; this.OnChanged(); ; }
		}

		public bool LowActive
		{
			get { return DataRowObjectHelper<Boolean>.TryToGet(_dataRow, "LowAct"); }
			set { _dataRow["LowAct"] = value; this.OnChanged(); }
		}
	}
}
