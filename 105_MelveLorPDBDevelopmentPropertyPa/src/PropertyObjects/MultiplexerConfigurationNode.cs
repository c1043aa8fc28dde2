/*
 * Wraps a multiplexer configuration row and relays changes made inside its state entries as
 * changes to this node. The constructor reads the entry array once, caches it and subscribes to
 * each entry's Changed event, which calls OnChanged.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	using MelveLor.PDB.Collections;

	[Serializable]
	public class MultiplexerConfigurationNode : MelveLor.Development.DataRowObjectBase 
	{
		ConfigStateEntry[] _multiplexerStateEntries;
		
		public MultiplexerConfigurationNode(IDataPage dataPage , DataRow dataRow)
			: base(dataPage, dataRow)
		{
			_multiplexerStateEntries = MelveLor.PDB.Helper.DataRowObjectHelper<ConfigStateEntry[]>.TryToGet(_dataRow,"MultiplexerStateEntries");
			// The array must be non-null here, since foreach over null throws
			// NullReferenceException.
			foreach(ConfigStateEntry entry in _multiplexerStateEntries)
			{
				entry.Changed+=new EventHandler(configStateEntry_Changed);
			}
		}
		
		private void configStateEntry_Changed(object sender, EventArgs e)
		{
			OnChanged();
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.DataAccess.Multiplexer.Configuration.Common)};
			}
		}

		public ConfigStateEntry[] MultiplexerStateEntries
		{
			get
			{
				return _multiplexerStateEntries;
			}
		}
	}
}
