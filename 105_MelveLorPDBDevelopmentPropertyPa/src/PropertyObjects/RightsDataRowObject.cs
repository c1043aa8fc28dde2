/*
 * Wraps one right row for the security right dialog, exposing its text fields and a collection of
 * group connections. The constructor makes sure the Groups column holds a
 * GroupToElementsConnections object and subscribes to its Changed event. Edits inside that
 * collection therefore raise OnChanged on this object, just as the string setters do.
 */
using System;
using System.Data;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()] 
	public class RightsDataRowObject : MelveLor.Development.DataRowObjectBase
	{
		private GroupToElementsConnections			_groups;

		public RightsDataRowObject(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
			_groups		= Helper.DataRowObjectHelper<GroupToElementsConnections>.TryToGet(_dataRow, "Groups");
			// With no stored collection, a new empty one is created and written back to the row,
			// so the row and Groups share one instance from then on.
			if (_groups==null)
			{
				_groups	= new GroupToElementsConnections();
				_dataRow["Groups"] = _groups;
			}

			_groups.Changed +=new EventHandler(_groups_Changed);
		}

		private void _groups_Changed(object sender, EventArgs e)
		{
			OnChanged();
		}

		public override System.Type[] EditDialogTypes 
		{
			get {return new Type[]{typeof(EditDialogs.Security.Right)};}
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
		//		<xs:element name="Text" type="xs:string"/>
		public string LocalizedText
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Text");}
			set
			{
				_dataRow["Text"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="ParamNames" type="xs:string"/>
		public string ParamNames
		{
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames");}
			set
			{
				_dataRow["ParamNames"] = value;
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

		//		<xs:element name="Groups" type="GroupToElementsConnectionsType"/>
		public GroupToElementsConnections Groups
		{
			// There is no setter: callers change the connections through the returned instance,
			// whose Changed event is already wired.
			get{return _groups;}
		}
	}
}
