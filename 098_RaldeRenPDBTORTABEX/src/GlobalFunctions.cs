/*
 * Static helpers shared by the editors that keep a tree of view Node objects in step with the
 * project file model. The tree helpers walk Node children recursively, matching or rewriting the
 * "HierarchicalItemKey" value stored in each node's DBParameters. That key is then resolved
 * against the project file to reach the model item. The language helpers read, write, rename and
 * remove localized texts per Language, and copy them between per-language DataRow columns and the
 * model. The conversion helpers map NodeTypes to and from ChannelType, turn a DynamicValue into
 * its grid string and back, and set a single array length; no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX
{
	internal partial class GlobalFunctions
	{
		/// <summary>
		/// Finds the first free name by appending 1, 2, 3 and so on to the prefix until the parent
		/// has no element with that name. For example, prefix "Tag" with "Tag1" and "Tag2" taken
		/// returns "Tag3". The loop ends only when a free name is found.
		/// </summary>
		internal static string GetObjectDefaultName(IHierarchicalCollection parent, string defaultPrefix)
		{
			string defaultName;
			int defaultValueSuffix = 1;

			do
			{
				// Post-increment: the current suffix is used for this try and the counter moves on
				// for the next one.
				defaultName = defaultPrefix + (defaultValueSuffix++).ToString();
			}
			while (parent.GetNamedElement(defaultName) != null);

			return defaultName;
		}

		/// <summary>
		/// Rewrites keys in the whole subtree, the root included. An exact match becomes newKey and
		/// a descendant key keeps its tail, so with oldKey "A.B" and newKey "A.C" the key "A.B.x"
		/// becomes "A.C.x". Requiring the trailing dot stops "A.Bx" from matching.
		/// </summary>
		internal static void ChangeHiarchicalKeys(Node viewNodeRoot, string oldKey, string newKey)
		{
			if (viewNodeRoot == null)
				return;

			// The parameter is read without a null check, so every node in the subtree must carry
			// a HierarchicalItemKey entry.
			String _sHierarchicalItemKey = (String)viewNodeRoot.DBParameters["HierarchicalItemKey"].Value;
			if (_sHierarchicalItemKey == oldKey)
				viewNodeRoot.DBParameters["HierarchicalItemKey"].Value = newKey;
			else if (_sHierarchicalItemKey != null && _sHierarchicalItemKey.StartsWith(oldKey + ".", StringComparison.Ordinal))
				viewNodeRoot.DBParameters["HierarchicalItemKey"].Value = newKey + "." + _sHierarchicalItemKey.Substring(oldKey.Length + 1, _sHierarchicalItemKey.Length - oldKey.Length - 1);

			// Recursing into each child carries the rename through every level of descendants in
			// one call.
			foreach (object item in viewNodeRoot.Children)
				ChangeHiarchicalKeys((Node)item, oldKey, newKey);
		}


		/// <summary>
		/// Depth-first search below the root, which is itself never compared. Each child is tested
		/// before its own subtree and before later siblings, and the first node whose key string
		/// equals hierarchicalItemKey is returned, or null.
		/// </summary>
		internal static Node FindViewNodeByHierarchicalItemKey(Node viewNodeRoot, string hierarchicalItemKey)
		{
			Node viewNodeFound = null;

			if (viewNodeRoot == null)
				return null;

			foreach (Node viewNodeChildren in viewNodeRoot.Children)
			{
				if ((viewNodeChildren.DBParameters["HierarchicalItemKey"] != null) && (viewNodeChildren.DBParameters["HierarchicalItemKey"].Value != null) && (viewNodeChildren.DBParameters["HierarchicalItemKey"].Value.ToString() == hierarchicalItemKey))
				{

					viewNodeFound = viewNodeChildren;
				}

				// The found node is not reset at the top of each pass, so a hit from the previous
				// child's subtree stops the loop here on the next pass. A hit in the last child's
				// subtree ends the loop anyway.
				if (viewNodeFound != null)
					break;
				viewNodeFound = FindViewNodeByHierarchicalItemKey(viewNodeChildren, hierarchicalItemKey);
			}

			return viewNodeFound;
		}

		/// <summary>
		/// Looks only at direct children and returns the first whose Text matches name,
		/// case-insensitive by default and culture-invariant. Returns null when the root is null or
		/// nothing matches.
		/// </summary>
		internal static Node FindViewNodeByName(Node viewNodeRoot, string name, bool ignoreCase = true)
		{
			if (viewNodeRoot != null)
			{
				//Special treatment for Channels node
				if (viewNodeRoot.NodeType == NodeTypes.DefinitionNode && !string.IsNullOrEmpty(name))
				{
					String[] splitteName = name.Split(':');
					//iterate over all childs
					foreach (Node viewNodeChildren in viewNodeRoot.Children)
					{
						String[] splittedText = viewNodeChildren.Text.Split(':');
						if (String.Compare(splitteName[0], splittedText[0], ignoreCase, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							return viewNodeChildren;
						}
					}
				}
				else
				{
					foreach (Node viewNodeChildren in viewNodeRoot.Children)
					{
						if (String.Compare(viewNodeChildren.Text, name, ignoreCase, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							return viewNodeChildren;
						}
					}
				}
			}

			return null;
		}

		internal static string CreateNewDummyName()
		{
			// A fresh GUID string gives a name that will in practice not clash with existing ones.
			return Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Resolves a view node to its model item through its stored key. Returns null when the
		/// node has no key or when the lookup throws, because the exception is swallowed.
		/// </summary>
		internal static object GetHierarchicalItemFromViewNode(DBConnectTORTABEX dbConnectTORTABEX, Node viewNode)
		{
			string hierarchicalKey = GetHierarchicalItemKeyFromViewNode(viewNode);

			if (hierarchicalKey != null)
			{
				try
				{
					return dbConnectTORTABEX.ProjectFile.GetHierarchicalItem(hierarchicalKey);
				}
				catch
				{ }
			}

			return null;
		}

		internal static string GetHierarchicalItemKeyFromViewNode(Node viewNode)
		{
			// viewNode must not be null. The result is null when the parameter is missing or its
			// value is null.
			if (viewNode.DBParameters["HierarchicalItemKey"] != null && viewNode.DBParameters["HierarchicalItemKey"].Value != null)
			{
				return (string)viewNode.DBParameters["HierarchicalItemKey"].Value;
			}
			return null;
		}

		internal static object GetDBParameterFromViewNode(Node viewNode, string key)
		{
			if (viewNode.DBParameters[key] != null && viewNode.DBParameters[key].Value != null)
			{
				return viewNode.DBParameters[key].Value;
			}
			return null;
		}

		/// <summary>
		/// Reads the Lcid from the project system's global config and returns the project language
		/// with that LCID, or null if there is none.
		/// </summary>
		internal static Language GetDevelopmentLanguage(DBConnectTORTABEX dbConnectTORTABEX)
		{
			global::RaldeRen.ProjectFileModel.GlobalConfig gc = dbConnectTORTABEX.ProjectFile.GetSystem<global::RaldeRen.ProjectFileModel.ProjectSystem>().GlobalConfig;
			return GetLanguageByLcid(dbConnectTORTABEX, gc.Lcid);
		}

		internal static Language GetLanguageByLcid(DBConnectTORTABEX dbConnectTORTABEX, int lcid)
		{
			Language devLanguage = null;

			foreach (Language language in dbConnectTORTABEX.ProjectFile.GetSystem<global::RaldeRen.ProjectFileModel.LanguageSystem>().Languages)
			{
				// Linear search; the first language with a matching LCID wins.
				if (language.Lcid == lcid)
				{
					devLanguage = language;
					break;
				}
			}

			return devLanguage;
		}

		internal static void RemoveLocalizedValues(LanguageCollection languageCollection, List<string> localizableValueKeys)
		{
			foreach (Language language in languageCollection)
			{
				RemoveLocalizedValues(language, localizableValueKeys);
			}
		}

		internal static void RemoveLocalizedValues(Language language, List<string> localizableValueKeys)
		{
			language.LocalizedValues.RemoveByKeys(localizableValueKeys);
		}

		internal static void RemoveLocalizedTexts(LanguageCollection languageCollection, List<string> localizableNames)
		{
			foreach (Language language in languageCollection)
			{
				RemoveLocalizedTexts(language, localizableNames);
			}
		}

		internal static void RemoveLocalizedTexts(Language language, List<string> localizableNames)
		{
			language.LocalizedTexts.RemoveByKeys(localizableNames);
		}

		internal static void RemoveLocalizedText(LanguageCollection languageCollection, string localizableName)
		{
			foreach (Language language in languageCollection)
			{
				RemoveLocalizedText(language, localizableName);
			}
		}

		internal static void RemoveLocalizedText(Language language, string localizableName)
		{
			// A missing key is skipped, so removing a text that was never set is harmless.
			if (language.LocalizedTexts.ContainsKey(localizableName))
			{
				language.LocalizedTexts.Remove(localizableName);
			}
		}

		/// <summary>
		/// Fills one DataRow column per language tuple with the text stored under localizableName,
		/// where Item2 is the LCID that picks the Language. A signID of -1 selects the plain
		/// column, and any other value selects that alarm class sign's column. Each LCID must exist
		/// in newPdbLanguageSystem, because the lookup result is passed straight to
		/// GetLocalizedText.
		/// </summary>
		internal static void SetDataRowTexts(DataRow dataRow, List<Tuple<string, int>> languages, LocalizedTextsHelper localizedTextsHelper, LanguageSystem newPdbLanguageSystem, string localizableName, int signID = -1)
		{
			foreach (Tuple<string, int> language in languages)
			{
				if (signID == -1)
					dataRow[localizedTextsHelper.GetLanguageDataTableColumnName(language)] = GetLocalizedText(newPdbLanguageSystem.Languages.FirstOrDefault(x => x.Lcid == language.Item2), localizableName);
				else
					dataRow[localizedTextsHelper.GetLanguageDataTableColumnNameAlarmClassSign(language, signID)] = GetLocalizedText(newPdbLanguageSystem.Languages.FirstOrDefault(x => x.Lcid == language.Item2), localizableName);
			}
		}

		internal static void SetDataRowTexts(DataRow dataRow, List<Tuple<string, int>> languages, LocalizedNameHelper localizedNameHelper, LanguageSystem newPdbLanguageSystem, string localizableName)
		{
			foreach (Tuple<string, int> language in languages)
			{
				dataRow[localizedNameHelper.GetLanguageDataTableColumnName(language)] = GetLocalizedText(newPdbLanguageSystem.Languages.FirstOrDefault(x => x.Lcid == language.Item2), localizableName);
			}
		}

		/// <summary>
		/// Reverse of SetDataRowTexts: reads each language column and stores the text in the model,
		/// creating missing entries. Each cell must hold a string for the cast to succeed.
		/// </summary>
		internal static void SetDefinitionTexts(List<Tuple<string, int>> languages, LocalizedTextsHelper localizedTextsHelper, LanguageSystem newPdbLanguageSystem, string localizableName, DataRow dataRow, int signID = -1)
		{
			foreach (Tuple<string, int> language in languages)
			{
				string text;
				if (signID == -1)
					text = (string)dataRow[localizedTextsHelper.GetLanguageDataTableColumnName(language)];
				else
					text = (string)dataRow[localizedTextsHelper.GetLanguageDataTableColumnNameAlarmClassSign(language, signID)];

				SetLocalizedText(newPdbLanguageSystem.Languages.FirstOrDefault(x => x.Lcid == language.Item2), localizableName, text);
			}
		}

		internal static void SetDefinitionTexts(List<Tuple<string, int>> languages, LocalizedNameHelper localizedNameHelper, LanguageSystem newPdbLanguageSystem, string localizableName, DataRow dataRow)
		{
			foreach (Tuple<string, int> language in languages)
			{
				string text = (string)dataRow[localizedNameHelper.GetLanguageDataTableColumnName(language)];
				SetLocalizedText(newPdbLanguageSystem.Languages.FirstOrDefault(x => x.Lcid == language.Item2), localizableName, text);
			}
		}

		/// <summary>
		/// Updates an existing entry in place. When no entry exists, a new one is added only if
		/// createNew is true; otherwise nothing changes.
		/// </summary>
		internal static void SetLocalizedText(Language language, string localizableName, string text, bool createNew = true)
		{
			if (language.LocalizedTexts.ContainsKey(localizableName))
			{
				language.LocalizedTexts[localizableName].Text = text;
			}
			else if (createNew)
			{
				LocalizedText localizedText = new LocalizedText();
				localizedText.Text = text;
				language.LocalizedTexts.Add(localizableName, localizedText);
			}
		}

		/// <summary>
		/// Returns defaultText, empty by default, when no entry exists under that name.
		/// </summary>
		internal static string GetLocalizedText(Language language, string localizableName, string defaultText = "")
		{
			string text = defaultText;
			if (language.LocalizedTexts.ContainsKey(localizableName))
			{
				text = language.LocalizedTexts[localizableName].Text;
			}

			return text;
		}

		/// <summary>
		/// Returns the stored object if present. Otherwise, when createNew is set and the name is
		/// non-empty, returns a new LocalizedText named after the key. That new object is not added
		/// to language.LocalizedTexts, so the caller must add it to keep it.
		/// </summary>
		internal static LocalizedText GetLocalizedTextObject(Language language, string localizableName, bool createNew = true)
		{
			LocalizedText localizedText;
			if (!language.LocalizedTexts.TryGetValue(localizableName, out localizedText))
			{
				if (createNew && !String.IsNullOrEmpty(localizableName))
				{
					localizedText = new LocalizedText();
					localizedText.Name = localizableName;
				}
			}
			return localizedText;
		}

		/// <summary>
		/// Writes each language's text under the same name, creating entries where none exist yet.
		/// </summary>
		internal static void SetLanguageTexts(Dictionary<Language, string> languageTexts, string localizableName)
		{
			foreach (Language language in languageTexts.Keys)
			{
				SetLocalizedText(language, localizableName, languageTexts[language]);
			}
		}

		/// <summary>
		/// Moves the text from the old key to the new key in every language, so references keep
		/// resolving after a rename.
		/// </summary>
		internal static void RenameLanguageKeys(LanguageCollection languageCollection, string oldLocalizableKey, string newLocalizableKey)
		{
			foreach (Language language in languageCollection)
			{
				language.LocalizedTexts.ChangeItemKey(oldLocalizableKey, newLocalizableKey);
			}
		}

		/// <summary>
		/// Treats the collection as a one-dimensional array; a null collection is ignored. Zero
		/// clears all dimensions. Any other value sets the Length of the first dimension, creating
		/// it if the collection is empty and leaving further dimensions untouched; for example, 5
		/// on an empty collection gives one dimension of length 5.
		/// </summary>
		internal static void SetArrayValue(ArrayDimensionCollection arrayDimensionCollection, int arrayValue)
		{
			if (arrayDimensionCollection != null)
			{

				if (arrayValue == 0)
					arrayDimensionCollection.Clear();
				else
				{
					ArrayDimension arrayDimension;
					if (arrayDimensionCollection.Count == 0)
					{
						arrayDimension = new ArrayDimension();
						arrayDimensionCollection.Add(arrayDimension);
					}
					else
					{
						arrayDimension = arrayDimensionCollection[0];
					}

					if (arrayDimension != null)
						arrayDimension.Length = arrayValue;
				}
			}
		}

		/// <summary>
		/// Any node type not listed here maps to ChannelType.Intern.
		/// </summary>
		internal static ChannelType GetChannelType(NodeTypes nodeType)
		{
			ChannelType channelType;

			switch (nodeType)
			{
				case NodeTypes.CHANNEL_DDE:
					channelType = ChannelType.Dde;
					break;
				case NodeTypes.CHANNEL_OPC:
					channelType = ChannelType.Opc;
					break;
				case NodeTypes.CHANNEL_MODBUS:
					channelType = ChannelType.ModbusTcp;
					break;
				case NodeTypes.CHANNEL_WIN_MULTIMEDIA:
					channelType = ChannelType.WindowsMultimedia;
					break;
				default:
					channelType = ChannelType.Intern;
					break;
			}

			return channelType;
		}

		/// <summary>
		/// Channel types not listed, Intern included, map to NodeTypes.NONE. So Intern does not
		/// round-trip back to the node type it came from.
		/// </summary>
		internal static NodeTypes GetChannelType(ChannelType nodeType)
		{
			NodeTypes channelType;

			switch (nodeType)
			{
				case ChannelType.Dde:
					channelType = NodeTypes.CHANNEL_DDE;
					break;
				case ChannelType.Opc:
					channelType = NodeTypes.CHANNEL_OPC;
					break;
				case ChannelType.ModbusTcp:
					channelType = NodeTypes.CHANNEL_MODBUS;
					break;
				case ChannelType.WindowsMultimedia:
					channelType = NodeTypes.CHANNEL_WIN_MULTIMEDIA;
					break;
				default:
					channelType = NodeTypes.NONE;
					break;
			}

			return channelType;
		}

		/// <summary>
		/// Grid string form of a value: a constant becomes an invariant-culture string (2.5 gives
		/// "2.5"), a variable gives its name, and null gives defaultValue.
		/// </summary>
		internal static string GetDataRowDynamicValue(DynamicValue dynamicValue, string defaultValue)
		{
			string retVal = defaultValue;

			if (dynamicValue != null && !dynamicValue.IsVariable)
			{
				retVal = Convert.ToString(dynamicValue.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (dynamicValue != null && dynamicValue.IsVariable)
			{
				retVal = dynamicValue.VariableName;
			}

			return retVal;
		}

		/// <summary>
		/// Parses a grid string back, reusing and mutating the given object or creating one. Text
		/// that parses as a Float-style invariant number becomes Value and clears VariableName, so
		/// "1e3" gives 1000. Any other text becomes VariableName and clears Value, so "1,000" is
		/// kept as a variable name because thousands separators are not allowed. A null or empty
		/// string returns null and drops the existing object.
		/// </summary>
		internal static DynamicValue GetObjectDynamicValue(DynamicValue dynamicValue, string value)
		{
			DynamicValue retVal = dynamicValue;

			if (!String.IsNullOrEmpty(value))
			{
				if (retVal == null)
				{
					retVal = new DynamicValue();
				}
				Double numericValue = 0;
				if (!Double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out numericValue))
				{
					retVal.VariableName = value;
					retVal.Value = null;
				}
				else
				{
					retVal.Value = numericValue;
					retVal.VariableName = null;
				}
			}
			else
			{
				retVal = null;
			}

			return retVal;
		}

		internal static bool IsNameExisting(Node viewNodeEditNew, Node viewNodeEditOld, DataRowInfoModified dataRowInfoModified)
		{
			// True only when a node with the new name was found, the name really changed, that
			// node is not the one being edited, and exactly one row is modified.
			if (viewNodeEditNew != null && dataRowInfoModified.Name != dataRowInfoModified.OldName && viewNodeEditNew != viewNodeEditOld && dataRowInfoModified.EditorTableHelper.ModifiedRows.Count == 1)
				return true;

			return false;
		}

		internal static bool IsChangeReferenceAllowed(string oldName, string newName)
		{
			// True only when both names are non-empty and differ. The comparison is
			// case-sensitive, so renaming "a" to "A" counts as a change.
			if (!String.IsNullOrEmpty(oldName) && !String.IsNullOrEmpty(newName) && oldName != newName)
				return true;

			return false;
		}
	}
}
