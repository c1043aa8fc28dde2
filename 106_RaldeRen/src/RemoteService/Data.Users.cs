/*
 * Carries user-administration data: user definitions and read-back user info, user groups, rights,
 * user-group pairings with machines and users, and the results of log-on, password and user
 * changes. The types hold no logic beyond RemUserDefinition.Clone. Result types pair an outcome
 * enum with optional compliance objects whose nullable flags report individual name or password
 * checks. Order values rise in steps of two through each class and do not repeat within it.
 */
using RaldeRen.NetCommands;
using System;

namespace RaldeRen.RemoteService
{
	/// <summary>
	/// Every member is a string or a nullable value type, so a new instance starts with all nine
	/// values null.
	/// </summary>
	public class RemUserDefinition : ICloneable
	{

		[Order(175)]
		public string Name { get; set; }

		[Order(177)]
		public string FullName { get; set; }

		[Order(179)]
		public string Password { get; set; }

		[Order(181)]
		public string Comment { get; set; }

		[Order(183)]
		public string Code { get; set; }

		[Order(185)]
		public string Group { get; set; }

		[Order(187)]
		public DateTime? DeactivationTime { get; set; }

		[Order(189)]
		public TimeSpan? ActiveTimeSpan { get; set; }

		[Order(191)]
		public RemUserStates? State { get; set; }
		/// <summary>
		/// Builds a new instance and copies all nine properties one by one. Strings are immutable
		/// and the rest are nullable structs, so changing the copy never alters the source. A
		/// property added to the class is not cloned unless it is also added to this initializer.
		/// The return type is object, as ICloneable requires, so callers cast it back to
		/// RemUserDefinition.
		/// </summary>
		public object Clone()
		{
			return new RemUserDefinition
			{
				ActiveTimeSpan = ActiveTimeSpan,
				Code = Code,
				Password = Password,
				Comment = Comment,
				DeactivationTime = DeactivationTime,
				FullName = FullName,
				Group = Group,
				Name = Name,
				State = State
			};
		}
	}

	/// <summary>
	/// Unlike RemUserDefinition it has no Password, and its deactivation time, active span and
	/// state are non-nullable. It also adds the integer fields RemainingLogOns and RenewPassword.
	/// </summary>
	public class RemUserInfo
	{

		[Order(214)]
		public string Name { get; set; }

		[Order(216)]
		public string FullName { get; set; }

		[Order(218)]
		public string Comment { get; set; }

		[Order(220)]
		public string Code { get; set; }

		[Order(222)]
		public string Group { get; set; }

		[Order(224)]
		public DateTime DeactivationTime { get; set; }

		[Order(226)]
		public TimeSpan ActiveTimeSpan { get; set; }

		[Order(228)]
		public RemUserStates State { get; set; }

		[Order(230)]
		public int RemainingLogOns { get; set; }

		[Order(232)]
		public int RenewPassword { get; set; }
	}

	public class RemUserGroup
	{

		[Order(239)]
		public uint ID { get; set; }

		[Order(241)]
		public string Name { get; set; }

		[Order(243)]
		public string Comment { get; set; }

		[Order(245)]
		public string TextID { get; set; }

		[Order(247)]
		public int AutoLogoff { get; set; }

		[Order(249)]
		public string[] Rights { get; set; }

		[Order(251)]
		public int Level { get; set; }

		[Order(253)]
		public int InvalidateAfterFailedLogons { get; set; }

		[Order(255)]
		public bool DontDelete { get; set; }

		[Order(257)]
		public int RenewPassword { get; set; }

		[Order(259)]
		public RemParameter[] AttachedParameters { get; set; }
	}

	public class RemRight
	{

		[Order(266)]
		public string Name { get; set; }

		[Order(268)]
		public string Comment { get; set; }

		[Order(270)]
		public string TextID { get; set; }

		[Order(272)]
		public bool Disabled { get; set; }

		[Order(274)]
		public RemParameter[] AttachedParameters { get; set; }
	}

	/// <summary>
	/// Both flags are bool?, so each can be true, false or left null.
	/// </summary>
	public class RemUserCompliance
	{

		[Order(281)]
		public bool? NameMinimumLength { get; set; }

		[Order(283)]
		public bool? NameMaximumLength { get; set; }
	}

	/// <summary>
	/// Holds thirteen bool? flags, each of which can be true, false or null independently of the
	/// others.
	/// </summary>
	public class RemPasswordCompliance
	{

		[Order(290)]
		public bool? MinimumLengthExeeded { get; set; }

		[Order(292)]
		public bool? MaximumLengthExeeded { get; set; }

		[Order(294)]
		public bool? MustContainLetters { get; set; }

		[Order(296)]
		public bool? MustContainDigits { get; set; }

		[Order(298)]
		public bool? MustContainSpecialCharacters { get; set; }

		[Order(300)]
		public bool? MustContainUpperandLowerCase { get; set; }

		[Order(302)]
		public bool? MaximumSubsequentEqualChars { get; set; }

		[Order(304)]
		public bool? MinimumDifferentChars { get; set; }

		[Order(306)]
		public bool? MinimumDiffCharsToPriorPW { get; set; }

		[Order(308)]
		public bool? PasswordAgingCount { get; set; }

		[Order(310)]
		public bool? PasswordAgingTime { get; set; }

		[Order(312)]
		public bool? ForbiddenPassword { get; set; }

		[Order(314)]
		public bool? UserNameUnequalPassword { get; set; }
	}

	public class RemLogOnResult
	{

		[Order(321)]
		public RemLogOnVerifySuccess Result { get; set; }

		[Order(323)]
		public string UserName { get; set; }
	}

	/// <summary>
	/// Password change and verification results carry only password compliance, while the user
	/// change and add results also carry user-name compliance.
	/// </summary>
	public class RemChangePasswordResult
	{

		[Order(330)]
		public RemChangePasswordSuccess Result { get; set; }

		[Order(332)]
		public RemPasswordCompliance PasswordCompliance { get; set; }
	}

	public class RemVerifyPasswordResult
	{

		[Order(339)]
		public RemVerifyPasswordSuccess Result { get; set; }

		[Order(341)]
		public RemPasswordCompliance PasswordCompliance { get; set; }
	}

	public class RemChangeUserResult
	{

		[Order(348)]
		public RemChangeUserSuccess Result { get; set; }

		[Order(350)]
		public RemUserCompliance UserCompliance { get; set; }

		[Order(352)]
		public RemPasswordCompliance PasswordCompliance { get; set; }
	}

	public class RemAddUserResult
	{

		[Order(359)]
		public RemAddUserSuccess Result { get; set; }

		[Order(361)]
		public RemUserCompliance UserCompliance { get; set; }

		[Order(363)]
		public RemPasswordCompliance PasswordCompliance { get; set; }
	}

	public class RemMGMachineGroup
	{

		[Order(370)]
		public string UserGroupName { get; set; }

		[Order(372)]
		public string MachineName { get; set; }
	}

	public class RemMGUserGroup
	{

		[Order(379)]
		public string UserGroupName { get; set; }

		[Order(381)]
		public string UserName { get; set; }
	}
	/// <summary>
	/// Pairs a value of the caller's chosen type with a Name string. TResult has no constraint, so
	/// it can be a value type or a reference type.
	/// </summary>
	public class NamedResult<TResult>
	{

		[Order(389)]
		public TResult Result { get; set; }

		[Order(391)]
		public string Name { get; set; }
	}
}
