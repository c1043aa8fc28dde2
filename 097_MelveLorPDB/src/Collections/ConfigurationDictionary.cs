using System;
using System.Collections;
using System.Collections.Generic;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// How one column of an editor table is shown and edited.
   /// </summary>
   [Serializable]
   public class ConfigurationEntry
   {
      private EnumerationValueCollection _enumerationValues = new EnumerationValueCollection();

      public ConfigurationEntry()
      {
         FrozenColumnIndex = -1;
      }

      public ConfigurationEntry(string key, FieldType fieldType, string caption, bool visible)
         : this()
      {
         Key = key;
         FieldType = fieldType;
         Caption = caption;
         Visible = visible;
      }

      /// <summary>
      /// The column name.
      /// </summary>
      public string Key { get; set; }
      public string Name { get { return Key; } set { Key = value; } }
      public string Caption { get; set; }
      public FieldType FieldType { get; set; }
      public bool Visible { get; set; }
      public bool Locked { get; set; }

      /// <summary>
      /// The name of the column when rows are copied through the clipboard.
      /// </summary>
      public string ClipboardName { get; set; }

      /// <summary>
      /// The characters a value of this column must not hold.
      /// </summary>
      public string InvalidInputs { get; set; }

      public int FrozenColumnIndex { get; set; }
      public string BitNumberColumn { get; set; }
      public bool ItemAliasCanBeDoubleValue { get; set; }
      public string ParamNames { get; set; }
      public object DefaultValue { get; set; }
      public object Value { get; set; }
      public bool IsChanged { get; set; }

      /// <summary>
      /// The filter of the item selection dialog for item columns, as the studio's dialog takes it.
      /// </summary>
      public object ItemSelectionDialogFilter { get; set; }

      private readonly System.Collections.Generic.List<string> _systemNames = new System.Collections.Generic.List<string>();

      /// <summary>
      /// Names reserved by the system, which a value of this column must not take.
      /// </summary>
      public System.Collections.Generic.IList<string> SystemNames
      {
         get { return _systemNames; }
      }

      public void AddSystemName(string name)
      {
         if (name != null && !_systemNames.Contains(name)) _systemNames.Add(name);
      }

      public bool HasSystemNames
      {
         get { return _systemNames.Count > 0; }
      }

      public bool IsSystemName(string name)
      {
         return name != null && _systemNames.Contains(name);
      }

      /// <summary>
      /// The helper that keeps the column's names unique, as the editor takes it.
      /// </summary>
      public object UniqueNamesHelper { get; set; }

      public EnumerationValueCollection EnumerationValues
      {
         get { return _enumerationValues; }
         set { _enumerationValues = value ?? new EnumerationValueCollection(); }
      }
   }

   /// <summary>
   /// The configuration entries of an editor table by column name. Captions of visible entries are
   /// looked up by their text key in the system's resource texts.
   /// </summary>
   [Serializable]
   public class ConfigurationDictionary : IEnumerable
   {
      [NonSerialized]
      private readonly ResourceHelper _resTexts;
      private readonly Dictionary<string, ConfigurationEntry> _entries = new Dictionary<string, ConfigurationEntry>();
      private readonly List<string> _order = new List<string>();

      public ConfigurationDictionary()
      {
      }

      public ConfigurationDictionary(ResourceHelper resTexts)
      {
         _resTexts = resTexts;
      }

      public ConfigurationEntry this[string key]
      {
         get
         {
            ConfigurationEntry entry;
            return key != null && _entries.TryGetValue(key, out entry) ? entry : null;
         }
         set { Add(key, value); }
      }

      /// <summary>
      /// The entries in the order they were added.
      /// </summary>
      public ICollection<ConfigurationEntry> Values
      {
         get { return _order.ConvertAll(k => _entries[k]); }
      }

      public ICollection<string> Keys
      {
         get { return _order.AsReadOnly(); }
      }

      public int Count
      {
         get { return _entries.Count; }
      }

      public bool HasChanges
      {
         get
         {
            foreach (ConfigurationEntry entry in _entries.Values) if (entry.IsChanged) return true;
            return false;
         }
      }

      public void Add(string key, ConfigurationEntry entry)
      {
         if (!_entries.ContainsKey(key)) _order.Add(key);
         entry.Key = key;
         _entries[key] = entry;
      }

      /// <summary>
      /// Adds the entry under its own key.
      /// </summary>
      public void Add(ConfigurationEntry entry)
      {
         Add(entry.Key, entry);
      }

      public bool Contains(string key)
      {
         return _entries.ContainsKey(key);
      }

      public void Remove(string key)
      {
         _entries.Remove(key);
         _order.Remove(key);
      }

      public ConfigurationEntry AddVisibleConfigurationEntry(string key, FieldType fieldType, string textKey)
      {
         string caption = _resTexts != null && textKey != null ? _resTexts.GetText(textKey) : textKey;
         ConfigurationEntry entry = new ConfigurationEntry(key, fieldType, caption ?? key, true);
         if (textKey != null) entry.ClipboardName = _resTexts != null ? _resTexts.GetClipboardName(textKey) : textKey;
         Add(key, entry);
         return entry;
      }

      public ConfigurationEntry AddVisibleConfigurationEntry(string key, FieldType fieldType)
      {
         return AddVisibleConfigurationEntry(key, fieldType, null);
      }

      public ConfigurationEntry AddInvisibleConfigurationEntry(string key, FieldType fieldType, string textKey)
      {
         ConfigurationEntry entry = AddVisibleConfigurationEntry(key, fieldType, textKey);
         entry.Visible = false;
         return entry;
      }

      public ConfigurationEntry AddInvisibleConfigurationEntry(string key, FieldType fieldType)
      {
         return AddInvisibleConfigurationEntry(key, fieldType, null);
      }

      public ConfigurationEntry AddInvisibleConfigurationEntry(string key, string textKey)
      {
         return AddInvisibleConfigurationEntry(key, FieldType.String, textKey);
      }

      public ConfigurationEntry AddVisibleConfigurationEntry(string key, string textKey)
      {
         return AddVisibleConfigurationEntry(key, FieldType.String, textKey);
      }

      public ConfigurationEntry AddInvisibleConfigurationEntry(string key)
      {
         return AddInvisibleConfigurationEntry(key, FieldType.String, null);
      }

      /// <summary>
      /// A visible text column of one language; a key "L&lt;lcid&gt;" gets the language's name as
      /// caption.
      /// </summary>
      public ConfigurationEntry AddLanguageConfigurationEntry(string key)
      {
         string caption = key;
         int lcid;
         if (key != null && key.Length > 1 && key[0] == 'L' && int.TryParse(key.Substring(1), out lcid))
         {
            try
            {
               caption = System.Globalization.CultureInfo.GetCultureInfo(lcid).DisplayName;
            }
            catch (System.Globalization.CultureNotFoundException)
            {
            }
         }
         ConfigurationEntry entry = new ConfigurationEntry(key, FieldType.String, caption, true);
         Add(key, entry);
         return entry;
      }

      public ConfigurationEntry AddLanguageConfigurationEntry(int lcid)
      {
         return AddLanguageConfigurationEntry("L" + lcid);
      }

      public IEnumerator GetEnumerator()
      {
         return Values.GetEnumerator();
      }
   }
}
