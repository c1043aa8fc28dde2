using System;
using System.Collections.Generic;

namespace MelveLor.PDB
{
   /// <summary>
   /// The names a column holds across a table, so that an editor can tell whether a new name is
   /// still free. Names compare without case.
   /// </summary>
   [Serializable]
   public class UniqueNamesHelper
   {
      private readonly Dictionary<string, object> _names = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

      public UniqueNamesHelper(string columnName, string clipboardName)
      {
         ColumnName = columnName;
         ClipboardName = clipboardName;
      }

      public string ColumnName { get; private set; }
      public string ClipboardName { get; private set; }

      /// <summary>
      /// The names held, each with the tag it was added with.
      /// </summary>
      public IDictionary<string, object> Names
      {
         get { return _names; }
      }

      /// <summary>
      /// Adds the name; false when it is empty or already held.
      /// </summary>
      public bool TryToAdd(string name, object tag = null)
      {
         if (string.IsNullOrEmpty(name) || _names.ContainsKey(name)) return false;
         _names.Add(name, tag);
         return true;
      }

      public bool TryToRemove(string name)
      {
         return !string.IsNullOrEmpty(name) && _names.Remove(name);
      }

      public bool Contains(string name)
      {
         return !string.IsNullOrEmpty(name) && _names.ContainsKey(name);
      }

      public void Clear()
      {
         _names.Clear();
      }
   }
}
