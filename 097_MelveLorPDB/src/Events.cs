using System;

namespace MelveLor.PDB
{
   public delegate void NodeChangedEventHandler(object sender, NodeEventArgs e);
   public delegate void SystemChangedEventHandler(object sender, SystemChangedEventArgs e);
   public delegate void LockStateChangedEventHandler(object sender, LockStateChangedEventArgs e);
   public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);

   /// <summary>
   /// A node of a system was added, changed or is being deleted.
   /// </summary>
   [Serializable]
   public class NodeEventArgs : EventArgs
   {
      public NodeEventArgs(SystemTypes systemType, string key)
      {
         SystemType = systemType;
         Key = key;
      }

      public SystemTypes SystemType { get; private set; }
      public string Key { get; private set; }
   }

   /// <summary>
   /// A system was added to or removed from a project.
   /// </summary>
   [Serializable]
   public class SystemChangedEventArgs : EventArgs
   {
      public SystemChangedEventArgs(SystemTypes systemType)
      {
         SystemType = systemType;
      }

      public SystemTypes SystemType { get; private set; }
   }

   /// <summary>
   /// The data of a node changed.
   /// </summary>
   [Serializable]
   public class DataChangedEventArgs : EventArgs
   {
      public DataChangedEventArgs(string key, SystemTypes systemType, NodeTypes nodeType)
      {
         Key = key;
         SystemType = systemType;
         NodeType = nodeType;
      }

      public string Key { get; private set; }
      public SystemTypes SystemType { get; private set; }
      public NodeTypes NodeType { get; private set; }
   }

   /// <summary>
   /// An editor's write lock on a page changed.
   /// </summary>
   [Serializable]
   public class LockStateChangedEventArgs : EventArgs
   {
      public LockStateChangedEventArgs(string editorKey, bool canWrite)
      {
         EditorKey = editorKey;
         CanWrite = canWrite;
      }

      public string EditorKey { get; private set; }
      public bool CanWrite { get; private set; }
   }
}

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// An entry was added to or removed from a dictionary; key is the entry's key.
   /// </summary>
   public delegate void DictionaryChangedHandler(object sender, object key);
}
