/*
 * Lists three table columns, where ItemID is tagged PrimaryKey without AutoIncrement.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbSimulationColumns
	{
		[PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ItemID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=50)]
		SimulationFunction,
		[OleDbColumnType(Type=OleDbType.LongVarWChar)]
		SimulationParameters,
	}
}
