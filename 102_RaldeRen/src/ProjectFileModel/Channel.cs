/*
 * Models the variable system of a project: channels with their per-kind settings and variables,
 * variable groups, unit classes, structures, multiplexers, variable adaptors and their
 * collections. Each child collection is created on first read of its property, with the owning
 * object as parent, so nothing is allocated for parts a project never touches. Renamable items
 * read their current name through GetName before storing the new one, then hand the old name to
 * NameHasChanged. GetName gives each item its name in the tree: usually the Name property, but the
 * runtime type name for channel settings, the switch id for units and the state name for per-item
 * states.
 */
using System;
using System.Globalization;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel
{
    public partial class ChannelCollection : HierarchicalCollection<VariableSystem, Channel>
    {
        /// <summary>
        /// Internal, so only the variable system creates the collection of its channels; the name
        /// "Channels" is passed to the base collection.
        /// </summary>
        internal ChannelCollection(VariableSystem parent)
            : base(parent, "Channels")
        {
        }
    }

    /// <summary>
    /// A data channel (internal, OPC, OPC UA or driver) with its variables.
    /// </summary>
    public partial class Channel : ItemDefinitionBase<VariableSystem>
    {
        private string name;
        private ChannelConfigCollection channelConfigs;
        private VariableCollection variables;

        /// <summary>
        /// New channels start enabled; other members keep their type defaults, so ChannelType is
        /// the enum's zero value until set.
        /// </summary>
        public Channel()
        {
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            // The old name must be read before the field is overwritten; swapping these steps
            // would pass the new name as the old one to NameHasChanged.
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public string DeviceId { get; set; }
        public ChannelType ChannelType { get; set; }
        public string DeviceUrl { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }

        public ChannelConfigCollection ChannelConfigs
        {
            // Created lazily with this channel as parent; a channel that never reads the property
            // keeps the field null.
            get { return this.channelConfigs ?? (this.channelConfigs = new ChannelConfigCollection(this)); }
        }

        /// <summary>
        /// Variables keyed by their dotted full name within the channel.
        /// </summary>
        public VariableCollection Variables
        {
            // The same lazy pattern; this collection is a node collection, so the dotted parts of
            // a variable's full name become nodes under the channel.
            get { return this.variables ?? (this.variables = new VariableCollection(this)); }
        }

        /// <summary>
        /// The channel's tree name is the Name property; until Name is set it is null.
        /// </summary>
        public override string GetName() => Name;
    }

    public partial class ChannelConfigCollection : HierarchicalCollection<Channel, ChannelConfigBase>
    {
        /// <summary>
        /// Passes the channel as parent and the name "ChannelConfigs" to the base collection.
        /// </summary>
        internal ChannelConfigCollection(Channel parent)
            : base(parent, "ChannelConfigs")
        {
        }
    }

    /// <summary>
    /// Settings of one channel kind; one of each kind per channel, keyed by its type name.
    /// </summary>
    public abstract partial class ChannelConfigBase : ParameterlessItemDefinitionBase<Channel>
    {
        /// <summary>
        /// Uses the runtime type, not a stored name. An OPCUAChannelConfig is named
        /// "OPCUAChannelConfig", so a second instance of the same class gets the same name as the
        /// first, and renaming is not possible.
        /// </summary>
        public override string GetName() => this.GetType().Name;
    }

    public partial class OPCChannelConfig : ChannelConfigBase
    {
        public bool ManageOpcConfig { get; set; }
    }

    public partial class OPCUAChannelConfig : ChannelConfigBase
    {
        public Encryption Encryption { get; set; }
        public OpcUASecurityEncryptionOption SecurityAndEncryptionOption { get; set; }
        public bool SampleInactiveOPCItems { get; set; }
        public MessageSecurityMode Security { get; set; }
        public string ServerCertificate { get; set; }
    }

    public partial class RaldeRenDriverChannelConfig : ChannelConfigBase
    {
        /// <summary>
        /// The driver's own configuration as XML text.
        /// </summary>
        public string Configuration { get; set; }
    }

    public partial class VariableCollection : HierarchicalNodeCollection<Channel, Node, Variable>
    {
        /// <summary>
        /// Parameterless form with a null parent, for a variable collection that does not yet
        /// belong to a channel.
        /// </summary>
        public VariableCollection()
            : base(null, "Variables")
        {
        }

        /// <summary>
        /// Form used by Channel.Variables, which passes the owning channel.
        /// </summary>
        public VariableCollection(Channel parent)
            : base(parent, "Variables")
        {
        }
    }

    /// <summary>
    /// A process variable of a channel. The dots of its full name are the nodes of the channel's
    /// variable tree.
    /// </summary>
    public partial class Variable : TreeItemBase<Channel>, IEditAttachedParameters
    {
        /// <summary>
        /// Created on first use by AttachedParameters, which passes the variable as the
        /// collection's parent.
        /// </summary>
        private ParameterCollection attachedParameters;
        private ArrayDimensionCollection arrayDimensions;

        /// <summary>
        /// New variables start enabled and readable and writable; DataType and StringLength keep
        /// their type defaults.
        /// </summary>
        public Variable()
        {
            this.Enabled = true;
            this.AccessRight = AccessRight.ReadWrite;
        }

        public string PLCAddress { get; set; }
        public string AccessPath { get; set; }
        public string VariableStructureName { get; set; }
        public VariableDataType DataType { get; set; }
        public int StringLength { get; set; }
        public bool Enabled { get; set; }
        public string UnitClassDisplayName { get; set; }
        public string UnitClassProcessName { get; set; }
        public string MaximumValue { get; set; }
        public string MinimumValue { get; set; }
        public AccessRight AccessRight { get; set; }
        public string GroupName { get; set; }
        public string DefaultValue { get; set; }
        public string Comment { get; set; }

        /// <summary>
        /// The dimension list is a plain list with no parent, created empty on first read; an empty
        /// list means a scalar variable.
        /// </summary>
        public ArrayDimensionCollection ArrayDimensions
        {
            get { return this.arrayDimensions ?? (this.arrayDimensions = new ArrayDimensionCollection()); }
        }

        public ParameterCollection AttachedParameters
        {
            // The collection is built with this variable as its owner, so parameters added here
            // belong to the variable.
            get { return this.attachedParameters ?? (this.attachedParameters = new ParameterCollection(this)); }
        }

        /// <summary>
        /// Returns the same instance as GetParameters, so a parameter added through the editing
        /// interface shows up at once in what GetParameters enumerates.
        /// </summary>
        public ParameterCollection GetEditableParameters() => this.AttachedParameters;

        /// <summary>
        /// The variable's parameters are exactly its attached parameters; nothing else is merged
        /// in.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IParameter> GetParameters() => this.AttachedParameters;

        /// <summary>
        /// "@ItemSystem.Variables." + channel name + "." + full name within the channel.
        /// </summary>
        public string LocalizableName => "@ItemSystem.Variables." + this.Parent?.Name + "." + this.Key;

        public string NameTextId => this.GetProjectFile().GetServerTextId(this.LocalizableName);
    }

    public partial class VariableGroupCollection : HierarchicalCollection<VariableSystem, VariableGroup>
    {
        /// <summary>
        /// Passes the variable system as parent and the name "VariableGroups" to the base
        /// collection.
        /// </summary>
        internal VariableGroupCollection(VariableSystem parent)
            : base(parent, "VariableGroups")
        {
        }
    }

    /// <summary>
    /// Update settings shared by the variables that name this group.
    /// </summary>
    public partial class VariableGroup : ItemDefinitionBase<VariableSystem>
    {
        private string name;

        /// <summary>
        /// New groups start enabled, with asynchronous reads and an update rate of 250;
        /// asynchronous writes and the deadband stay off or zero until set.
        /// </summary>
        public VariableGroup()
        {
            this.Enabled = true;
            this.AsyncRead = true;
            this.UpdateRate = 250;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public VariableGroupActivationMode ActivationMode { get; set; }
        /// <summary>
        /// A variable's full name; the variable system does not check it against any channel.
        /// </summary>
        public string ControlVariableFullName { get; set; }
        public bool AsyncRead { get; set; }
        public bool AsyncWrite { get; set; }
        public double PercentDeadband { get; set; }
        public int TimeBias { get; set; }
        public int UpdateRate { get; set; }
        public bool Enabled { get; set; }

        public override string GetName() => Name;
    }

    /// <summary>
    /// Conversion of a variable's value into units, switched by a variable or by the language.
    /// </summary>
    public partial class UnitClass : ItemDefinitionBase<VariableSystem>
    {
        private string name;
        private UnitCollection units;

        public string Name
        {
            get { return this.name; }
            // Same order as the other setters: capture the old name, store the new one, then
            // report the rename.
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        /// <summary>
        /// Position in the unit classes of the system; set by the collection.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Chooses how Switch is read, as a variable full name or as a language id.
        /// </summary>
        public UnitSwitchType SwitchType { get; set; }

        /// <summary>
        /// Variable full name or language id that selects the unit.
        /// </summary>
        public string Switch { get; set; }

        public UnitCollection Units
        {
            get { return this.units ?? (this.units = new UnitCollection(this)); }
        }

        public override string GetName() => Name;
    }

    public partial class UnitCollection : HierarchicalCollection<UnitClass, Unit>
    {
        internal UnitCollection(UnitClass parent)
            : base(parent, "Units")
        {
        }
    }

    /// <summary>
    /// One unit of a unit class: the linear map through (X1, Y1) and (X2, Y2), keyed by SwitchId.
    /// </summary>
    public partial class Unit : ParameterlessItemDefinitionBase<UnitClass>
    {
        /// <summary>
        /// Also the unit's name within its class, through GetName below.
        /// </summary>
        public int SwitchId { get; set; }
        public int DecimalPoint { get; set; }
        public string UnitText { get; set; }
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }

        /// <summary>
        /// Formats with the invariant culture so the name does not depend on the machine's
        /// settings; SwitchId 12 gives "12", and -3 gives "-3" on every culture.
        /// </summary>
        public override string GetName() => SwitchId.ToString(CultureInfo.InvariantCulture);
    }

    public partial class StructureCollection : HierarchicalCollection<VariableSystem, Structure>
    {
        /// <summary>
        /// The member is Structures, but the name passed to the base collection is
        /// "StructureDefinitions".
        /// </summary>
        internal StructureCollection(VariableSystem parent)
            : base(parent, "StructureDefinitions")
        {
        }
    }

    public partial class Structure : ItemDefinitionBase<VariableSystem>
    {
        private string name;
        private StructureMemberCollection members;

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        /// <summary>
        /// A plain flag stored with the structure; no code shown here reads it.
        /// </summary>
        public bool OrderByOffset { get; set; }

        public StructureMemberCollection Members
        {
            get { return this.members ?? (this.members = new StructureMemberCollection(this)); }
        }

        public override string GetName() => Name;
    }

    public partial class StructureMemberCollection : HierarchicalCollection<Structure, StructureMember>
    {
        /// <summary>
        /// Passes the structure as parent and the name "Members" to the base collection.
        /// </summary>
        internal StructureMemberCollection(Structure parent)
            : base(parent, "Members")
        {
        }
    }

    public partial class StructureMember : ItemDefinitionBase<Structure>
    {
        private string name;
        private ArrayDimensionCollection arrayDimensions;

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        /// <summary>
        /// Names another structure when the member is itself structured, as
        /// Variable.VariableStructureName does for a variable.
        /// </summary>
        public string VariableStructureName { get; set; }
        public VariableDataType DataType { get; set; }
        public int StringLength { get; set; }
        public string UnitClassDisplayName { get; set; }
        public string UnitClassProcessName { get; set; }
        public string MaximumValue { get; set; }
        public string MinimumValue { get; set; }
        public int OrderNumber { get; set; }
        public int BitNumber { get; set; }

        public ArrayDimensionCollection ArrayDimensions
        {
            // Same lazy, parentless list as on Variable; empty means the member is not an array.
            get { return this.arrayDimensions ?? (this.arrayDimensions = new ArrayDimensionCollection()); }
        }

        public override string GetName() => Name;

        public string LocalizableName => "@ItemSystem.Structures." + this.Parent?.Name + "." + Name;
    }

    public partial class MultiplexerCollection : HierarchicalCollection<VariableSystem, Multiplexer>
    {
        internal MultiplexerCollection(VariableSystem parent)
            : base(parent, "Multiplexers")
        {
        }
    }

    /// <summary>
    /// Switches a set of items between variables: the value of the switch variable selects the
    /// state, each item names its variable per state.
    /// </summary>
    public partial class Multiplexer : ItemDefinitionBase<VariableSystem>
    {
        private string name;
        private MultiplexerStateCollection states;
        private MultiplexerItemCollection items;

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        /// <summary>
        /// The variable whose value selects the state; it is stored as text and resolved elsewhere.
        /// </summary>
        public string SwitchVariableFullName { get; set; }
        /// <summary>
        /// Names one of the States by its Name; the name is stored as text, with no link to the
        /// state object.
        /// </summary>
        public string DefaultStateName { get; set; }

        public MultiplexerStateCollection States
        {
            get { return this.states ?? (this.states = new MultiplexerStateCollection(this)); }
        }

        public MultiplexerItemCollection Items
        {
            get { return this.items ?? (this.items = new MultiplexerItemCollection(this)); }
        }

        public override string GetName() => Name;
    }

    public partial class MultiplexerStateCollection : HierarchicalCollection<Multiplexer, MultiplexerState>
    {
        internal MultiplexerStateCollection(Multiplexer parent)
            : base(parent, "States")
        {
        }
    }

    public partial class MultiplexerState : ParameterlessItemDefinitionBase<Multiplexer>
    {
        /// <summary>
        /// A plain auto-property: setting it does not call NameHasChanged, unlike Multiplexer.Name,
        /// so no rename is reported.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The switch variable value that selects this state.
        /// </summary>
        public int Value { get; set; }

        public override string GetName() => Name;
    }

    public partial class MultiplexerItemCollection : HierarchicalCollection<Multiplexer, MultiplexerItem>
    {
        internal MultiplexerItemCollection(Multiplexer parent)
            : base(parent, "Items")
        {
        }
    }

    public partial class MultiplexerItem : ParameterlessItemDefinitionBase<Multiplexer>
    {
        private MultiplexerItemStateCollection states;

        /// <summary>
        /// A plain auto-property like MultiplexerState.Name; no rename is reported when it changes.
        /// </summary>
        public string Name { get; set; }

        public MultiplexerItemStateCollection States
        {
            // Holds one entry per state of the multiplexer; each entry names the variable this
            // item uses in that state.
            get { return this.states ?? (this.states = new MultiplexerItemStateCollection(this)); }
        }

        public override string GetName() => Name;
    }

    public partial class MultiplexerItemStateCollection : HierarchicalCollection<MultiplexerItem, MultiplexerItemState>
    {
        internal MultiplexerItemStateCollection(MultiplexerItem parent)
            : base(parent, "States")
        {
        }
    }

    public partial class MultiplexerItemState : ParameterlessItemDefinitionBase<MultiplexerItem>
    {
        /// <summary>
        /// Matches the Name of a MultiplexerState of the owning multiplexer, and is also this
        /// entry's name through GetName.
        /// </summary>
        public string StateName { get; set; }
        public string VariableFullName { get; set; }

        public override string GetName() => StateName;
    }

    public partial class VariableAdaptorCollection : HierarchicalCollection<VariableSystem, VariableAdaptor>
    {
        internal VariableAdaptorCollection(VariableSystem parent)
            : base(parent, "VariableAdaptors")
        {
        }
    }

    /// <summary>
    /// Switches the variables of its items between states: the active state names, per item, the
    /// variable to use, and the channels that are switched off in that state.
    /// </summary>
    public partial class VariableAdaptor : ItemDefinitionBase<VariableSystem>
    {
        private string name;
        private VariableAdaptorStateCollection states;
        private VariableAdaptorItemCollection items;

        /// <summary>
        /// New adaptors start enabled; ActiveStateName stays null until set.
        /// </summary>
        public VariableAdaptor()
        {
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public bool Enabled { get; set; }

        /// <summary>
        /// Names one of the States; that state chooses each item's variable and the channels to
        /// switch off.
        /// </summary>
        public string ActiveStateName { get; set; }

        public VariableAdaptorStateCollection States
        {
            get { return this.states ?? (this.states = new VariableAdaptorStateCollection(this)); }
        }

        public VariableAdaptorItemCollection Items
        {
            get { return this.items ?? (this.items = new VariableAdaptorItemCollection(this)); }
        }

        public override string GetName() => Name;
    }

    public partial class VariableAdaptorStateCollection : HierarchicalCollection<VariableAdaptor, VariableAdaptorState>
    {
        internal VariableAdaptorStateCollection(VariableAdaptor parent)
            : base(parent, "States")
        {
        }
    }

    public partial class VariableAdaptorState : ParameterlessItemDefinitionBase<VariableAdaptor>
    {
        /// <summary>
        /// A plain auto-property, so renaming a state does not call NameHasChanged; items refer to
        /// states by this text.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Channels that are switched off while this state is active.
        /// </summary>
        public string[] DeactivatedChannelNames { get; set; }

        /// <summary>
        /// The state's name within the adaptor is its Name.
        /// </summary>
        public override string GetName() => Name;
    }

    public partial class VariableAdaptorItemCollection : HierarchicalCollection<VariableAdaptor, VariableAdaptorItem>
    {
        internal VariableAdaptorItemCollection(VariableAdaptor parent)
            : base(parent, "Items")
        {
        }
    }

    public partial class VariableAdaptorItem : ItemDefinitionBase<VariableAdaptor>
    {
        private string name;
        private VariableAdaptorItemStateCollection states;

        /// <summary>
        /// New adaptor items start enabled.
        /// </summary>
        public VariableAdaptorItem()
        {
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public bool Enabled { get; set; }

        /// <summary>
        /// The variable of this item per state name.
        /// </summary>
        public VariableAdaptorItemStateCollection States
        {
            get { return this.states ?? (this.states = new VariableAdaptorItemStateCollection(this)); }
        }

        public override string GetName() => Name;
    }

    public partial class VariableAdaptorItemStateCollection : HierarchicalCollection<VariableAdaptorItem, VariableAdaptorItemState>
    {
        internal VariableAdaptorItemStateCollection(VariableAdaptorItem parent)
            : base(parent, "States")
        {
        }
    }

    public partial class VariableAdaptorItemState : ParameterlessItemDefinitionBase<VariableAdaptorItem>
    {
        /// <summary>
        /// Also the entry's name through GetName, so it links the entry to the adaptor state with
        /// the same Name.
        /// </summary>
        public string StateName { get; set; }

        /// <summary>
        /// The variable this item uses while the named state is active.
        /// </summary>
        public string VariableFullName { get; set; }

        public override string GetName() => StateName;
    }

    public partial class VariableValueTrackingCollection : HierarchicalCollection<VariableSystem, VariableValueTracking>
    {
        /// <summary>
        /// Passes the variable system as parent and the name "VariableValueTrackings" to the base
        /// collection.
        /// </summary>
        internal VariableValueTrackingCollection(VariableSystem parent)
            : base(parent, "VariableValueTrackings")
        {
        }
    }

    public partial class VariableConfig : ConfigurationBase<VariableSystem>
    {
    }
}
