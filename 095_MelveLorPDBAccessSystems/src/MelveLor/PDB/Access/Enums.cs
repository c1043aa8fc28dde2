// The names, options and value lists of the project database the data layer's helpers use; their
// values are the ones the Access data layer (094) writes for the same columns and lists.
namespace MelveLor.PDB.Access
{
    /// <summary>
    /// Column names of the editor tables, as the alarm type values and alarms show them.
    /// </summary>
    internal static class ConstDataRowInfoNames
    {
        internal const string ClassID = "ClassID";
        internal const string Comment = "Comment";
        internal const string Enabled = "Enabled";
        internal const string LowActive = "LowActive";
        internal const string Name = "Name";
        internal const string ParamNames = "ParamNames";
        internal const string Parameter1 = "Parameter1";
        internal const string Parameter2 = "Parameter2";
        internal const string PlugInOptions = "PlugInOptions";
        internal const string PlugInSourceProjectID = "PlugInSourceProjectID";
        internal const string Priority = "Priority";
        internal const string Value = "Value";
        internal const string VarAck = "VarAck";
        internal const string VarAckBitno = "VarAckBitNo";
        internal const string VarState = "VarState";
        internal const string VarStateBitNo = "VarStateBitNo";
    }

    /// <summary>
    /// Value lists of a channel's parameters.
    /// </summary>
    internal static class Enums
    {
        /// <summary>The channel types of the channel list's Type column.</summary>
        internal enum ChannelTypes
        {
            OPC_DA = 0,
            ADO = 1,
            System = 2,
            Net = 3,
            OPCUA = 5,
            DRV = 7
        }

        /// <summary>How an OPC DA channel accesses structures.</summary>
        internal enum OPC_StructureAccess
        {
            NoAccessElements = 0,
            ElementAccess = 1,
            StructComponentAccess = 2
        }

        /// <summary>How an OPC UA channel accesses structures.</summary>
        internal enum OPCUA_StructureAccess
        {
            StatusCodeSuBInfo = 5,
            StatusCodeAggrInfo = 6,
            SBStatusCodeAggrInfo = 7
        }

        /// <summary>The OPC channel's security and encryption options.</summary>
        internal enum SecurityAndEncryptionOption
        {
            UsePasswordOrCertificat = 0,
            AutomaticGenerateCertificat = 1
        }

        /// <summary>The messages of a channel that are passed on.</summary>
        internal enum ChannelMessageFilter
        {
            None = 0,
            Information = 1,
            Warning = 2,
            Error = 3
        }
    }

    /// <summary>When an archive records (archive parameter SampleMode).</summary>
    internal enum SampleMode
    {
        Cyclic = 0,
        Trigger = 1,
        StartTrigger = 2,
        StopTrigger = 3,
        CyclicStartStop = 4,
        CyclicXVAR = 5,
        CyclicXVARStartStop = 6
    }

    /// <summary>When an archive starts a new file (archive parameter NewFile).</summary>
    internal enum FileChangedEvents
    {
        TriggerSet = 0,
        MaxCount = 1,
        EveryYear = 2,
        EveryMonth = 3,
        EveryDay = 5,
        EveryHour = 6,
        EveryMinute = 7,
        EverySecond = 8,
        Never = 9
    }

    /// <summary>What switches a unit class.</summary>
    internal enum UnitClassSwitchType
    {
        SwitchLD = 0,
        SwitchProcessdata = 1
    }

    /// <summary>Bits of a variable's Options column.</summary>
    internal enum VariableBlobOptions
    {
        OPCServer = 0,
        Logging = 1,
        PowerTag = 2,
        ClientNonCyclic = 3,
        AutomaticBlockOptimization = 4
    }

    /// <summary>Bits of a variable's DefaultMode column.</summary>
    internal enum VariableDefaultModeBIT
    {
        InsertIntoItem = 0,
        SendToOPCServer = 1,
        SendOnStartup = 2,
        SendOnCancel = 3,
        SendAfterExit = 4
    }

    /// <summary>A variable's access rights (AccessRights column).</summary>
    internal enum VariableAccessRights
    {
        Read = 1,
        Write = 2,
        ReadWrite = 3
    }

    /// <summary>A row's plug-in options (PlugInOptions column).</summary>
    internal enum PlugInFlags
    {
        None = 0
    }
}

namespace MelveLor.PDB.Access
{
    /// <summary>Which groups a domain user is checked against (security configuration DCUseAllGroups).</summary>
    internal enum DomainUserAdminstrationCheckUser
    {
        AllGroups = 0,
        OnlyUserSpecificGroups = 1
    }
}
