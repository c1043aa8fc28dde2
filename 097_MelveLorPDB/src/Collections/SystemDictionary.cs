using System;
using System.Collections;
using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// Diese Klasse machte die Verwaltung der Systeme.
   /// Es handelt sich um eine von DictionaryBase abgeleitete Klasse,
   /// welche auch die Events bietet einen neuen Eintrag bzw. die Löschung
   /// von einem oder allen Einträgen zu beachten. Es werden drei Events 
   /// bereitgestellt (vorgangsbezogen):
   /// <see cref="SystemAdded"/>, <see cref="SystemRemove"/>, <see cref="ClearAllSystems"/>
   /// </summary>

   public class SystemDictionary : DictionaryBase
   {
      #region	" Constructor "

      public SystemDictionary()
      {
         
      }

      #endregion

      #region	" Events "

      public event DictionaryChangedHandler SystemAdded;
      public event DictionaryChangedHandler SystemRemove;
      public event EventHandler ClearAllSystems;

      #endregion

      #region Member

      /// <summary>
      /// Returns null for a missing key through the non-generic dictionary; the setter adds or
      /// replaces without raising SystemAdded.
      /// </summary>
      public ISystem this[ SystemTypes key ]
      {
         get { return (ISystem)Dictionary[ key ]; }
         set { Dictionary[ key ] = value; }
      }

      public ICollection Keys 
      { 
      get { return Dictionary.Keys; } 
      }
      
      public ICollection Values
      { 
         get { return Dictionary.Values; } 
      }

      #endregion

      #region	 " Public Methods "

      public void Add( SystemTypes key, ISystem value )
      { 
         // Throws on a duplicate key, since Add on the underlying Hashtable does.
         Dictionary.Add( key, value );
      }

      public bool Contains( SystemTypes key )
      { 
         return Dictionary.Contains( key ); 
      }

      public void Remove( SystemTypes key)
      { 
         Dictionary.Remove( key ); 
      }

      #endregion

      #region " Protected Methods "

      /// <summary>
      /// Fires after the entry is stored, so handlers can already read it from the dictionary.
      /// </summary>
      protected override void OnInsertComplete( object key, object value )
      {
         // Event auslösen
         if (SystemAdded != null) SystemAdded(this, key);
      }

      /// <summary>
      /// Fires before removal, while the entry is still present; Remove of a missing key does not
      /// reach this.
      /// </summary>
      protected override void OnRemove( object key, object value )
      {
         // Event auslösen
         if (SystemRemove != null) SystemRemove(this, key);
      }

      /// <summary>
      /// Fires before the entries are cleared, with no per-system SystemRemove events.
      /// </summary>
      protected override void OnClear()
      {
         // Event auslösen
         if (ClearAllSystems != null)	ClearAllSystems(this, EventArgs.Empty);
      }

      #endregion

   }
}
