using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// One state of a multiplexer or item adaptor: its switch name (or value) and the channels it
   /// deactivates.
   /// </summary>
   [Serializable]
   public class State
   {
      internal State(DataRow row, StateCollection owner)
      {
         Row = row;
         Owner = owner;
      }

      internal DataRow Row { get; private set; }

      // The collection the state belongs to; it raises Changed when the state is edited.
      internal StateCollection Owner { get; private set; }

      public int ID
      {
         get { return (int)Row["ID"]; }
      }

      public string Name
      {
         get { return (string)Row["Name"]; }
         set
         {
            Row["Name"] = value;
            Owner.OnChanged();
         }
      }

      /// <summary>
      /// The names of the channels the state deactivates (DeactivatedChannelsString, separated by ';').
      /// </summary>
      public string[] DeactivatedChannels
      {
         get { return DeactivatedChannelsString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries); }
      }

      public void AddChannel(string channel)
      {
         List<string> channels = new List<string>(DeactivatedChannels);
         if (channels.Contains(channel)) return;
         channels.Add(channel);
         DeactivatedChannelsString = string.Join(";", channels.ToArray());
         Owner.OnChanged();
      }

      public void RemoveChannel(string channel)
      {
         List<string> channels = new List<string>(DeactivatedChannels);
         if (!channels.Remove(channel)) return;
         DeactivatedChannelsString = string.Join(";", channels.ToArray());
         Owner.OnChanged();
      }

      public void ClearChannels()
      {
         if (DeactivatedChannelsString.Length == 0) return;
         DeactivatedChannelsString = string.Empty;
         Owner.OnChanged();
      }

      public string DeactivatedChannelsString
      {
         get { return Row["DeactivatedChannels"] as string ?? string.Empty; }
         set { Row["DeactivatedChannels"] = value ?? string.Empty; }
      }

      public bool IsChanged
      {
         get { return Row.RowState != DataRowState.Unchanged; }
      }

      public override string ToString()
      {
         return Name;
      }
   }

   /// <summary>
   /// The states of one multiplexer or item adaptor, as a cell value of an editor table. It keeps
   /// the added and removed states until ClearDeletedStates, so that the data layer can write them.
   /// </summary>
   [Serializable]
   public partial class StateCollection : IEnumerable<State>
   {
      /// <summary>
      /// Which column the changed states give their name in: Switch or Value; Added gives both
      /// kinds of change (added and deleted rows) under the column StateSwitchName.
      /// </summary>
      public enum StateType
      {
         Switch,
         Value,
         Added,
         SingleStates = Value,
         // The XAML data layer's name for the states of a library (adaptor) item: their changes
         // carry the Value column, as the layer reads them.
         Library = Value
      }

      private readonly DataTable _table = new DataTable("States");

      /// <summary>
      /// Raised when the editor adds, removes, renames or changes a state.
      /// </summary>
      [field: NonSerialized]
      public event EventHandler Changed;

      internal void OnChanged()
      {
         if (Changed != null) Changed(this, EventArgs.Empty);
      }

      public StateCollection(int parentID)
      {
         ParentID = parentID;
         _table.Columns.Add("ID", typeof(int));
         _table.Columns.Add("Name", typeof(string));
         _table.Columns.Add("DeactivatedChannels", typeof(string));
         _table.PrimaryKey = new[] { _table.Columns["Name"] };
         _table.AcceptChanges();
      }

      /// <summary>
      /// The ID of the multiplexer or adaptor the states belong to.
      /// </summary>
      public int ParentID { get; private set; }

      /// <summary>
      /// The state with the name (not removed); null when there is none.
      /// </summary>
      public State this[string name]
      {
         get
         {
            DataRow row = _table.Rows.Find(name);
            return row == null || row.RowState == DataRowState.Deleted ? null : new State(row, this);
         }
      }

      public int Count
      {
         get
         {
            int count = 0;
            foreach (DataRow row in _table.Rows) if (row.RowState != DataRowState.Deleted) count++;
            return count;
         }
      }

      /// <summary>
      /// Adds a state read from the project (unchanged).
      /// </summary>
      public State Add(int id, string name, string deactivatedChannels)
      {
         DataRow row = _table.Rows.Find(name);
         if (row != null && row.RowState == DataRowState.Deleted) row.RejectChanges();
         if (row == null)
         {
            row = _table.Rows.Add(id, name, deactivatedChannels ?? string.Empty);
            row.AcceptChanges();
         }
         return new State(row, this);
      }

      /// <summary>
      /// Adds a new state the editor made (added).
      /// </summary>
      public State Add(string name)
      {
         DataRow row = _table.Rows.Find(name);
         if (row == null) row = _table.Rows.Add(0, name, string.Empty);
         OnChanged();
         return new State(row, this);
      }

      /// <summary>
      /// Adds a new state under the first free name State1, State2, ...
      /// </summary>
      public State NewState()
      {
         int number = 1;
         while (_table.Rows.Find("State" + number) != null) number++;
         return Add("State" + number);
      }

      public void Remove(State state)
      {
         if (state != null && state.Row.RowState != DataRowState.Deleted)
         {
            state.Row.Delete();
            OnChanged();
         }
      }

      public void Remove(string name)
      {
         Remove(this[name]);
      }

      public bool Contains(string name)
      {
         return this[name] != null;
      }

      /// <summary>
      /// Forgets the removed states: they were written.
      /// </summary>
      public void ClearDeletedStates()
      {
         foreach (DataRow row in new List<DataRow>(_table.Select(null, null, DataViewRowState.Deleted))) row.AcceptChanges();
      }

      /// <summary>
      /// The states added or removed since read, as rows (ID, name column, DeactivatedChannels) in
      /// that row state; null when there is none.
      /// </summary>
      public DataTable GetChanges(StateType type, DataRowState rowState)
      {
         DataTable changes = _table.GetChanges(rowState);
         if (changes == null) return null;
         changes.PrimaryKey = null;
         changes.Columns["Name"].ColumnName = type == StateType.Value ? "Value" : type == StateType.Switch ? "Switch" : "StateSwitchName";
         return changes;
      }

      public DataTable GetChanges(StateType type)
      {
         return GetChanges(type, DataRowState.Added | DataRowState.Deleted);
      }

      public State[] ToArray()
      {
         return new List<State>(this).ToArray();
      }

      public IEnumerator<State> GetEnumerator()
      {
         foreach (DataRow row in _table.Rows)
         {
            if (row.RowState != DataRowState.Deleted) yield return new State(row, this);
         }
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }

   /// <summary>
   /// The states of one multiplexer or adaptor offered in a configuration, with the active one.
   /// </summary>
   [Serializable]
   public class ConfigStateEntry
   {
      private readonly string _originalActiveState;

      public ConfigStateEntry(string name, string[] states, string activeState)
      {
         Name = name;
         States = states ?? new string[0];
         ActiveState = activeState;
         _originalActiveState = activeState;
      }

      public string Name { get; private set; }
      public string[] States { get; private set; }
      private string _activeState;

      /// <summary>
      /// Raised when the active state is switched.
      /// </summary>
      [field: NonSerialized]
      public event EventHandler Changed;

      public string ActiveState
      {
         get { return _activeState; }
         set
         {
            if (_activeState == value) return;
            _activeState = value;
            if (Changed != null) Changed(this, EventArgs.Empty);
         }
      }

      public string[] AvailableStates
      {
         get { return States; }
      }

      public bool IsChanged
      {
         get { return ActiveState != _originalActiveState; }
      }

      public override string ToString()
      {
         return Name;
      }
   }
}
