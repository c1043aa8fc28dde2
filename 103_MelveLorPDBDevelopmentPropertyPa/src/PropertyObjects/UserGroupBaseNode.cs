/*
 * Shared base for user group rows. It supplies the properties and plug-in access common to both
 * group kinds and leaves EditDialogTypes to subclasses. The constructor ensures the row's Rights
 * column holds a connections collection and relays that collection's Changed event to OnChanged,
 * so rights edits and property writes report changes the same way. Category attributes sort the
 * properties into Standard and Extended groups in a PropertyGrid, and ParamNames is hidden there.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public abstract class UserGroupBaseNode : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{
        /// <summary>
        /// The same instance as the Rights cell after construction; outside code reaches it
        /// read-only through Rights.
        /// </summary>
        MelveLor.PDB.Collections.GroupToElementsConnections _rights;

        public UserGroupBaseNode(IDataPage dataPage, DataRow dataRow)
			:base(dataPage, dataRow)
		{
            // If the helper yields null, a fresh empty collection is written into the row, so
            // building the node may change the row's state. Subclass constructor bodies run only
            // after this has happened.
            _rights = DataRowObjectHelper<MelveLor.PDB.Collections.GroupToElementsConnections>.TryToGet(_dataRow, "Rights");
            if (_rights == null)
            {
                _rights = new MelveLor.PDB.Collections.GroupToElementsConnections();
                _dataRow["Rights"] = _rights;
            }

            // Subscribing here means every subclass gets the change relay without extra code.
            _rights.Changed += new EventHandler(_rights_Changed);
        }

        void _rights_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        #region IPlugInDataRowExtension Members

        /// <summary>
        /// A present column returns its cell, DBNull included; otherwise the method returns
        /// defaultValue.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        /// <summary>
        /// Unknown names are ignored and do not call OnChanged.
        /// </summary>
        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }


        #endregion

        #region properties

        [System.ComponentModel.Category("Standard")]
        public MelveLor.PDB.Collections.GroupToElementsConnections Rights
        {
            get { return _rights; }
        }

        [System.ComponentModel.Category("Standard")]
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        [System.ComponentModel.Category("Standard")]
        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }
        #endregion

        #region Extended

        [System.ComponentModel.Category("Extended")]
        public int AutoLogOffTime
        {
            // The Extended integers and PermitDelete unbox directly, so their cells must hold
            // non-null Int32 and Boolean values.
            get { return (int)_dataRow["AutoLogOffTime"]; }
            set { _dataRow["AutoLogOffTime"] = value; OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public bool PermitDelete
        {
            get { return (bool)_dataRow["PermitDelete"]; }
            set { _dataRow["PermitDelete"] = value; OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public int RenewPassword
        {
            get { return (int)_dataRow["RenewPassword"]; }
            set { _dataRow["RenewPassword"] = value; OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public int InvalidateAfterFailedLogOns
        {
            get { return (int)_dataRow["InvalidateAfterFailedLogOns"]; }
            set { _dataRow["InvalidateAfterFailedLogOns"] = value; OnChanged(); }
        }
        #endregion

        #region Localization

        [System.ComponentModel.Category("Standard")]
        public string LocalizedText
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        /// <summary>
        /// Browsable(false) hides this property from a PropertyGrid, but it stays usable from code.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ParamNames
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }

        #endregion

        [System.ComponentModel.Category("Standard")]
        public int Level
        {
            // Direct (int) unbox of the Level column; a DBNull cell throws.
            get { return (int)_dataRow["Level"]; }
            set { _dataRow["Level"] = value; OnChanged(); }
        }

        // The members below are taken from 105's copy of this class; its pages use them.
		//		<xs:element name="ExcludeInactiveUserTime" type="xs:unsignedByte"/>
		public int ExcludeInactiveUserTime
		{
			// These later integer members are read via TryToGet, not by the direct unbox used by
			// AutoLogOffTime and the other Extended values.
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "ExcludeInactiveUserTime");}
			set
			{
				_dataRow["ExcludeInactiveUserTime"] = value;
				OnChanged();
			}
		}

		//		<xs:element name="MinimumPasswordAge" type="xs:unsignedByte"/>
		public int MinimumPasswordAge
		{
			// These later members carry no Category attribute, so a PropertyGrid lists them under
			// its default Misc group.
			get
			{return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "MinimumPasswordAge");}
			set
			{
				_dataRow["MinimumPasswordAge"] = value;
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

		//		<xs:element name="RenewPasswordHintTime" type="xs:unsignedByte"/>
		public int RenewPasswordHintTime
		{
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
				// Like the other setters here, it accepts any int without a range check and then
				// calls OnChanged.
				_dataRow["UserExclusionTime"] = value;
				OnChanged();
			}
		}
    }
}
