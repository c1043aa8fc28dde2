/*
 * Presents the security system configuration row to three edit dialogs: a common page and two
 * password policy pages. Each property reads and writes one column of the shared DataRow, and each
 * setter calls OnChanged after writing. The numeric settings are read by unboxing the row value
 * directly, while the flags are read through DataRowObjectHelper.
 */
using System;
using System.Data;


namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()] 
	public class SecuritySystemConfigurationNode : MelveLor.Development.DataRowObjectBase 
	{	    
		public SecuritySystemConfigurationNode(IDataPage dataPage, DataRow dataRow) : base (dataPage, dataRow)
		{	
		}

		public override System.Type[] EditDialogTypes 
		{
			// A new array is returned on every get.
			get {return new Type[]{typeof(EditDialogs.Security.Configurations.Common),
									  typeof(EditDialogs.Security.Configurations.PasswordPolicies1),
									  typeof(EditDialogs.Security.Configurations.PasswordPolicies2)};}
		}


		//	<xs:element name="AuthorizationMode" type="xs:integer"/>
		public AuthorizationModes AuthorizationMode
		{
			// The getter unboxes the column into the enum, which needs a boxed Int32 in the row.
			// Because the setter stores (int)value, values written here read back correctly, while
			// a DBNull value throws InvalidCastException.
			get
			{return (AuthorizationModes)_dataRow["AuthorizationMode"];}
			set
			{
				_dataRow["AuthorizationMode"] = (int)value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_AgingCount" type="xs:unsignedByte"/>
		public int PasswordAgingEntries
		{
			// The cast unboxes, so the column must hold a boxed Int32. A DBNull or a boxed value
			// of another numeric type throws InvalidCastException instead of converting. The same
			// holds for every int property of this class.
			get
			{return (int)_dataRow["Password_AgingCount"];}
			set
			{
				_dataRow["Password_AgingCount"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_AgingTime" type="xs:unsignedByte"/>
		public int PasswordAgingDays
		{
			get
			{return (int)_dataRow["Password_AgingTime"];}
			set
			{
				_dataRow["Password_AgingTime"] = value;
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

		//	<xs:element name="Password_MaximumLength" type="xs:unsignedByte"/>
		public int PasswordMaximumLength
		{
			// Nothing here checks this maximum against PasswordMinimumLength; each length setter
			// stores its value as given.
			get
			{return (int)_dataRow["Password_MaximumLength"];}
			set
			{
				_dataRow["Password_MaximumLength"] = value;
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

		//	<xs:element name="Password_MustContainLetters" type="bool-byte"/>
		public bool PasswordMustContainLetters
		{
			// The flags are read through DataRowObjectHelper rather than a direct cast, unlike the
			// numeric settings above.
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "Password_MustContainLetters");}
			set
			{
				_dataRow["Password_MustContainLetters"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_MustContainDigits" type="bool-byte"/>
		public bool PasswordMustContainDigits
		{
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "Password_MustContainDigits");}
			set
			{
				_dataRow["Password_MustContainDigits"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_MustContainSpecialCharacters" type="bool-byte"/>
		public bool PasswordMustContainSpecialCharacters
		{
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "Password_MustContainSpecialCharacters");}
			set
			{
				_dataRow["Password_MustContainSpecialCharacters"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Password_MustContainUpperandLowerCase" type="bool-byte"/>
		public bool PasswordMustContainUpperandLowerCase
		{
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
			// Reads the Password_UserNameUnequalPassword column, whose name ends in Password while
			// the property name does not.
			get
			{return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "Password_UserNameUnequalPassword");}
			set
			{
				_dataRow["Password_UserNameUnequalPassword"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Username_MinimumLength" type="xs:unsignedByte"/>
		public int UserNameMinimumLength
		{
			// Like the password lengths, this getter uses a direct unboxing cast, and nothing
			// checks it against UserNameMaximumLength.
			get
			{return (int)_dataRow["Username_MinimumLength"];}
			set
			{
				_dataRow["Username_MinimumLength"] = value;
				OnChanged();
			}
		}

		//	<xs:element name="Username_MaximumLength" type="xs:unsignedByte"/>
		public int UserNameMaximumLength
		{
			get
			{return (int)_dataRow["Username_MaximumLength"];}
			set
			{
				_dataRow["Username_MaximumLength"] = value;
				OnChanged();
			}
		}
	}
}
