using System;

namespace RaldeRen.Runtime.LanguageServer
{
	/// <summary>
	/// Defines all Language-Service log switches.
	/// </summary>
	[Flags]
	public enum LanguageDebugTraceGroups : uint
	{
		/// <summary>
		/// Defines the get texts debug flag.
		/// </summary>
		GetText = 0x00000001,
		/// <summary>
		/// Defines the get parameters debug flag.
		/// </summary>
		GetParameter = 0x00000002,
		/// <summary>
		/// Defines the get formats debug flag.
		/// </summary>
		GetLocalizedFormat = 0x00000004,
		/// <summary>
		/// Defines the set formats debug flag.
		/// </summary>
		SetLocalizedFormats = 0x00000008,
		/// <summary>
		/// Defines the get objct key froms localizable key debug flag.
		/// </summary>
		GetObjectKeyFromLocalizableKey = 0x00000010,
		/// <summary>
		/// Defines the GetLocalizedValue debug flag.
		/// </summary>
		GetLocalizedValue = 0x00000020,
		/// <summary>
		/// Defines the GetLocalizedTextFragments debug flag.
		/// </summary>
		GetLocalizedTextFragments = 0x00000040,
		/// <summary>
		/// Defines the call of IText interface debug flag.
		/// </summary>
		ObsoleteIText = 0x00000080,
		/// <summary>
		/// Defines the initialization debug flag.
		/// </summary>
		Initialization = 0x00000100,
	}
}
