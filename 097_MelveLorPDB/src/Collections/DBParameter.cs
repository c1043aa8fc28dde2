using System;
using System.Collections;
using System.Collections.Generic;

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// A database value of a node. It remembers the value it was read with, so that a change can be
   /// told and undone.
   /// </summary>
   [Serializable]
   public class DBParameter
   {
      private object _value;

      public DBParameter(object value)
      {
         _value = value;
         OriginalValue = value;
      }

      public DBParameter(object value, object defaultValue)
         : this(value)
      {
         DefaultValue = defaultValue;
      }

      /// <summary>
      /// The value a new entry gets.
      /// </summary>
      public object DefaultValue { get; set; }

      public object Value
      {
         get { return _value; }
         set { _value = value; }
      }

      public object OriginalValue { get; private set; }

      public bool IsChanged
      {
         get { return !Equals(_value, OriginalValue); }
      }

      /// <summary>
      /// The current value becomes the original one.
      /// </summary>
      public void ApplyChanges()
      {
         OriginalValue = _value;
      }

      public void RejectChanges()
      {
         _value = OriginalValue;
      }

      public override string ToString()
      {
         return _value == null ? string.Empty : _value.ToString();
      }
   }

   /// <summary>
   /// The database values of a node by column name; the indexer gives null for an unknown name.
   /// </summary>
   [Serializable]
   public class DBParameterDictionary : IEnumerable
   {
      private readonly Dictionary<string, DBParameter> _parameters = new Dictionary<string, DBParameter>();

      /// <summary>
      /// The prefix under which the names are looked up in the translation between formats.
      /// </summary>
      public string TranslationBaseName { get; set; }

      public DBParameter this[string name]
      {
         get
         {
            DBParameter parameter;
            return name != null && _parameters.TryGetValue(name, out parameter) ? parameter : null;
         }
         set { _parameters[name] = value; }
      }

      public ICollection<string> Keys
      {
         get { return _parameters.Keys; }
      }

      public ICollection<DBParameter> Values
      {
         get { return _parameters.Values; }
      }

      public int Count
      {
         get { return _parameters.Count; }
      }

      /// <summary>
      /// Adds or replaces the value under the name.
      /// </summary>
      public void Add(string name, DBParameter parameter)
      {
         _parameters[name] = parameter;
      }

      public bool Contains(string name)
      {
         return _parameters.ContainsKey(name);
      }

      public void Remove(string name)
      {
         _parameters.Remove(name);
      }

      public void Clear()
      {
         _parameters.Clear();
      }

      public void ApplyChanges()
      {
         foreach (DBParameter parameter in _parameters.Values) parameter.ApplyChanges();
      }

      public void RejectChanges()
      {
         foreach (DBParameter parameter in _parameters.Values) parameter.RejectChanges();
      }

      public IEnumerator GetEnumerator()
      {
         return _parameters.GetEnumerator();
      }
   }
}
