/*
 * Holds the properties shared by the two user group node kinds, each of which wraps one group row.
 * The constructor makes sure the Rights column holds a GroupToElementsConnections object and
 * forwards its Changed event to OnChanged. Editing the rights collection therefore marks the node
 * as changed, just as the scalar setters do. The class does not override EditDialogTypes; each
 * subclass supplies its own dialog list over these shared properties.
 */
using System;
using System.Data;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	/// <summary>
	/// Because the class is abstract, only subclasses such as UserGroupLevelNode and
	/// UserGroupRightNode can be instantiated.
	/// </summary>
	public abstract class UserGroupBaseNode : MelveLor.Development.DataRowObjectBase
	{
		private GroupToElementsConnections		_rights;
	    
		public UserGroupBaseNode(IDataPage dataPage, DataRow dataRow) : base (dataPage, dataRow)
		{
			_rights	= Helper.DataRowObjectHelper<GroupToElementsConnections>.TryToGet(_dataRow, "Rights");
			// A missing collection is replaced by a new empty one written back into the row, so
			// later reads of the column and of the Rights property see the same instance.
			if (_rights==null)
			{
				_rights	= new GroupToElementsConnections();
				_dataRow["Rights"] = _rights;
			}

			// Without this handler, changes made through Rights would alter the collection but
			// never raise OnChanged.
			_rights.Changed +=new EventHandler(_rights_Changed);
		}

		private void _rights_Changed(object sender, EventArgs e)
		{
			OnChanged();
		}

		//		<xs:element name="Rights" type="GroupToElementsConnectionsType"/>
		public GroupToElementsConnections Rights
		{
			// Getter only; edits go through the returned collection instance.
			get{return _rights;}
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
		//		<xs:element name="Cmt" type="xs:string"/>
		public string Comment
		{
			// Backed by the Cmt column.
			get
			{return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Cmt");}
			set
			{
				_dataRow["Cmt"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="AutoLogOffTime" type="xs:integer"/>
		public int AutoLogOffTime
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "AutoLogOffTime");}
			set
			{
				_dataRow["AutoLogOffTime"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="PermitDelete" type="bool-byte"/>
		public bool PermitDelete
		{
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "PermitDelete");}
			set
			{
				_dataRow["PermitDelete"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="RenewPassword" type="xs:integer"/>
		public int RenewPassword
		{
			// RenewPassword, RenewPasswordHintTime and MinimumPasswordAge are separate int
			// columns; nothing here relates them to each other or limits their range.
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "RenewPassword");}
			set
			{
				_dataRow["RenewPassword"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="InvalidateAfterFailedLogOns" type="xs:integer"/>
		public int InvalidateAfterFailedLogOns
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "InvalidateAfterFailedLogOns");}
			set
			{
				_dataRow["InvalidateAfterFailedLogOns"] = value;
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
		//		<xs:element name="Level" type="xs:integer"/>
		public int Level
		{
			// Level and the time properties below are int columns read through the helper and
			// written unchanged.
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "Level");}
			set
			{
				_dataRow["Level"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="RenewPasswordHintTime" type="xs:unsignedByte"/>
		public int RenewPasswordHintTime
		{
			// Accepts any int and writes it without a range check, as do the other time properties
			// below.
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "RenewPasswordHintTime");}
			set
			{
				_dataRow["RenewPasswordHintTime"] = value;
				OnChanged();
			}
		}	
		//		<xs:element name="UserExclusionTime" type="xs:unsignedByte"/>
		public int UserExclusionTime
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "UserExclusionTime");}
			set
			{
				_dataRow["UserExclusionTime"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="ExcludeInactiveUserTime" type="xs:unsignedByte"/>
		public int ExcludeInactiveUserTime
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "ExcludeInactiveUserTime");}
			set
			{
				_dataRow["ExcludeInactiveUserTime"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="ProposeLastUserTime" type="xs:unsignedByte"/>
		public int ProposeLastUserTime
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "ProposeLastUserTime");}
			set
			{
				_dataRow["ProposeLastUserTime"] = value;
				OnChanged();
			}
		}
		//		<xs:element name="MinimumPasswordAge" type="xs:unsignedByte"/>
		public int MinimumPasswordAge
		{
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "MinimumPasswordAge");}
			set
			{
				_dataRow["MinimumPasswordAge"] = value;
				OnChanged();
			}
		}
	}
}
