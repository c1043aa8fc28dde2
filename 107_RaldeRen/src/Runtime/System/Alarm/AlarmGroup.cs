/*
 * Describes an alarm group by its local name, its group tree path, a localizable text and an
 * image. Name and GroupTree are built with ServerTools.BuildAddress using empty server and suffix
 * parts. The constructor is protected, so outside subclasses an instance comes from CreateAsync.
 * CreateAsync builds the group and awaits the first text lookup, so the returned group already has
 * Text set. LanguageChangedAsync refreshes Text after a language switch. The subgroups are set by
 * internal code through SubGroups.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using RaldeRen.Runtime.System.Helper;
using RaldeRen.Runtime.System.Language;

using TextType = RaldeRen.Runtime.System.Language.TextType;

namespace RaldeRen.Runtime.System.Alarm
{
	public class AlarmGroup
	{
		private AlarmGroup[] m_SubGroups = null;
		private List<AlarmGroup> subGroupList = null;
		
		/// <summary>
		/// Recomputed on every access from LocalName.
		/// </summary>
		public string Name => ServerTools.BuildAddress("", LocalName, "");
		public string GroupTree { get; private set; } = null;

		internal string ServerName { get; set; }
		internal string LocalName { get; set; }
		internal string LocalGroupTree { get; private set; }

		public string Text { get; private set; }
		public string LocalizableText { get; private set; }

		public byte[] Image { get; private set; }
		public IReadOnlyCollection<AlarmGroup> SubGroups { get; internal set; }

		protected AlarmGroup(string localName, string localGroupTree, string localizableText, byte[] icon)
		{
			LocalName = localName;
			LocalGroupTree = localGroupTree;
			GroupTree = ServerTools.BuildAddress("", localGroupTree, "");
			LocalizableText = localizableText;
			Image = icon;
		}

		/// <summary>
		/// The group is returned only after its text lookup completes.
		/// </summary>
		public static async Task<AlarmGroup> CreateAsync(string localName, string localGroupTree, string localizableText, byte[] image, ILanguageManager languageManager)
		{
			var instance = new AlarmGroup(localName, localGroupTree, localizableText, image);
			await instance.LanguageChangedAsync(languageManager).ConfigureAwait(false);
			return instance;
		}

		internal async Task LanguageChangedAsync(ILanguageManager languageManager)
		{
			var text = await languageManager.GetTextAsync(TextType.ServerApplication, LocalizableText)
				.ConfigureAwait(false);
			Text = text;
		}

		public override string ToString()
		{
			return Name;
		}
		/// <summary>
		/// Returns the subgroup names in SubGroups order, or an empty collection when SubGroups is
		/// null, so callers need no null check.
		/// </summary>
		public ReadOnlyCollection<string> SubGroupNames
		{
			get
			{
				if (SubGroups != null)
				{
					return SubGroups.Select(grp => grp.Name).ToList().AsReadOnly();
				}
				else
				{
					return new ReadOnlyCollection<string>(new List<string>());
				}
			}
		}

		/// <summary>
		/// Deprecated
		/// </summary>
		public ReadOnlyCollection<AlarmGroup> GetSubGroups()
		{
			// Returns null whatever SubGroups holds.
			return null;
		}

		/// <summary>
		/// Deprecated
		/// </summary>
		public AlarmGroup GetSubGroup(string groupName)
		{
			return null;
		}
	}
}
