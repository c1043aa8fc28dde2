/*
 * Abstract base for channel rows that share name, comment, description, activation and browser
 * settings, each mapped to a DataRow column. Setters write the column and then call OnChanged.
 * Type is read-only here. Concrete channel nodes add their own columns and dialog pages.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable]
	public abstract class ChannelNode : DataRowObjectBase
	{
		public ChannelNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		public string Comment
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
			set { _dataRow["Comment"] = value; OnChanged(); }
		}

		/// <summary>
		/// Unlike the other getters, this one casts the raw Enabled column value directly, so the
		/// column must hold a bool; a DBNull value makes the cast throw InvalidCastException.
		/// </summary>
		public bool DefinitionActive
		{
			get { return (bool)_dataRow["Enabled"]; }
			set { _dataRow["Enabled"] = value; OnChanged(); }
		}

		/// <summary>
		/// Backed by column ShortDescriptor, not a column named Description.
		/// </summary>
		public string Description
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ShortDescriptor"); }
			set { _dataRow["ShortDescriptor"] = value; OnChanged(); }
		}

		public string Name
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
			set { _dataRow["Name"] = value; OnChanged(); }
		}

		/// <summary>
		/// Backed by column HierarchBrowseSeparator.
		/// </summary>
		public string Separator
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "HierarchBrowseSeparator"); }
			set { _dataRow["HierarchBrowseSeparator"] = value; OnChanged(); }
		}

		public string Browser
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Browser"); }
			set { _dataRow["Browser"] = value; OnChanged(); }
		}

		public string BrowserConfig
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "BrowserConfig"); }
			set { _dataRow["BrowserConfig"] = value; OnChanged(); }
		}

		public string BrowserProperties
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "BrowserProperties"); }
			set { _dataRow["BrowserProperties"] = value; OnChanged(); }
		}

		/// <summary>
		/// There is no setter, so the channel type can only change through the DataRow itself.
		/// </summary>
		public ChannelTypes Type
		{
			get { return DataRowObjectHelper<ChannelTypes>.TryToGet(_dataRow, "Type"); }
		}
	}
}
