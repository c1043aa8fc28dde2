using System;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// This is not a flags enum, but ReadWrite equals Read plus Write (1 + 2 = 3). ReadOnce is a
    /// separate value, 4.
    /// </summary>
    public enum AccessRight
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = 3,
        ReadOnce = 4,
        WriteAfterRead = 5,
    }

    public enum AcknowledgeType
    {
        Reset = 0,
        Acknowledge = 1,
        DoubleAcknowledge = 2,
        NoAcknowledge = 3,
        // Used by the project runtime (109).
        ActiveOnly = 4,
        InactiveOnly = 5,
        AcknowledgePlc = 6,
        Indirect = 7,
        AcknowledgeSystem = 8,
    }

    public enum AlarmClassMode
    {
        UseAlarmDefinition = 0,
        UseAlarmTypeDefinition = 1,
        // The earlier model's names, still used by the XAML data layer (098).
        None = 10,
        Constant = 11,
    }

    public enum AlarmType
    {
        Bit = 0,
        Numeric = 1,
        Bitfield = 2,
        // The earlier model's names, still used by the XAML data layer (098).
        Binary = 10,
        BitBlock = 11,
    }

    public enum AlarmTypeStringParameterMode
    {
        UseAlarmDefinitionString = 0,
        UseAlarmTypeDefinitionString = 1,
        AddAlarmDefinitionStringToAlarmTypeDefinitionString = 2,
        AddAlarmTypeDefinitionStringToAlarmDefinitionString = 3,
        // The earlier model's names, still used by the XAML data layer (098).
        None = 10,
        Constant = 11,
        Key = 12,
        ModuleProperty = 13,
        // The earlier model's names, still used by the XAML data layer (098).
        Undefined = 14,
    }

    public enum AlarmTypeValueParameterMode
    {
        UseAlarmDefinitionValue = 0,
        UseAlarmTypeValue = 1,
        AddAlarmDefinitionAndAlarmTypeValues = 2,
        // The earlier model's names, still used by the XAML data layer (098).
        None = 10,
        Constant = 11,
        ModuleProperty = 12,
        // The earlier model's names, still used by the XAML data layer (098).
        Undefined = 13,
    }

    public enum ArchiveType
    {
        RingBufferRam = 0,
        RingBufferHardDisk = 1,
        SequentialHardDisk = 2,
    }

    /// <summary>
    /// The low three bits hold a mode number from 0 to 5, not flags. Option flags start at bit 3
    /// (value 8). AutoBrowse needs 1u because 1 &lt;&lt; 31 is negative as an int.
    /// </summary>
    [Flags]
    public enum BlobMode : uint
    {
        ByteStream = 0,
        Structure = 1,
        SingleVars = 2,
        DriverTypeVW32 = 3,
        DriverTypeRaldeRen = 4,
        DriverTypeOPCUA = 5,
        ByteSwap = 1 << 3,
        FloatSwap = 1 << 4,
        LongSwap = 1 << 5,
        FloatConversion = 1 << 6,
        OPCConfiguration = 1 << 9,
        ReadFromDevice = 1 << 10,
        StaticItems = 1 << 11,
        NoInitValues = 1 << 12,
        OPCCallback10 = 1 << 13,
        NoShutDown = 1 << 14,
        UnicodeStrings = 1 << 15,
        ReReadItems = 1 << 16,
        OPCRestart = 1 << 17,
        IgnoreBadValues = 1 << 18,
        HideItems = 1 << 19,
        VW32Sync = 1 << 30,
        AutoBrowse = 1u << 31,
        /// <summary>
        /// Declared out of bit order; its value is 1 &lt;&lt; 22, which is 4194304.
        /// </summary>
        BooleanSizeOneByte = 1 << 22,
    }

    [Flags]
    public enum ChannelStates
    {
        StartError = 1,
        StateError = 2,
        ItemError = 4,
        CreateError = 8,
        AddError = 16,
        ValidateError = 32,
        ReconnectError = 64,
        Suspended = 128,
        CheckDisconnect = 256,
    }

    /// <summary>
    /// Values are explicit and not in declaration order: RaldeRenDriver is 7 and OpcUA is 5.
    /// </summary>
    public enum ChannelType
    {
        None = 0,
        Intern = 1,
        Opc = 2,
        RaldeRenDriver = 7,
        OpcUA = 5,
        IntraProcess = 3,
        Tcp = 4,
        Custom = 6,
        // The earlier model's names, still used by the XAML data layer (098).
        Standard = 10,
        COM = 11,
        Dde = 12,
        JapcExpert = 14,
        Jms = 15,
        ModbusTcp = 16,
        TimerManager = 19,
        VariableManager = 20,
        WindowsMultimedia = 21,
    }

    public enum ClientAccessMode
    {
        Full = 0,
        Viewer = 1,
        RemoteFull = 2,
        RemoteView = 3,
        Diagnostic = 4,
        Trend = 5,
        WebFull = 6,
        WebView = 7,
    }

    public enum DamagedArchiveFilesMode
    {
        Repair = 0,
        Rename = 1
    }

    [Flags]
    public enum DefaultMode
    {
        NoValue = 0,
        SetValueInternal = 1,
        WriteValueToPLC = 2,
        UseDefaultValueOnStart = 4,
        UseDefaultValueOnError = 8,
        UseDefaulValuetOnStop = 16,
    }

    [Flags]
    public enum Encryption
    {
        Invalid = 0,
        None = 1,
        Basic128 = 2,
        Basic128Rsa15 = 4,
        Basic192 = 8,
        Basic192Rsa15 = 16,
        Basic256 = 32,
        Basic256Rsa15 = 64,
        Basic256Sha256 = 128,
        Aes128Sha256RsaOaep = 256,
        Aes256Sha256RsaPss = 512,
        /// <summary>
        /// All is 65535, every bit from 0 to 15. It includes every listed scheme up to 512 and also
        /// unnamed bits.
        /// </summary>
        All = 65535,
    }

    public enum EventViewPosition
    {
        LeftTop = 0,
        LeftVCenter = 1,
        LeftBottom = 2,
        RightTop = 3,
        RightVCenter = 4,
        RightBottom = 5,
        CenterTop = 6,
        CenterVCenter = 7,
        CenterBottom = 8,
    }

    [Flags]
    public enum MessageSecurityMode
    {
        Invalid = 0,
        None = 1,
        Sign = 2,
        SignAndEncrypt = 4,
        // The earlier model's names, still used by the XAML data layer (098).
        Unsafe = 8,
        Identifire = 16,
        IdentifireAndCrypt = 32,
    }

    public enum OPCStructureAccess
    {
        ByteStream = 0,
        IEC1131Structure = 1,
        SingleElement = 2,
    }

    public enum OPCUANodesRegistrationMode
    {
        All = 0,
        ReadWrite = 1,
        Subscription = 2,
        Never = 3,
        // The earlier model's names, still used by the XAML data layer (098).
        NoNodes = 10,
        InReadME = 11,
        NoIDInReadME = 12,
        Both = 13,
    }

    public enum OPCUAStructureAccess
    {
        /// <summary>
        /// Values start at 5, so default(OPCUAStructureAccess), which is 0, matches no named
        /// member.
        /// </summary>
        Serverdefinitions = 5,
        RaldeRenDefinitions = 6,
        SingleElement = 7,
    }

    public enum OpcUASecurityEncryptionOption
    {
        LowLevel = 0,
        HighLevel = 1,
    }

    [Flags]
    public enum OpcUaAccessMode
    {
        None = 0,
        Enabled = 1,
        IsWriteable = 2,
    }

    public enum RecipeFileFormat
    {
        XML = 0,
        Sql = 1,
    }

    public enum RecipeNameInPlcVariableConfiguration
    {
        RecipeNameOnly = 0,
        XmlString = 1,
        Structure = 2,
    }

    public enum RecipeSortMode
    {
        None = 0,
        SortIndex = 1,
        Alphanumerical = 2,
    }

    public enum ResetMode
    {
        ResetOnNewValue = 0,
        ResetOnNegativeValue = 1,
        ResetAllOnZero = 2,
        // The earlier model's alarm reset names, still used by the XAML data layer (098).
        NoReset = 10,
        ResetBeforeAcknowledge = 11,
        ResetUntilAcknowledge = 12,
    }

    public enum SampleMode
    {
        /// <summary>
        /// Only 1, 3 and 6 are named, so default(SampleMode), which is 0, matches none.
        /// </summary>
        Cyclic = 1,
        Trigger = 3,
        Manual = 6,
        // Used by the project runtime (109).
        Overwrite = 7,
    }

    public enum ServerAuthorization
    {
        Level = 0,
        Rights = 1,
        // The earlier model's names, still used by the XAML data layer (098).
        Always = 10,
        NTLM = 11,
        OwnAuthorization = 12,
        RightBased = 13,
        // Used by the project runtime (109).
        EveryoneComesFrom3S = 14,
        None = 15,
    }

    [Flags]
    public enum ServerManagerRuntimeHandling
    {
        Default = 0,
        ServerDiagnosticDisabled = 1,
        StopDisabled = 2,
        ConfigurationDisabled = 4,
        ServerViewerOnly = 8,
        OpcUaVisible = 16,
        // The earlier model's names, still used by the XAML data layer (098).
        DisableConfigurationDialog = 32,
        DisableStartStopExitMenu = 64,
        DisableVariablesDialog = 128,
        AllowAccessRaldeRenOPCUAServer = 256,
    }

    public enum StateBitMode
    {
        Full = 0,
        OnlyAck = 1,
        // Used by the project runtime (109).
        Single = 2,
        SideBySide = 3,
        Range = 4,
    }

    public enum StorageChangeEvent
    {
        ByTimeSpan = 0,
        ByWeek = 1,
        ByMonth = 2,
        ByYear = 3,
        ByTrigger = 4,
        None = 5,
        // The earlier model's names, still used by the XAML data layer (098).
        Timeout = 10,
        NewHour = 11,
        NewDay = 12,
        NewWeek = 13,
        NewMonth = 14,
        NewYear = 15,
    }

    public enum StorageMode
    {
        Fast = 0,
        Secure = 1,
    }

    [Flags]
    public enum SystemStates
    {
        SystemError = 1,
        SynchronizationOk = 2,
        CommunicationStartError = 4,
        CommunicationError = 8,
        CommunicationRequest = 16,
        CommunicationState = 32,
        RedundancyServerRunning = 64,
        /// <summary>
        /// Value 128 is unused; the bits jump from 64 to 256.
        /// </summary>
        UpsPowerFailed = 256,
        UpsKernelStop = 512,
        UpsShutdown = 1024,
    }

    public enum TrendHysteresisMode
    {
        Disabled = 0,
        Absolute = 1,
        PromilleOfRange = 2,
        PromilleOfLastValue = 3,
        // The earlier model's names, still used by the XAML data layer (098).
        None = 10,
        PercentFromMin = 11,
        PercentFromMax = 12,
    }

    public enum TrendValueFilterMode
    {
        Disabled = 0,
        AverageValue = 1,
        Averaging = 2,
        Maximum = 3,
        Minimum = 4,
    }

    public enum UnitSwitchType
    {
        Variable = 0,
        Language = 1,
        BulbStart = 2,
        BulbEnd = 3,
        // The earlier model's names, still used by the XAML data layer (098).
        BinaryVariable = 10,
        EnumerationVariable = 11,
        Distance = 12,
        ProcessDependent = 13,
    }

    public enum UserDeactivationMode
    {
        None = 0,
        TimeSpan = 1,
        DateTime = 2,
    }

    public enum UserManagementType
    {
        RaldeRen = 0,
        WindowsDomain = 1,
        LocalWindows = 2,
        // The earlier model's names, still used by the XAML data layer (098).
        Undefined = 10,
        RaldeRenDatabaseAdministration = 11,
        WindowsDomainAdministration = 12,
    }

    public enum UserState
    {
        Deactivated = 0,
        Activated = 1,
        Invalidated = 2,
        MustChangePassword = 3,
        InactiveByAutoLockOut = 4,
    }

    /// <summary>
    /// Values are explicit, not positional. Bit is 256, and Int64 and UInt64 come after it in the
    /// source but are 20 and 21.
    /// </summary>
    public enum VariableDataType
    {
        None = 0,
        Int16 = 2,
        Int32 = 3,
        Single = 4,
        Double = 5,
        DateTime = 7,
        String = 8,
        Boolean = 11,
        Struct = 12,
        SByte = 16,
        Byte = 17,
        UInt16 = 18,
        UInt32 = 19,
        Bit = 256,
        Int64 = 20,
        UInt64 = 21,
        Status = 10,
        // The earlier model's names, still used by the XAML data layer (098).
        Structure = 30,
        Decimal64 = 31,
        Time = 32,
    }

    public enum VariableGroupActivationMode
    {
        Automatic = 0,
        Trigger = 1,
        Application = 2,
        /// <summary>
        /// Always is 4; no member has the value 3.
        /// </summary>
        Always = 4,
        // The earlier model's names, still used by the XAML data layer (098).
        InternalConditional = 10,
        OPCObjectConditional = 11,
    }

    public static class VariableSystemConstants
    {
        public const string DefaultInternalChannelName = "Internal";
        public const string DefaultGroupName = "Standard";
    }

    /// <summary>
    /// Write is 12, WrittenByClient plus WrittenBySystem. All is 15, which covers Read through
    /// WrittenBySystem but not Activation (16).
    /// </summary>
    [Flags]
    public enum VariableValueTrackingFilters
    {
        None = 0,
        Read = 1,
        ChangeFromPocess = 2,
        WrittenByClient = 4,
        WrittenBySystem = 8,
        Write = 12,
        Activation = 16,
        All = 15,
    }

}
