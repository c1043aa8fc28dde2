using RaldeRen.NetCommands;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.RuntimeManagement
{
	#region ProjectServerVersion
	/// <summary>
	/// Describes a runtime version and the server type it applies to.
	/// </summary>
	public class ProjectServerVersion
	{
		/// <summary>Gets or sets the version. (e.g. 2003.13.3.0)</summary>
		[Order(13)]
		public string Version { get; set; }

		/// <summary>Gets or sets the type of the server.</summary>
		[Order(19)]
		public ProjectFileType ServerType { get; set; }
	}
	#endregion

	#region LocalizedDescription
	/// <summary>
	/// Describes a name, comment and category name in a given language.
	/// </summary>
	public class LocalizedDescription
	{
		/// <summary>Gets or sets the lcid.</summary>
		[Order(25)]
		public int Lcid { get; set; }

		/// <summary>Gets or sets the name.</summary>
		[Order(31)]
		public string Name { get; set; }

		/// <summary>Gets or sets the comment.</summary>
		[Order(37)]
		public string Comment { get; set; }

		/// <summary>Gets or sets the name of the category.</summary>
		[Order(43)]
		public string CategoryName { get; set; }
	}
	#endregion

	#region RemProjectServerEntryDescription
	/// <summary>
	/// Base class of the server side meta information for a registry entry.
	/// </summary>
	public abstract class RemProjectServerEntryDescription
	{
		/// <summary>Gets or sets the required runtime versions.</summary>
		[Order(103)]
		public ProjectServerVersion[] Versions { get; set; }

		/// <summary>Gets or sets a value indicating whether [value is readable in project registration].</summary>
		[Order(104)]
		public bool ProjectRegistration { get; set; }

		/// <summary>Gets or sets a value indicating whether [value is readonly].</summary>
		[Order(105)]
		public bool ReadOnly { get; set; }

		/// <summary>Gets or sets the key (the full registry path).</summary>
		[Order(106)]
		public string Key { get; set; }

		/// <summary>
		/// Holds one entry per language, matched by Lcid.
		/// </summary>
		[Order(107)]
		public LocalizedDescription[] Descriptions { get; set; }

	}
	#endregion

	#region RemStringProjectServerEntryDescription
	/// <summary>
	/// Server side meta information for a registry entry.
	/// </summary>
	public class RemStringProjectServerEntryDescription : RemProjectServerEntryDescription
	{
		/// <summary>Gets or sets the default value.</summary>
		[Order(0)]
		public string Default { get; set; }

		/// <summary>Gets or sets the type of the source of possible values.</summary>
		[Order(1)]
		public StringSourceType SourceType { get; set; }
	}
	#endregion

	#region RemDwordProjectServerEntryDescription
	/// <summary>
	/// Server side meta information for a registry entry.
	/// </summary>
	public class RemDwordProjectServerEntryDescription : RemProjectServerEntryDescription
	{
		/// <summary>Gets or sets the minimum.</summary>
		[Order(0)]
		public uint Minimum { get; set; }

		/// <summary>Gets or sets the maximum.</summary>
		[Order(1)]
		public uint Maximum { get; set; }

		/// <summary>Gets or sets the default.</summary>
		[Order(2)]
		public uint Default { get; set; }

		/// <summary>Gets or sets the unit.</summary>
		public string Unit { get; set; }
	}
	#endregion

	#region RemBooleanProjectServerEntryDescription
	/// <summary>
	/// Server side meta information for a registry entry.
	/// </summary>
	public class RemBooleanProjectServerEntryDescription : RemProjectServerEntryDescription
	{
		/// <summary>Gets or sets the default value.</summary>
		public bool Default { get; set; }
	}
	#endregion

	#region RemEnumMember
	/// <summary>
	/// Server side meta information for an enum member value.
	/// </summary>
	public class RemEnumMember
	{
		/// <summary>Gets or sets the name.</summary>
		[Order(132)]
		public string Name { get; set; }

		/// <summary>
		/// Holds localized texts for this member, one per language.
		/// </summary>
		[Order(135)]
		public LocalizedDescription[] Descriptions { get; set; }

		/// <summary>Gets or sets the value.</summary>
		[Order(138)]
		public uint Value { get; set; }
	}
	#endregion

	#region RemEnumProjectServerEntryDescription
	/// <summary>
	/// Server side meta information for a registry entry.
	/// </summary>
	public class RemEnumProjectServerEntryDescription : RemProjectServerEntryDescription
	{
		/// <summary>Gets or sets a value indicating whether [flags enum].</summary>
		[Order(0)]
		public bool FlagsEnum { get; set; }

		/// <summary>Gets or sets the members.</summary>
		[Order(1)]
		public RemEnumMember[] Members { get; set; }

		/// <summary>Gets or sets the default value.</summary>
		[Order(2)]
		public uint Default { get; set; }
	}
	#endregion

	#region RemBitFieldMember
	/// <summary>
	/// Server side meta information for a bit field member.
	/// </summary>
	public class RemBitFieldMember
	{
		/// <summary>Gets or sets the name.</summary>
		public string Name { get; set; }

		/// <summary>
		/// This class carries no Order attributes, unlike the enum member type, so its member
		/// ordering is left to the serializer's default.
		/// </summary>
		public LocalizedDescription[] Descriptions { get; set; }

		/// <summary>Gets or sets the bit no.</summary>
		public int BitNo { get; set; }

		/// <summary>Gets or sets the default.</summary>
		public bool Default { get; set; }
	}
	#endregion

	#region RemBitFieldProjectServerEntryDescription
	/// <summary>
	/// Server side meta information for a registry entry.
	/// </summary>
	public class RemBitFieldProjectServerEntryDescription : RemProjectServerEntryDescription
	{
		/// <summary>Gets or sets the members.</summary>
		public RemBitFieldMember[] Members { get; set; }
	}
	#endregion
}
