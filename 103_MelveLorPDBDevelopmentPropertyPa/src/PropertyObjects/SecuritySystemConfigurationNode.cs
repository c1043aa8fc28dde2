/*
 * Maps one security-system configuration row onto typed properties for the Common and Extended
 * edit dialogs and the shared plug-in control. The properties cover password rules, the
 * administration system and domain settings, LDAP settings and further password limits, and each
 * setter writes its column and then calls OnChanged. Getters come in two kinds: some go through
 * DataRowObjectHelper.TryToGet, while others unbox the cell directly and throw
 * InvalidCastException when the cell is DBNull or of another boxed type. Enum properties are
 * stored as their int value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()]
	public class SecuritySystemConfigurationNode : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{
		public SecuritySystemConfigurationNode(IDataPage dataPage, DataRow dataRow)
			:base(dataPage, dataRow)
		{
		}

		/// <summary>
		/// A new array on each read, in the order Common, Extended, shared plug-in Common.
		/// </summary>
		public override Type[] EditDialogTypes
		{
            get
            {
                return new Type[]
                {
                    typeof(EditDialogs.Security.Configurations.Common),
                    typeof(EditDialogs.Security.Configurations.Extended),
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
		}

        #region IPlugInDataRowExtension Members

        /// <summary>
        /// Returns the cell as stored, so a present column with no value gives DBNull.Value rather
        /// than defaultValue.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        /// <summary>
        /// Writes only when the column exists; an unknown name leaves the row alone and triggers no
        /// OnChanged.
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


        #region Common

        /// <summary>
        /// The property name is plural, but the backing column is StoreFullUserName.
        /// </summary>
        public bool StoreFullUserNames
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "StoreFullUserName"); }
            // The setter boxes the bool into the row without any check and then calls OnChanged.
            // Every setter in this class uses this write-then-notify order.
            set { _dataRow["StoreFullUserName"] = value; OnChanged(); }
        }

        public MelveLor.PDB.AuthorizationModes AuthorizationMode
        { 
            // Unboxes the cell straight to the enum. This succeeds only when the cell is boxed as
            // the enum's underlying type; a DBNull cell throws.
            get { return (MelveLor.PDB.AuthorizationModes)_dataRow["AuthorizationMode"]; }
            // Stores the numeric value rather than the enum object, so the column keeps a plain
            // integer.
            set { _dataRow["AuthorizationMode"] = (int)value; OnChanged(); }
        }

        public int MinimumPasswordLength
        { 
            // Direct unbox: the MinimumPasswordLength cell must hold a non-null Int32.
            get { return (int)_dataRow["MinimumPasswordLength"]; }
            set { _dataRow["MinimumPasswordLength"] = value; OnChanged(); }
        }

        public int PasswordAgingEntries
        {
            get { return (int)_dataRow["PasswordAgingEntries"]; }
            set { _dataRow["PasswordAgingEntries"] = value; OnChanged(); }
        }

        public int PasswordAgingDays
        { 
            get { return (int)_dataRow["PasswordAgingDays"]; }
            set { _dataRow["PasswordAgingDays"] = value; OnChanged(); }
        }

        public AdminSystem System
        {
            // Same enum pattern as AuthorizationMode, backed by the System column.
            get { return (AdminSystem)_dataRow["System"]; }
            set { _dataRow["System"] = (int)value; OnChanged(); }
        }

        /// <summary>
        /// Backed by the DCUseAllGroups column. The getter unboxes the cell to the enum, and the
        /// setter stores the int value.
        /// </summary>
        public DomainUserAdminstrationCheckUsers DomainUserAdminstrationCheckUser
        {
            get { return (DomainUserAdminstrationCheckUsers)_dataRow["DCUseAllGroups"]; }
            set { _dataRow["DCUseAllGroups"] = (int)value; OnChanged(); }
        }

        public string RemoteUserServer
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "RemoteUserServer"); }
            set { _dataRow["RemoteUserServer"] = value; OnChanged(); }
        }

        public string DomainName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DomainName"); }
            set { _dataRow["DomainName"] = value; OnChanged(); }
        }

        public int DomainCheckTime
        {
            // Unlike the other integer settings here, DomainCheckTime is read through TryToGet
            // instead of a direct unbox.
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "DomainCheckTime"); }
            set { _dataRow["DomainCheckTime"] = value; OnChanged(); }
        }

        public bool PasswordMustContainLetters
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "PasswordMustContainLetters"); }
            set { _dataRow["PasswordMustContainLetters"] = value; OnChanged(); }
        }

        public bool PasswordMustContainDigits
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "PasswordMustContainDigits"); }
            set { _dataRow["PasswordMustContainDigits"] = value; OnChanged(); }
        }

        public bool PasswordMustContainSpecialCharacters
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "PasswordMustContainSpecialCharacters"); }
            set { _dataRow["PasswordMustContainSpecialCharacters"] = value; OnChanged(); }
        }
        #endregion

        #region Extended
        /// <summary>
        /// Settings for the Extended dialog. The LDAP_-prefixed properties read columns without the
        /// underscore; for example, LDAP_Encryption uses LDAPEncryption.
        /// </summary>
        public int LDAP_Encryption
        {
            get { return (int)_dataRow["LDAPEncryption"]; }
            set { _dataRow["LDAPEncryption"] = value; OnChanged(); }
        }
            
        public int LDAP_AuthMethod
        { 
            get { return (int)_dataRow["LDAPAuthMethod"]; }
            set { _dataRow["LDAPAuthMethod"] = value; OnChanged(); }
        }

        /// <summary>
        /// Backed by the DCUseNestedGroups column. The (bool) unbox needs a non-null boolean cell,
        /// as do the other direct bool casts in this region.
        /// </summary>
        public bool LDAP_DCUseNestedGroups
        { 
            get { return (bool)_dataRow["DCUseNestedGroups"]; }
            set { _dataRow["DCUseNestedGroups"] = value; OnChanged(); }
        }

        /// <summary>
        /// LDAPPort and LDAPVersion are stored as plain ints with no range check here, so any Int32
        /// a dialog supplies reaches the row.
        /// </summary>
        public int LDAPPort
        { 
            get { return (int)_dataRow["LDAPPort"]; }
            set { _dataRow["LDAPPort"] = value; OnChanged(); }
        }

        public int LDAPVersion
        { 
            get { return (int)_dataRow["LDAPVersion"]; }
            set { _dataRow["LDAPVersion"] = value; OnChanged(); }
        }

        public bool LDAPUseExtendedConfig
        { 
            get { return (bool)_dataRow["LDAPUseExtendedConfig"]; }
            set { _dataRow["LDAPUseExtendedConfig"] = value; OnChanged(); }
        }

        public string LDAPNamingContext
        { 
            // The string LDAP contexts, masks and filters are read through TryToGet and written
            // back as given; nothing here parses or checks their syntax.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LDAPNamingContext"); }
            set { _dataRow["LDAPNamingContext"] = value; OnChanged(); }
        }

        public string LDAPUserContext
        { 
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LDAPUserContext"); }
            set { _dataRow["LDAPUserContext"] = value; OnChanged(); }
        }

        public string LDAPGroupContext
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LDAPGroupContext"); }
            set { _dataRow["LDAPGroupContext"] = value; OnChanged(); }
        }

        public string LDAPUserMask
        { 
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LDAPUserMask"); }
            set { _dataRow["LDAPUserMask"] = value; OnChanged(); }
        }

        public string LDAPUserFilter
        { 
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LDAPUserFilter"); }
            set { _dataRow["LDAPUserFilter"] = value; OnChanged(); }
        }

        public bool LDAPUseServiceAccount
        { 
            get { return (bool)_dataRow["LDAPUseServiceAccount"]; }
            set { _dataRow["LDAPUseServiceAccount"] = value; OnChanged(); }
        }

        public bool LDAPLogOnWithDN
        { 
            get { return (bool)_dataRow["LDAPLogOnWithDN"]; }
            set { _dataRow["LDAPLogOnWithDN"] = value; OnChanged(); }
        }

        public string ServiceAccount
        { 
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ServiceAccount"); }
            set { _dataRow["ServiceAccount"] = value; OnChanged(); }
        }

        public int UserCacheSize
        { 
            // UserCacheSize and SaveUserCache also unbox directly, so both cells must hold values
            // before either getter runs.
            get { return (int)_dataRow["UserCacheSize"]; }
            set { _dataRow["UserCacheSize"] = value; OnChanged(); }
        }
        
        public bool SaveUserCache
        { 
            get { return (bool)_dataRow["SaveUserCache"]; }
            set { _dataRow["SaveUserCache"] = value; OnChanged(); }
        }
        #endregion

        // The members below are taken from 105's copy of this class; its pages use them.
		//	<xs:element name="Password_MaximumLength" type="xs:unsignedByte"/>
		public int PasswordMaximumLength
		{
			// The five Password_ integer getters all unbox directly, so each of those cells must
			// hold a boxed Int32.
			get
			{return (int)_dataRow["Password_MaximumLength"];}
			set
			{
				// The column names in this group keep the Password_ prefix with an underscore,
				// unlike the property names.
				_dataRow["Password_MaximumLength"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_MaximumSubsequentEqualChars" type="xs:unsignedByte"/>
		public int PasswordMaximumSubsequentEqualChars
		{
			get
			{return (int)_dataRow["Password_MaximumSubsequentEqualChars"];}
			set
			{
				_dataRow["Password_MaximumSubsequentEqualChars"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_MinimumDiffCharsToPriorPW" type="xs:unsignedByte"/>
		public int PasswordMinimumDiffCharsToPriorPW
		{
			get
			{return (int)_dataRow["Password_MinimumDiffCharsToPriorPW"];}
			set
			{
				_dataRow["Password_MinimumDiffCharsToPriorPW"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_MinimumDifferentChars" type="xs:unsignedByte"/>
		public int PasswordMinimumDifferentChars
		{
			get
			{return (int)_dataRow["Password_MinimumDifferentChars"];}
			set
			{
				_dataRow["Password_MinimumDifferentChars"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_MinimumLength" type="xs:unsignedByte"/>
		public int PasswordMinimumLength
		{
			get
			{return (int)_dataRow["Password_MinimumLength"];}
			set
			{
				_dataRow["Password_MinimumLength"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_MustContainUpperandLowerCase" type="bool-byte"/>
		public bool PasswordMustContainUpperandLowerCase
		{
			// The two boolean password flags are read through Helper.DataRowObjectHelper.TryToGet
			// rather than a direct (bool) cast.
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "Password_MustContainUpperandLowerCase");}
			set
			{
				_dataRow["Password_MustContainUpperandLowerCase"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_UserNameUnequalPassword" type="bool-byte"/>
		public bool PasswordUserNameUnequal
		{
			// The property name drops the trailing Password of its column,
			// Password_UserNameUnequalPassword.
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "Password_UserNameUnequalPassword");}
			set
			{
				_dataRow["Password_UserNameUnequalPassword"] = value;
				OnChanged();
			}
		}
    }
}
