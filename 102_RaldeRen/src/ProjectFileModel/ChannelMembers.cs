/*
 * Supplies the extra members that the XAML data layer reads and writes. Most are plain stored
 * settings. Some map the earlier model's names onto this model's state: CommunicationEnabled onto
 * Enabled, and SendToDevice and SendOnExit onto single flags of DefaultMode.
 * StructureMemberCollection also exposes a dictionary view whose key is always each member's Name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    // Members of the data access classes that the XAML data layer of the project database (098)
    // reads and writes: the earlier model's names beside this model's.

    public partial class Channel
    {
        /// <summary>Separator of the hierarchical names the channel's browser shows (a dot unless set).</summary>
        public string BrowseSeparator { get; set; } = ".";
        public string Browser { get; set; }
        public string BrowserConfig { get; set; }
        public string BrowserProperties { get; set; }
        public string VariableImportConfig { get; set; }

        /// <summary>The earlier model's name of <see cref="Enabled"/>.</summary>
        public bool CommunicationEnabled
        {
            // Both names read and write the same Enabled value, so a change through either one
            // shows in the other.
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }
    }

    public partial class OPCChannelConfig
    {
        public bool CreateOPCItems { get; set; }
        public bool IgnoreBadQualityValues { get; set; }
        public bool NoInitValues { get; set; }
        public bool NoShutdown { get; set; }
        public bool OPCCallback10 { get; set; }
        public bool OPCRestart { get; set; }
        public bool ReReadItems { get; set; }
        public bool ReadFromDevice { get; set; }
        public bool StaticItems { get; set; }
        public OPCStructureAccess StructureAccess { get; set; }
        public bool UnicodeStrings { get; set; }
        public bool WriteSingleFieldElements { get; set; }
    }

    public partial class RaldeRenDriverChannelConfig
    {
        public bool IgnoreBadQualityValues { get; set; }
    }

    public partial class Variable
    {
        public OpcUaAccessMode OpcUaAccess { get; set; }
        public bool WriteThru { get; set; }

        /// <summary>The default value is written to the device (<see cref="DefaultMode.WriteValueToPLC"/>).</summary>
        public bool SendToDevice
        {
            // Tests only this one flag, so other bits set in DefaultMode do not affect the result.
            get { return this.DefaultMode.HasFlag(DefaultMode.WriteValueToPLC); }
            set { this.SetDefaultMode(DefaultMode.WriteValueToPLC, value); }
        }

        /// <summary>The default value is used when the server stops (<see cref="DefaultMode.UseDefaulValuetOnStop"/>).</summary>
        public bool SendOnExit
        {
            get { return this.DefaultMode.HasFlag(DefaultMode.UseDefaulValuetOnStop); }
            set { this.SetDefaultMode(DefaultMode.UseDefaulValuetOnStop, value); }
        }

        private void SetDefaultMode(DefaultMode flag, bool on)
        {
            // OR sets the flag and AND with its complement clears it; every other flag keeps its
            // state. If both WriteValueToPLC and UseDefaulValuetOnStop are set, setting
            // SendToDevice to false leaves only UseDefaulValuetOnStop.
            this.DefaultMode = on ? this.DefaultMode | flag : this.DefaultMode & ~flag;
        }
    }

    public partial class VariableCollection
    {
        public ICollection<Variable> Values
        {
            // Goes through the IDictionary<string, Variable> view of the collection to reach its
            // Values.
            get { return ((IDictionary<string, Variable>)this).Values; }
        }
    }

    public partial class VariableGroup
    {
        /// <summary>The OPC object whose state activates the group (activation mode OPCObjectConditional).</summary>
        public string ActivationName { get; set; }
    }

    public partial class VariableConfig
    {
        public bool AsyncCommunicationStart { get; set; }
        public int AutoReconnectTime { get; set; }
        public int Cycle { get; set; }
        public int Idle { get; set; }
        public bool LocalOpcFunctioncallsWithTimeout { get; set; }
        public int MaxWriteEntries { get; set; }
        public bool OneThreadPerClient { get; set; }
        public int OpcConnectTimeout { get; set; }
        public int OpcRunningTimeout { get; set; }
        public bool ReadAllItemsOnStartUp { get; set; }
        public int RpcTimeout { get; set; }
        public int WaitForDeviceEvent { get; set; }
        public int WatchdogTimeout { get; set; }
    }

    /// <summary>
    /// The members of a structure also as a dictionary by name, as the earlier model kept them.
    /// </summary>
    public partial class StructureMemberCollection : IDictionary<string, StructureMember>
    {
        /// <summary>
        /// The class can be enumerated both as StructureMember and as key/value pairs, so typing
        /// this as IEnumerable&lt;StructureMember&gt; tells LINQ and foreach which sequence to use.
        /// </summary>
        private IEnumerable<StructureMember> AsMembers() => this;

        public bool ContainsKey(string key) => this.Contains(key);

        /// <summary>
        /// The member is renamed to the key before it is added, so a key and its Name never
        /// disagree: Add("Speed", a member named Velocity) stores it as Speed.
        /// </summary>
        public void Add(string key, StructureMember value)
        {
            if (value.Name != key)
            {
                value.Name = key;
            }
            this.Add(value);
        }

        /// <summary>
        /// An unknown key returns false without throwing.
        /// </summary>
        public bool Remove(string key)
        {
            StructureMember member = this.GetValueOrDefault(key);
            return member != null && this.Remove(member);
        }

        /// <summary>
        /// Keys and Values are copies made with ToList; later changes to the collection do not
        /// appear in them, and editing the lists does not change the collection.
        /// </summary>
        public ICollection<string> Keys => this.AsMembers().Select(m => m.Name).ToList();

        public ICollection<StructureMember> Values => this.AsMembers().ToList();

        /// <summary>
        /// Iterates a copy, so the action may add or remove members without disturbing the loop.
        /// </summary>
        public void ForEach(Action<StructureMember> invokeWithElement)
        {
            foreach (StructureMember member in this.AsMembers().ToList())
            {
                invokeWithElement(member);
            }
        }

        /// <summary>Renames the member; the collection keeps its key in step.</summary>
        public bool ChangeItemKey(string key, string newKey)
        {
            StructureMember member;
            // Fails when key is absent or newKey is already used: with members A and B,
            // ChangeItemKey("A", "B") returns false and changes nothing.
            if (!this.TryGetValue(key, out member) || this.Contains(newKey))
            {
                return false;
            }
            member.Name = newKey;
            return true;
        }

        StructureMember IDictionary<string, StructureMember>.this[string key]
        {
            get { return this[key]; }
            // Setting removes any member under the key and then adds the value, which Add renames
            // to the key; setting an absent key just adds.
            set { this.Remove(key); this.Add(key, value); }
        }

        void ICollection<KeyValuePair<string, StructureMember>>.Add(KeyValuePair<string, StructureMember> item) => this.Add(item.Key, item.Value);

        /// <summary>
        /// Requires the same name and the very same object, not just an equal one.
        /// </summary>
        bool ICollection<KeyValuePair<string, StructureMember>>.Contains(KeyValuePair<string, StructureMember> item) => this.Contains(item.Key) && ReferenceEquals(this[item.Key], item.Value);

        void ICollection<KeyValuePair<string, StructureMember>>.CopyTo(KeyValuePair<string, StructureMember>[] array, int arrayIndex)
        {
            foreach (StructureMember member in this)
            {
                array[arrayIndex++] = new KeyValuePair<string, StructureMember>(member.Name, member);
            }
        }

        /// <summary>
        /// Goes by the key alone, so whatever member currently has that name is removed, even if it
        /// is not item.Value.
        /// </summary>
        bool ICollection<KeyValuePair<string, StructureMember>>.Remove(KeyValuePair<string, StructureMember> item) => this.Remove(item.Key);

        bool ICollection<KeyValuePair<string, StructureMember>>.IsReadOnly => false;

        IEnumerator<KeyValuePair<string, StructureMember>> IEnumerable<KeyValuePair<string, StructureMember>>.GetEnumerator()
        {
            // The pairs are gathered into a list first, so changing the collection during this
            // enumeration does not disturb it.
            return this.AsMembers().Select(m => new KeyValuePair<string, StructureMember>(m.Name, m)).ToList().GetEnumerator();
        }
    }
}
