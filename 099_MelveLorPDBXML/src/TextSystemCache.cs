/*
 * Builds an in-memory tree of text groups from the TextSystem section of a project document, then
 * fills it with texts for each language from that language's file. The TextSystemCache constructor
 * walks the nested Group, Groups and Texts elements with ReadPDB. It creates one TextGroup per
 * group, links it under its parent and indexes it by dotted full name in _flatNodes. AddLanguage
 * loads one schema-validated language file, and ReadLDB walks the same tree alongside it, matching
 * groups and texts by Name and storing each text under that language code. TextGroupCollection
 * keeps each child's Parent pointing at the group that owns the collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;

namespace MelveLor.PDB.XML
{
	/// <summary>
	/// Typed list over CollectionBase whose hooks set Parent when a group is added and clear it
	/// when the group is removed or the list is cleared. Replacing an item through the indexer goes
	/// through CollectionBase's OnSet hooks instead, so it leaves Parent unchanged.
	/// </summary>
	internal class TextGroupCollection : CollectionBase
	{
		TextGroup _parent;
		public TextGroupCollection(TextGroup parent)
		{
			_parent = parent;
		}

		public TextGroup this[int index]
		{
			get
			{
				 return( (TextGroup) List[index] );
			}
			set
			{
				 List[index] = value;
			}
		}
		
		public int Add( TextGroup newTextGroup )
		{
			return List.Add( newTextGroup );
		}
		
		public void AddRange(TextGroup[] textGroups)
		{
			if (textGroups == null)
			{
				throw new ArgumentNullException("textGroups");
			}
			foreach (TextGroup group in textGroups)
			{
				List.Add(group);
			}
		}

		public void Remove( int index )
		{
			List.RemoveAt( index );
		}

		public TextGroup[] ToArray()
		{
			TextGroup[] textGroups = new TextGroup[List.Count];
			List.CopyTo(textGroups, 0);

			return(textGroups);
		}




		protected override void OnInsertComplete(int index, object value)
		{
			TextGroup textGroup = value as TextGroup;
			if (textGroup != null)
			{
				textGroup.Parent = _parent;
			}
			base.OnInsertComplete(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			TextGroup textGroup = value as TextGroup;
			if (textGroup != null)
			{
				textGroup.Parent = null;
			}
			base.OnRemoveComplete (index, value);
		}

		/// <summary>
		/// OnClear runs before the list is emptied, so the items are still present and can be
		/// detached here.
		/// </summary>
		protected override void OnClear()
		{
			foreach (object value in List)
			{
				((TextGroup)value).Parent = null;
			}
			base.OnClear ();
		}


	}

	internal class TextSystemCache
	{

		
		private string _ldbRootName;
		private TextGroup _root;
		private XmlReaderSettings _settings;

		public event EventHandler DefaultLanguageChanged;
		/// <summary>
		/// Locale ID used as the default language; 1031 is the LCID for German (Germany). The
		/// DefaultLanguage setter raises DefaultLanguageChanged on every assignment, even when the
		/// value is the same.
		/// </summary>
		private int _defaultLanguage = 1031;
		private char _seperator = '.';

		/// <summary>
		/// Index of every group by dotted full name. Dictionary.Add throws ArgumentException on a
		/// duplicate key, so two sibling groups with the same Name stop the read.
		/// </summary>
		private Dictionary<string, TextGroup> _flatNodes = new Dictionary<string, TextGroup>();
		public TextSystemCache(XmlDocument pdb, string projectPath, string projectName)
		{
			
			// These settings validate each language file against the embedded schema. Because no
			// ValidationEventHandler is attached, a schema error throws during Load.
			using(Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MelveLor.PDB.XML.LDBSchema.xsd"))
				using(XmlReader xsd = XmlReader.Create(stream))
				{
					_settings = new XmlReaderSettings();
					_settings.Schemas.Add("", xsd);
					_settings.ValidationType = ValidationType.Schema;
				}

			_ldbRootName = projectPath + @"\" + projectName;

			_root = new TextGroup("TextSystem", "", "TextSystem");

			XPathNavigator groupsNavi = pdb.CreateNavigator().SelectSingleNode("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

			ReadPDB(_root, groupsNavi);

		}

		public int DefaultLanguage
		{
			get 
			{
				return _defaultLanguage;
			}
			set 
			{
				_defaultLanguage = value;
				OnDefaultLanguageChanged();
			}
		}

		public void AddLanguage(int lcid)
		{
			// With project path C:\P, name Demo and lcid 1031, the file read is
			// C:\P\Demo.1031.lng.
			string ldb = _ldbRootName + "." + lcid.ToString() + ".lng";

			XmlDocument langDBs = null;
			if (File.Exists(ldb))
			{
				using (XmlReader reader = XmlReader.Create(ldb, _settings))
				{
					langDBs = new XmlDocument();
					DebugService.TimeMeasure("Opening LanguageDB." + lcid.ToString() + " ... ", true);
					langDBs.Load(reader);
					DebugService.TimeMeasure("done", false);

				}
			}

			XPathNavigator ldbTextSystem = langDBs.CreateNavigator().SelectSingleNode(
					"/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

			ReadLDB(lcid, _root, ldbTextSystem);

		}

		public void AddLanguageRange(int[] lcids)
		{
			foreach (int lcid in lcids)
			{
				AddLanguage(lcid);
			}
		}

		protected virtual void OnDefaultLanguageChanged()
		{
			if(this.DefaultLanguageChanged != null)
			{
				this.DefaultLanguageChanged(this, EventArgs.Empty);
			}
		}

		private void ReadPDB(TextGroup parent, XPathNavigator groupsNode)
		{
			XPathNodeIterator groupsIter = groupsNode.SelectChildren("Group", "");
			while(groupsIter.MoveNext())
			{
				string name		= groupsIter.Current.GetAttribute("Name", "");
				string parameter = groupsIter.Current.GetAttribute("Params", "");

				// Example: a group named Alarms under a parent whose Fullname is TextSystem gets
				// the full name TextSystem.Alarms.
				string fullName	= parent.Fullname + _seperator + name;


				TextGroup grp = new TextGroup(name, parameter, fullName);
				grp.NameChanged += new EventHandler(textGroup_NameChanged);
				_flatNodes.Add(fullName, grp);
				parent.Children.Add(grp);

				// MoveToChild moves the iterator's current navigator. MoveToParent returns it to
				// the Group, so the Groups lookup below and the next MoveNext start from the right
				// place.
				if (groupsIter.Current.MoveToChild("Texts", ""))
				{
					XPathNodeIterator textIter = groupsIter.Current.SelectChildren("Text", "");
					while (textIter.MoveNext())
					{
						// Each text name starts with an empty dictionary keyed by lcid, which
						// ReadLDB fills for every language added.
						grp.Texts.Add(textIter.Current.GetAttribute("Name", ""), new Dictionary<int, string>());
					}
					groupsIter.Current.MoveToParent();
				}
				
				if ( groupsIter.Current.MoveToChild("Groups", ""))
				{
					this.ReadPDB(grp, groupsIter.Current); //recursive aufruf
					groupsIter.Current.MoveToParent();
				}
			}
		}

		private void ReadLDB(int lcid, TextGroup parent, XPathNavigator textSystemNavi)
		{
			XPathNodeIterator textGroupIter = textSystemNavi.SelectChildren("Group", "");

			// Each project group searches a fresh clone of the sibling iterator from its start,
			// and the first element with a matching Name wins. A group missing from the file gets
			// an empty text for this lcid, and its texts and subgroups get no entry.
			foreach (TextGroup pdbGroup in parent.Children)
			{
				string text = "";
				XPathNodeIterator searchIter = textGroupIter.Clone();
				XPathNavigator iterNavi = null;

				bool found = false;
				while (searchIter.MoveNext())
				{
					if (pdbGroup.Name == searchIter.Current.GetAttribute("Name", ""))
					{
						iterNavi = searchIter.Current.Clone();
						text = iterNavi.GetAttribute("Text", "");
						found = true;
						break;
					}
				}

				pdbGroup.Text.Add(lcid, text);

				if (found)
				{
					// A Texts key with no Text element of the same Name gets no entry for this
					// lcid.
					foreach (string str in pdbGroup.Texts.Keys)
					{
						if (iterNavi.MoveToChild("Texts", ""))
						{
							XPathNodeIterator textIter = iterNavi.SelectChildren("Text", "");
							while (textIter.MoveNext())
							{
								if (str == textIter.Current.GetAttribute("Name", ""))
								{
									pdbGroup.Texts[str].Add(lcid, textIter.Current.GetAttribute("Text", ""));
									break;
								}
							}
							// Returns to the group element so the next key and the Groups step
							// below both start from the group.
							iterNavi.MoveToParent();
						}
					}

					iterNavi.MoveToChild("Groups", "");
					this.ReadLDB(lcid, pdbGroup, iterNavi); //recursive aufruf
				}
			}
		}

		private void textGroup_NameChanged(object sender, EventArgs e)
		{
		}

	}
}
