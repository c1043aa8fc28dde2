/*
 * Wraps a multiplexer row whose "States" column holds a StateCollection and forwards that
 * collection's Changed event to the inherited OnChanged, so edits inside the collection count as
 * edits of the node. The simple properties map to columns as elsewhere; Enabled casts column "On"
 * directly, so that column must hold a boxed bool.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	using MelveLor.PDB.Collections;

	[Serializable]
	public class MultiplexerNode : MelveLor.Development.DataRowObjectBase 
	{
		
		public MultiplexerNode(IDataPage dataPage ,DataRow dataRow)
			: base(dataPage, dataRow)
		{
			// The cast throws InvalidCastException if the column holds anything other than a
			// StateCollection, including DBNull. Only the collection present at this point is
			// subscribed.
			StateCollection stateCollection = (StateCollection)_dataRow["States"];
			stateCollection.Changed+=new EventHandler(stateCollection_Changed);
		}
		
		private void stateCollection_Changed(object sender, EventArgs e)
		{
			OnChanged();
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.DataAccess.Multiplexer.Common),typeof(EditDialogs.DataAccess.Multiplexer.Extended)};
			}
		}

		#region Public properties

		[Category("Multiplexer properties"),DisplayName("Name")]
		[Description("Identifier in PDB. Can be changed by dialog.")]
		[ReadOnly(false)]
		[DefaultValue("")]
		public string Name
		{
			get {return Helper.TryToGet(_dataRow,"Name");}
			set 
			{
				_dataRow["Name"] = value;
				OnChanged();
			}
		}

		[Category("Multiplexer properties"), DisplayName("Comment")]
		[Description("Comment.")]
		[DefaultValue("")]
		public string Comment
		{
			get {return Helper.TryToGet(_dataRow,"Cmt");}
			set
			{
				_dataRow["Cmt"] = value;
				OnChanged();
			}
		}

		[Category("Multiplexer properties"),DisplayName("Enabled")]
		[Description("Enabled")]
		[DefaultValue(false)]
		public bool Enabled
		{
			get {return (bool)_dataRow["On"];}
			set 
			{
				_dataRow["On"] = value;
				OnChanged();
			}
		}

		[Category("Specific"), DisplayName("Switch item")]
		[Description("The item displays which state is active.")]
		[DefaultValue("")]
		public string SwitchItem
		{
			get 
			{
				return Helper.TryToGet(_dataRow,"SwitchItem");
			}
			set
			{
				_dataRow["SwitchItem"] = value;
				OnChanged();
			}
		}

		public StateCollection MultiplexStates
		{
			get
			{
				// Reads the row on each get instead of caching, so it returns whatever object the
				// column holds at that time.
				return (StateCollection)_dataRow["States"];
			}
		}


		#endregion
	}
}
