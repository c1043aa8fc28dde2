/*
 * Keeps an obsolete alias for Type.EmptyTypes.
 */
using System;

namespace RaldeRen.CFInteroperability
{
	public static class TypeHelper
	{
		[Obsolete("Use Type.EmptyTypes!", true)]
		public readonly static Type[] EmptyTypes = Type.EmptyTypes;		
	}
}
