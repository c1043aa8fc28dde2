/*
 * Orders branches by Name using string.CompareTo, so branch lists can be sorted alphabetically.
 */
using System;
using System.Collections.Generic;
using MelveLor.Browser.Shared;

namespace GarbeMex.Base
{
	public class BranchComparer : IComparer<IBranch>
	{
		#region IComparer<IBranch> Member

		public int Compare(IBranch x, IBranch y)
		{
			return x.Name.CompareTo(y.Name);
		}

		#endregion
	}
}
