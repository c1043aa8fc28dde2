/*
 * Models one localizable text, identified by a dotted path plus a name and holding its
 * translations keyed by LCID, along with a keyed collection of such texts. FullName joins Path and
 * Name, and GetPath and GetName split a full name at its last dot: "Form1.Menu.File" gives
 * "Form1.Menu" and "File", while "File" gives an empty path and "File".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RaldeRen.TextImExport
{
	class LocalizableText : IKeyedObject<string>
	{
		public LocalizableText(string name, string path)
		{
			Name = name;
			Path = path;
		}

		public string Key { get { return FullName; } }


		public string FullName
		{
			get
			{
				return String.IsNullOrEmpty(Path) ? Name : (Path + '.' + Name);
			}
		}

		public string Path { get; }

		public string Name { get; }

		public string Description { get; set; } = String.Empty;

		public LocalizedTextCollection LocalizedTexts { get; } = new LocalizedTextCollection();

		public int ID { get; set; }

		public string XPath { get; set; }

		/// <summary>
		/// Equality compares only Path and Name, never the translations, matching what GetHashCode
		/// hashes.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as LocalizableText;
			if (other == null)
			{
				return false;
			}

			if (other == this)
				return true;

			if (other.Path != this.Path)
				return false;

			if (other.Name != this.Name)
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// A null Path hashes by Name alone; Equals treats two null paths as equal, so both
			// stay consistent.
			return (Path == null) ? Name.GetHashCode() : (Path.GetHashCode() ^ Name.GetHashCode());
		}

		public override string ToString()
		{
			return this.FullName;
		}

		public static string GetPath(string fullName)
		{
			int index = fullName.LastIndexOf('.');
			if (index >= 0)
			{
				return fullName.Substring(0, index);
			}
			else
			{
				return String.Empty;
			}
		}

		public static string GetName(string fullName)
		{
			int index = fullName.LastIndexOf('.');
			if (index >= 0)
			{
				return fullName.Substring(index + 1);
			}
			else
			{
				return fullName;
			}
		}
	}

	class LocalizableTextCollection : KeyedCollection<string, LocalizableText>
	{
		public LocalizableTextCollection()
		{
		}

		public LocalizableTextCollection(IEnumerable<LocalizableText> collection)
		{
			foreach (var text in collection)
				this.Add(text);
		}

		protected override string GetKeyForItem(LocalizableText item)
		{
			return item.Key;
		}

		/// <summary>
		/// Returns null instead of throwing for an absent key; the lookup dictionary stays null
		/// until the first item is added, so an empty collection also gives null.
		/// </summary>
		public LocalizableText GetItem(string key)
		{
			return (Dictionary == null) ? null : Dictionary.ContainsKey(key) ? this[key] : null;
		}
	}
}
