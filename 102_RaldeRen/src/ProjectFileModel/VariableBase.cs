using System.Linq;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// What a process variable and a structure member have in common: the runtime's variable server
    /// builds its variable objects from either through this. <typeparamref name="TP"/> is the parent
    /// (the channel of a variable, the structure of a member).
    /// </summary>
    public interface VariableBase<TP>
    {
        string Name { get; }
        string Key { get; }
        TP Parent { get; }
        string VariableStructureName { get; }
        VariableDataType DataType { get; }
        int StringLength { get; }
        string UnitClassDisplayName { get; }
        string UnitClassProcessName { get; }
        string MaximumValue { get; }
        string MinimumValue { get; }
        string DefaultValue { get; }
        string Comment { get; }
        ArrayDimensionCollection ArrayDimensions { get; }
        bool IsArray { get; }
        ParameterCollection AttachedParameters { get; }
        string LocalizableName { get; }
        string NameTextId { get; }
        bool Logging { get; }
        bool SinglePowerTag { get; }
        bool ClientIntern { get; }
        string ExternalDataTypeName { get; }
    }

    public partial class Variable : VariableBase<Channel>
    {
        public bool IsArray => this.ArrayDimensions.Count > 0;

        /// <summary>When the default value is used (bits: insert, send to device, on start, on error, on stop).</summary>
        public DefaultMode DefaultMode { get; set; }

        public bool InsertIntoVariable { get => this.DefaultMode.HasFlag(DefaultMode.SetValueInternal); set => this.SetDefaultMode(DefaultMode.SetValueInternal, value); }
        public bool SendOnStartup { get => this.DefaultMode.HasFlag(DefaultMode.UseDefaultValueOnStart); set => this.SetDefaultMode(DefaultMode.UseDefaultValueOnStart, value); }
        public bool SendOnCancel { get => this.DefaultMode.HasFlag(DefaultMode.UseDefaultValueOnError); set => this.SetDefaultMode(DefaultMode.UseDefaultValueOnError, value); }

        /// <summary>The value is kept by the server only and never read from or written to the channel.</summary>
        public bool IsDefinedInternal { get; set; }
        /// <summary>The value is kept per client.</summary>
        public bool ClientIntern { get; set; }
        /// <summary>Value changes are written to the logging.</summary>
        public bool Logging { get; set; }
        /// <summary>Counts as one power tag however many elements it has.</summary>
        public bool SinglePowerTag { get; set; }
        /// <summary>Data type name the device uses for it.</summary>
        public string ExternalDataTypeName { get; set; }
    }

    public partial class StructureMember : VariableBase<Structure>
    {
        public bool IsArray => this.ArrayDimensions.Count > 0;

        public string Key => this.Name;
        public string DefaultValue { get; set; }
        public string Comment { get; set; }
        public string NameTextId => this.GetProjectFile().GetServerTextId(this.LocalizableName);
        public bool Logging { get; set; }
        public bool SinglePowerTag { get; set; }
        public bool ClientIntern { get; set; }
        public string ExternalDataTypeName { get; set; }
    }

    public partial class Channel
    {
        public bool IsInternChannel => this.ChannelType == ChannelType.Intern;

        public bool IsExternChannel => !this.IsInternChannel;
    }

    public partial class ChannelConfigCollection
    {
        /// <summary>The channel's settings of kind <typeparamref name="T"/>, or null.</summary>
        public T GetConfig<T>() where T : ChannelConfigBase => this.OfType<T>().FirstOrDefault();
    }

    public partial class OPCUAChannelConfig
    {
        public string DefaultAccessPath { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int MaxOperationsAddMonitoredItems { get; set; }
        public int MaxOperationsRegisterNodes { get; set; }
        public int MaxOperationsReadNodes { get; set; }
        public int MaxOperationsWriteNodes { get; set; }
        public int MaxOperationsSetMonitoringMode { get; set; }
        public bool IgnoreBadQualityValues { get; set; }
        public bool NoInitValues { get; set; }
        public bool OPCRestart { get; set; }
        public bool ReReadItems { get; set; }
        public bool StaticItems { get; set; }
        public OPCUAStructureAccess StructureAccess { get; set; }
        public bool UseHalfScanTime { get; set; }
        public bool ReadFromDevice { get; set; }
        public bool ValueChangeByTimeStamp { get; set; }
        public bool WriteSingleFieldElements { get; set; }
        public OPCUANodesRegistrationMode NodesRegistrationMode { get; set; }
        public bool TrustAllCertificates { get; set; }
        public bool NoSingleStructureElements { get; set; }
        public int CertificateLifetimeInMonths { get; set; }
    }
}
