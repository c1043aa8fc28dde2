using System;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	// Keep class internal or public: In some "partnered" referencing projects this constant class
	// wants to be public, in other projects it has to be internal
	// (otherwise a compile error occurs in that projects).
	//
	// The access modifier is set here according to the reason:
	// "Keep class internal or public: ..."
	// So when a class has not to be changed in an other project you may leave it unchanged.
	// But make sure this is only done in a way that it it really doesn't have to be changed
	// for the other project.
	// ReSharper disable once MemberCanBePrivate.Global
	internal class ComHelperVariant
	{
		/// <summary>
		/// A VARIANT is 16 bytes in a 32-bit process; a stride based on this constant assumes that
		/// layout.
		/// </summary>
		public const int VARIANT_SIZE = 16; // Size of a VARIANT structure

		/// <summary>
		/// Frees what a native VARIANT owns, such as BSTRs or interface pointers, without freeing
		/// the VARIANT memory itself.
		/// </summary>
		[DllImport("oleaut32.dll")]
		public static extern void VariantClear(IntPtr pVariant);
	}
}
