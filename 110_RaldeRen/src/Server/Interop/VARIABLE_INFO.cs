/*
 * Describes one variable for COM transfer: full name, comment, data type, array layout, display
 * and process unit classes, handle, address, limits, initial and default values, access right and
 * optional properties. The nested structs are embedded by value, so their field order and packing
 * must match the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct VARIABLE_INFO
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrVariableFullName;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrComment;
		public ushort wDataType;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool bIsClientInternal;
		public int nStringLength;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool bIsArray;
		/// <summary>
		/// Field sizes and offsets each marshal as a VARIANT.
		/// </summary>
		[MarshalAs(UnmanagedType.Struct)]
		public System.Object vFieldSizes;
		[MarshalAs(UnmanagedType.Struct)]
		public System.Object vFieldOffsets;
		public UNIT_CLASS_INFO DisplayUnitClass;
		public UNIT_CLASS_INFO ProcessUnitClass;
		public uint uiVariableHandle;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrVariableAddress;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrLocalizableText;
		public DYNAMIC_VALUE Maximum;
		public DYNAMIC_VALUE Minimum;
		public QUALIFIED_VALUE InitalValue;
		[MarshalAs(UnmanagedType.Struct)]
		public System.Object vDefaultValue;
		public ushort wAccessRight;
		[MarshalAs(UnmanagedType.Struct)]
		public System.Object vOptionalProperties;
	}
}
