/*
 * Models groups of texts named by dotted full names, plus a keyed collection of them with
 * regex-based selection. A group built with an XPath has ID 0, and one built with an ID has a null
 * XPath.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using RaldeRen.Tools;
using System.Text.RegularExpressions;

namespace RaldeRen.TextImExport
{
	class TextGroup : IKeyedObject<string>
	{
		public TextGroup(string name, string parentFullName, string xPath = null)
		{
			Name = name;
			ParentFullName = parentFullName;

			XPath = xPath;
		}

		public TextGroup(string name, string parentFullName, int id)
		{
			Name = name;
			ParentFullName = parentFullName;

			ID = id;
		}

		public string Key { get { return FullName; } }

		public string Name { get; set; }

		public string ParentFullName { get; set; }

		public string FullName
		{
			get
			{
				return String.IsNullOrEmpty(ParentFullName) ? Name : (ParentFullName + '.' + Name);
			}
		}

		public string Description { get; set; }

		public int ID {	get; }

		public string XPath { get; }

		public bool Selected { get; set; }

		public override string ToString()
		{
			return this.FullName;
		}
	}

	class TextGroupCollection : KeyedCollection<string, TextGroup>
	{
		protected override string GetKeyForItem(TextGroup item)
		{
			return item.Key;
		}

		public TextGroup GetItem(string key)
		{
			return Contains(key) ? this[key] : null;
		}

		/// <summary>
		/// An empty list selects every group; otherwise a group is selected when any pattern
		/// matches somewhere in its FullName, so "^Form1" selects Form1 and Form1.Menu. Groups are
		/// never deselected here, so earlier selections remain.
		/// </summary>
		public void SelectGroups(List<string> patterns)
		{
			if (patterns.Count == 0)
			{
				foreach (var item in this)
				{
					item.Selected = true;
				}
			}
			else
			{
				foreach (var regexFilter in patterns)
				{
					foreach (var item in this)
					{
						if (Regex.IsMatch(item.FullName, regexFilter))
						{
							item.Selected = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the selected full names in collection order.
		/// </summary>
		public List<string> GetSelectedGroupNames()
		{
			return this.Items
					   .Where(textGroup => textGroup.Selected)
					   .Select(textGroup => textGroup.FullName)
					   .ToList();
		}
	}
}
