/*
 * Attribute for properties that records a structure member's index, name and TypeCode.
 */
using System;

namespace RaldeRen.Runtime.System.DataAccess
{
	[AttributeUsage(AttributeTargets.Property)]
	public class RaldeRenStructureMemberAttribute : Attribute
	{
		public int Index { get; set; }
		public string Name { get; set; }
		public TypeCode Type { get; set; }
	}
}
