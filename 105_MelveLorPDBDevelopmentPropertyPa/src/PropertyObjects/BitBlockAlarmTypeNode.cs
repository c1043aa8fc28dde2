/*
 * Exposes a bit-block alarm type row as typed properties: Name and Comment as strings, plus six
 * integer mode columns. Each getter reads through DataRowObjectHelper.TryToGet and each setter
 * writes its column before calling OnChanged. EditDialogTypes returns a new array of the two
 * type-level BitBlock pages on every get.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	public class BitBlockAlarmTypeNode : DataRowObjectBase
	{
		public BitBlockAlarmTypeNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Common),
									typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Extended)};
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

		/// <summary>
		/// All six mode properties map to Int32 columns with a Mode suffix: P2Mode, PrioMode,
		/// TxtMode, P1Mode, ItmStMode and ItmAckMode. The setters store any int unchanged, and the
		/// property names do not always match the column names (PrioritätsMode is PrioMode,
		/// ItemStMode is ItmStMode).
		/// </summary>
		public int Parameter2Mode
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "P2Mode"); }
			set { _dataRow["P2Mode"] = value; this.OnChanged(); }
		}

		public int PrioritätsMode
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "PrioMode"); }
			set { _dataRow["PrioMode"] = value; this.OnChanged(); }
		}

		public int TextMode
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "TxtMode"); }
			set { _dataRow["TxtMode"] = value; this.OnChanged(); }
		}

		public int Parameter1Mode
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "P1Mode"); }
			set { _dataRow["P1Mode"] = value; this.OnChanged(); }
		}

		public int ItemStMode
		{
			get {  return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "ItmStMode"); }
			set { _dataRow["ItmStMode"] = value; this.OnChanged(); }
		}

		public int ItemAckMode
		{
			get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "ItmAckMode"); }
			set { _dataRow["ItmAckMode"] = value; this.OnChanged(); }
		}
	}
}
