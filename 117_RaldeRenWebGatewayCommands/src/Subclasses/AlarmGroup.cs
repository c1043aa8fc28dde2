using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Class is a web command representation of an alarm group, its subgroups and its displaytext.
	/// </summary>
	class AlarmGroup
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get; set; }
		/// <summary>
		/// Gets or sets the localizable text.
		/// </summary>
		/// <value>The localizable text.</value>
		public string LocalizableText { get; set; }
		/// <summary>
		/// Gets or sets the group tree.
		/// </summary>
		/// <value>The group tree, i.e. the joined text of an alarm group: e.g. Group1;Group1.1;Group1.2;Group1.2.3.</value>
		public string GroupTree { get; set; }
		/// <summary>
		/// Gets or sets the subgroup names.
		/// </summary>
		/// <value>The subgroup names.</value>
		public List<string> SubGroupNames { get; set; }
	}
}
