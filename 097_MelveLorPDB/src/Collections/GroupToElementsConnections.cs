using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// Whether one element (a right, a user group...) is connected to the group a row stands for.
   /// </summary>
   [Serializable]
   public class GroupToElementConnection
   {
      private readonly bool _originalConnected;
      private bool _connected;

      // The collection the connection belongs to; it raises Changed when Connected switches.
      [NonSerialized]
      internal GroupToElementsConnections Owner;

      public GroupToElementConnection(string name, int id, bool connected)
      {
         Name = name;
         ID = id;
         Connected = connected;
         _originalConnected = connected;
      }

      public string Name { get; set; }
      public int ID { get; set; }

      public bool Connected
      {
         get { return _connected; }
         set
         {
            if (_connected == value) return;
            _connected = value;
            if (Owner != null) Owner.OnChanged();
         }
      }

      public string Text
      {
         get { return Name; }
      }

      /// <summary>
      /// True when Connected differs from the value the connection was made with.
      /// </summary>
      public bool Changed
      {
         get { return Connected != _originalConnected; }
      }

      public override string ToString()
      {
         return Name;
      }
   }

   /// <summary>
   /// The connections of one group to all elements it may be connected to, as a cell value of an
   /// editor table.
   /// </summary>
   [Serializable]
   public class GroupToElementsConnections : IEnumerable<GroupToElementConnection>
   {
      private readonly List<GroupToElementConnection> _connections = new List<GroupToElementConnection>();

      /// <summary>
      /// Raised when a connection of the collection is switched.
      /// </summary>
      [field: NonSerialized]
      public event EventHandler Changed;

      internal void OnChanged()
      {
         if (Changed != null) Changed(this, EventArgs.Empty);
      }

      [System.Runtime.Serialization.OnDeserialized]
      private void SetOwners(System.Runtime.Serialization.StreamingContext context)
      {
         foreach (GroupToElementConnection connection in _connections) connection.Owner = this;
      }

      public GroupToElementConnection AddConnection(string name, int id, bool connected)
      {
         GroupToElementConnection connection = new GroupToElementConnection(name, id, connected);
         connection.Owner = this;
         _connections.Add(connection);
         return connection;
      }

      public int Count
      {
         get { return _connections.Count; }
      }

      public GroupToElementConnection this[int index]
      {
         get { return _connections[index]; }
      }

      public GroupToElementConnection this[string name]
      {
         get { return _connections.Find(c => c.Name == name); }
      }

      /// <summary>
      /// True when any connection was switched since it was added.
      /// </summary>
      public bool CollectionChanged()
      {
         return _connections.Exists(c => c.Changed);
      }

      /// <summary>
      /// One row per connected element for the connection table (UserGroupID, RightID, Checksum):
      /// the element's ID goes to elementIdColumn, the caller fills the other columns.
      /// </summary>
      public DataTable GenerateScriptAddDataTable(string elementIdColumn)
      {
         DataTable table = new DataTable("TusrConnections");
         table.Columns.Add("UserGroupID", typeof(int));
         table.Columns.Add("RightID", typeof(int));
         table.Columns.Add("Checksum", typeof(string));
         if (!table.Columns.Contains(elementIdColumn)) table.Columns.Add(elementIdColumn, typeof(int));
         foreach (GroupToElementConnection connection in _connections)
         {
            if (!connection.Connected) continue;
            DataRow row = table.NewRow();
            row[elementIdColumn] = connection.ID;
            table.Rows.Add(row);
         }
         return table;
      }

      public IEnumerator<GroupToElementConnection> GetEnumerator()
      {
         return _connections.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      public override string ToString()
      {
         return string.Join(", ", _connections.FindAll(c => c.Connected).ConvertAll(c => c.Name));
      }
   }

   /// <summary>
   /// One data type an item selection may be filtered to: its VT name and value.
   /// </summary>
   [Serializable]
   public class TypeFilter
   {
      public TypeFilter(string text, int value)
      {
         Text = text;
         Value = value;
      }

      public string Text { get; set; }
      public int Value { get; set; }
      public bool Selected { get; set; }

      public override string ToString()
      {
         return Text;
      }
   }

   /// <summary>
   /// The data types an item selection may be filtered to.
   /// </summary>
   [Serializable]
   public class TypeFilterCollection : List<TypeFilter>
   {
   }
}

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// A dictionary that can be stored in a data table cell and copied with it.
   /// </summary>
   [Serializable]
   public class GenericDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>
   {
      public GenericDictionaryBase()
      {
      }

      protected GenericDictionaryBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
         : base(info, context)
      {
      }
   }

   /// <summary>
   /// Configuration values (entry name to value) of a device or component, as a cell value.
   /// </summary>
   [Serializable]
   public class ConfigEntryDictionary : GenericDictionaryBase<string, object>
   {
      public ConfigEntryDictionary()
      {
      }

      /// <summary>
      /// Raised when an entry is set through the indexer.
      /// </summary>
      [field: NonSerialized]
      public event EventHandler Changed;

      public new object this[string key]
      {
         get { return base[key]; }
         set
         {
            base[key] = value;
            if (Changed != null) Changed(this, EventArgs.Empty);
         }
      }

      protected ConfigEntryDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
         : base(info, context)
      {
      }
   }
}
