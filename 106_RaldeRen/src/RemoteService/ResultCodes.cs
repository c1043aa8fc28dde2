using System;

namespace RaldeRen.RemoteService
{
  //============================================================================
  //
  //============================================================================
  public enum RemServerStatus
  {
    /// <summary>
    /// These numeric values go across the client/server boundary, so existing members must keep
    /// their numbers.
    /// </summary>
    Unloaded = 0, // Nother reference to this server goobject is exists
    Loaded = 1, // The Server is loaded by the main application
    OnInit = 2,  // The server is initialized but not started
    Running = 3, // The Server is runnung
    Stopped = 4, // The Server is stopped but not yet unloaded
    OnExit = 5,  // The Server is stopped but not yet unloaded

    /// <summary>
    /// Values from 6 upward are error states. A check such as "status &gt;= ErrorLoading" depends
    /// on every error member staying above the normal states.
    /// </summary>
    ErrorLoading = 6, // The Server can't be loaded
    ErrorRunning = 7, // The server is running but report an error
    ErrorWatchDog = 8, // The server or one of its services has been terminated (want to restart...)
    ErrorUnhandledException = 9, // The server or a server service receive a unhandled error (Unknown)
    ErrorFatal = 10, // The server or one of its services has been terminated (can not restart...)
    ErrorDoesNotExsist = 11
  }

  //============================================================================
  //
  //============================================================================
  public enum RemAddUserSuccess
  {
    /// <summary>
    /// Zero means the call itself failed, so a default-initialized value never reads as success.
    /// </summary>
    MethodCallFailed = 0,
    Succeeded = 1,
    ViolatedPasswordPolicies = 2,
    ViolatedUserPolicies = 3,
    UserExists = 4,
    UnableToSaveUser = 5,
    FullUserExists = 6,
    MachineCodeExists = 7,
    LockedPassword = 8,
    UnknownGroup = 9,
    // Used by the MDB project runtime (110).
    FailureCustomError,
    FailureLicensExpired,
    FailureMaxUserCountReached,
    NotSet
  }

  //============================================================================
  //
  //============================================================================
  public enum RemRemoveUserSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownUser = 2,
    UnknownGroup = 3,
    UnableToSaveUser = 4,
    DeletePermitted = 5,
    // Used by the MDB project runtime (110).
    InsufficientRights
  }

  //============================================================================
  //
  //============================================================================
  public enum RemChangeUserSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownUser = 2,
    UnableToSaveUser = 3,
    ViolatedPolicies = 4,
    FullUserExists = 5,
    MachineCodeExists = 6,
    LockedPassword = 7,
    InvalidUserClass = 8,
    // Used by the MDB project runtime (110).
    NoRights,
    UserNameInvalid
  }

  //============================================================================
  //
  //============================================================================
  public enum RemGetUserInfoSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownUser = 2
  }

  //============================================================================
  //
  //============================================================================
  public enum RemLogOnVerifySuccess
  {
    /// <summary>
    /// Here Succeeded is 3, not 1 as in the other user results, so compare against the member and
    /// not against a literal.
    /// </summary>
    MethodCallFailed = 0,
    UnknownUser = 1,
    InvalidPassword = 2,
    Succeeded = 3,
    UserDeactivated = 4,
    PasswordExpired = 5,
    TooManyFailedLogOns = 6,
    RenewPassword = 7,
    NoCorrespondingLocalUserClass = 8,
    CantAccessDomainInfo = 9,
    /// <summary>
    /// Logon succeeded, but a password change is due. Treat it as a successful logon too when
    /// checking the result.
    /// </summary>
    SucceededChangePasswordSoon = 10,
    TooLongSinceLastLogon = 11,
    ValidNWPassword = 12,
    NWPasswordExpired = 13,
    // Used by the MDB project runtime (110).
    AutoLogOutByExclusiveGroup,
    AutoLogOutByInclusiveGroups,
    CodeNotOK,
    WrongCode
  }

  //============================================================================
  //
  //============================================================================
  public enum RemAddGroupSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    GroupAlreadyDefined = 2,
    EmptyGroupName = 3,
    UnknownRight = 4,
    UnableToSaveGroup = 5,
    // Used by the MDB project runtime (110).
    NoRights
  }

  //============================================================================
  //
  //============================================================================
  public enum RemRemoveGroupSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownGroup = 2,
    UnableToSaveGroup = 3,
    InvalidGroup = 4,
    DeleteNotPermitted = 5,
    // Used by the MDB project runtime (110).
    NoRights,
    StillAssigned
  }

  //============================================================================
  //
  //============================================================================
  public enum RemChangeGroupSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownGroup = 2,
    UnknownRight = 3,
    UnableToSaveGroup = 4,
    InvalidGroup = 5,
    // Used by the MDB project runtime (110).
    AlreadyExisting
  }

  //============================================================================
  //
  //============================================================================
  public enum RemChangeGroupRightSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownGroup = 2,
    UnknownRight = 3,
    // Used by the MDB project runtime (110).
    RemChangeGroupRightServerUnreachable,
    RemChangeGroupRructureChanged
  }

  //============================================================================
  //
  //============================================================================
  public enum RemVerifyPasswordSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownUser = 2,
    ViolatedPolicies = 3,
    OldPasswordInvalid = 4,
    CantAccessDomainInfo = 5,
    LockedPassword = 6,
    PasswordFault = 7,
    // Used by the MDB project runtime (110).
    None,
    PasswordTooLong,
    PasswordTooShort,
    PasswordUsed
  }

  //============================================================================
  //
  //============================================================================
  public enum RemChangePasswordSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownUser = 2,
    OldPasswordInvalid = 3,
    UnableToSavePassword = 4,
    ViolatedPolicies = 5,
    CantAccessDomainInfo = 6,
    LockedPassword = 7,
    // Used by the MDB project runtime (110).
    FailureLicensExpired,
    FailureNotLoggedIn,
    FailurePasswordExpired,
    FailurePasswordIsUsed,
    InvalidPassword,
    NotSet,
    PasswordDidNotMatchReentered,
    PasswordTooLong,
    PasswordTooShort,
    PasswordUsed
  }

  //============================================================================
  //
  //============================================================================
  public enum RemAddRightSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    RightAlreadyDefined = 2,
    WrongParam = 3,
    NotValidForAuthorizationSystem = 4,
    UnableToSaveRight = 5,
    // Used by the MDB project runtime (110).
    RemAddRightAccessDenied
  }

  //============================================================================
  //
  //============================================================================
  public enum RemRemoveRightSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownRight = 2,
    UnableToSaveRight = 3,
    // Used by the MDB project runtime (110).
    RemRemoveRightAccessDenied
  }

  //============================================================================
  //
  //============================================================================
  public enum RemChangeRightSuccess
  {
    MethodCallFailed = 0,
    Succeeded = 1,
    UnknownRight = 2,
    UnableToSaveRight = 3,
    // Used by the MDB project runtime (110).
    RemChangeRightAccessDenied
  }

  //============================================================================
  //
  //============================================================================
  public enum RemUserStates
  {
    Deactivated = 0,
    Active = 1,
    Invalidated = 2,
    PasswordExpired = 3,
    Unknown = 4,
    AccountLocked = 5
  }

  //============================================================================
  //
  //============================================================================
  public enum RemAuthorizationSystemTypes
  {
    Level = 0,
    Rights = 1,
    // Used by the MDB project runtime (110).
    InswinLocalAndOPCBridge,
    RemNoAuthorizationSystem,
    // Used by the project runtime (109).
    NativeAuthorization = 4,
    remAuthorizationThreeS = 5,
    remAuthorizationWindows = 6,
  }

  //============================================================================
  //
  //============================================================================
  [Flags]
  public enum RemEventSource
  {
    /// <summary>
    /// Each source is a distinct bit, so several can be combined. For example, Trend | Alarm = 64 +
    /// 128 = 192.
    /// </summary>
    DataAccess = 1,
    UserManagement = 2,
    System = 4,
    Connection = 8,
    Project = 16,
    LanguageSwitching = 32,
    Trend = 64,
    Alarm = 128,
    Recipe = 256,
    Redundancy = 512,
    Logging = 1024,
    Forms = 2048,
    Drivers = 4096,
    Application = 8192
  }

  //============================================================================
  //
  //============================================================================
  public enum RemLogSuccess
  {
    Failed = 0,
    Succeeded = 1,
    UnknownCategory = 2,
    UnknownEvent = 3,
    UnknownParameter = 4,
    Disabled = 5,
    ParameterNotSerializable = 6,
    // Used by the MDB project runtime (110).
    FailureDatabaseConnectionInvalid,
    NotSet
  }

  //============================================================================
  //
  //============================================================================
  public enum RemStartNewStorageSuccess
  {
    Failed = 0,
    Succeeded = 1,
    TargetStorageExists = 2,
    InsufficientDiskSpace = 3,
    StartNewStorageNotAllowed = 4
  }

  //============================================================================
  //
  //============================================================================
  public enum RemChangeDirectorySuccess
  {
    Failed = 0,
    Succeeded = 1,
    InsufficientDiskSpace = 2,
    InvalidDirectory = 3,
    InvalidDrive = 4,
    AccessDenied = 5,
    // Used by the MDB project runtime (110).
    NoChange
  }

  //============================================================================
  //
  //============================================================================
  public enum RemRenameStorageSuccess
  {
    Failed = 0,
    Succeeded = 1,
    SourceFileNotFound = 2,
    TargetStorageExists = 3
  }

  //============================================================================
  //
  //============================================================================
  public enum RemDeleteStorageSuccess
  {
    Failed = 0,
    Succeeded = 1,
    StorageNotFound = 2,
    CantDeleteCurrentStorage = 3
  }

  //============================================================================
  //
  //============================================================================
  public enum RemBackupStorageSuccess
  {
    Failed = 0,
    Succeeded = 1,
    SourceStorageNotFound = 2,
    TargetStorageExists = 3,
    CopyError = 4,
    IncompleteStorages = 5,
    InsufficientDiskSpace = 6,
    InvalidDirectory = 7,
    CantOverwriteTarget = 8,
    CantDeleteCurrentStorage = 9
  }

  //============================================================================
  //
  //============================================================================
  public enum RemRestoreStorageSuccess
  {
    Failed = 0,
    Succeeded = 1,
    SourceStorageNotFound = 2,
    TargetStorageExists = 3,
    CopyError = 4,
    IncompleteFiles = 5,
    InsufficientDiskSpace = 6,
    InvalidDirectory = 7,
    CantOverwriteTarget = 8
  }


  /// <summary>
  /// Bit flags; None (0) is the empty set. For example, Active | ActiveAck = 0x05.
  /// </summary>
  [Flags]
  public enum RemAlarmStates
  {
    None = 0x00,
    Active = 0x01,
    Inactive = 0x02,
    ActiveAck = 0x04,
    InactiveAck = 0x08,
    Cleared = 0x10,
    ActiveInactive = Active | Inactive,
    ForceStop = 0x20,
    // Used by the MDB project runtime (110).
    Deleting = 0x40,
    // States the FAST UI LEM module (020) uses: a custom alarm it hands in to be raised (the alarm server sets
    // the alarm's own state on activation), and an alarm back to normal.
    New = 0x80,
    Normal = 0x100
  }

  /// <summary>
  /// Standard is 0, so it can only be tested by equality and never with HasFlag. The low bits
  /// describe the value kind and the high bits (0x01000000 and up) describe recording events.
  /// </summary>
  [Flags]
  public enum RemSampleStates
  {
    ///<summary>
    /// sample is standard
    /// </summary>
    Standard = 0x00000000,
    /// <summary>
    /// sample an old max value
    /// </summary>
    MaxValue = 0x00000001,
    /// <summary>
    /// sample en old min value
    /// </summary>
    MinValue = 0x00000002,
    /// <summary>
    /// sample is a substituted old max value
    /// </summary>
    SubstitutedMaxValue = 0x00000004,
    /// <summary>
    /// sample is a substituted old min value
    /// </summary>
    SubstitutedMinValue = 0x00000008,
    /// <summary>
    /// sample is an error value
    /// </summary>
    ErrorValue = 0x00000010,
    /// <summary>
    /// sample is a value that is out of its hysteresis
    /// </summary>
    HysteresisValue = 0x00000020,
    /// <summary>
    /// sample is a bad quality to be used with trend recording curve modes:
    /// CurveModes.Interpolated and CurveModes.StepCurve
    /// </summary>
    BadQuality = 0x01000000,

    /// <summary>
    /// Trend recording is started ... from now everything positiv will be recorded
    /// </summary>
    StartedRecording = 0x04000000,
    /// <summary>
    /// Trend recording is cleared ... old values are lost
    /// </summary>
    ArchiveCleared = 0x08000000,

    /// <summary>
    /// Sample is the first in a new file
    /// </summary>
    FirstValueinNewFile = 0x10000000,

    /// <summary>
    /// Value lay outside the interval and has been moved to the border of the interval
    /// </summary>
    OutsideInterval = 0x20000000,

    /// <summary>
    /// Same Y-Value but new X-Value
    /// </summary>
    SameYNewX = 0x40000000,
    // Used by the MDB project runtime (110).
    EmptyData = 0x02000000
  }
  //============================================================================
  //
  //============================================================================
  public enum RemAcknowledgeMode
  {
    /// <summary>
    /// Perform a RESET operation
    /// </summary>
    Reset = 0,
    /// <summary>
    /// Perform an ACKNOWLEDGE operation.
    /// </summary>
    Acknowledge = 1,
    /// <summary>
    /// Perform a DOUBLE_ACKNOWLEDGE operation.
    /// </summary>
    DoubleAcknowledge = 2,
    /// <summary>
    /// Perform a NO_ACKNOWLEDGE operation.
    /// </summary>
    NoAcknowledge = 3,
    // Used by the project runtime (109).
    ActiveOnlyAcknowledgeMode = 4,
    InactiveOnlyAcknowledgeMode = 5,
  };

  /// <summary>
  /// recording modes
  /// </summary>
  public enum RemSampleModes
  {

    /// <summary>
    /// Synchron sampling
    /// </summary>
    Synchron = 0,
    /// <summary>
    /// Asynchron sampling with constant (timerbased)
    /// </summary>
    Asynchron = 1,
    /// <summary>
    /// Y=F(X) Sampling. X is another variable
    /// </summary>
    XVar = 2,
    /// <summary>
    /// Triggerd sampling. Trigger is another variable
    /// </summary>
    Trigger = 3,
    /// <summary>
    /// Samples one value, stores all
    /// </summary>
    ChangeOneSaveAll = 4,
    /// <summary>
    /// Manual recording. Client sends the samples DoManualTrendRecording 
    /// </summary>
    Manual = 6,
    /// <summary>
    /// Samples one, saves only one or more samples 
    /// </summary>
    ChangeOneSaveOne = 7
  }

  /// <summary>
  /// hysteresis mode
  /// </summary>
  public enum RemHysteresisModes
  {
    /// <summary>
    /// No hysteresis
    /// </summary>
    NoHysteresis = 0,
    /// <summary>
    /// hysterese in absolute values
    /// </summary>
    Absolute = 1,
    /// <summary>
    /// Hysterese relative to the promille of MinValue-To-MaxValue range
    /// </summary>
    PromilleMaxMin = 2,
    /// <summary>
    /// hysterese relative to the promille of the currentValue
    /// </summary>
    PromilleValue = 3

  }
  /// <summary>
  /// Curvemodes changes the curvemode with the filtering and/or with 
  /// drawing the trend
  /// </summary>
  public enum RemCurveModes
  {
    /// <summary>
    /// Values are interpolated with straight lines
    /// </summary>
    Interpolated = 0,
    /// <summary>
    /// Values are chained with horizontal and vertical lines
    /// </summary>
    StepCurve = 1
  }
  /// <summary>
  /// Change Notifications of the variable server
  /// </summary>
  public enum RemChangeSources
  {
    /// <summary>
    /// Cause by intern processing
    /// </summary>
    Process = 0,
    /// <summary>
    /// Cause in the way a external OPC client did a write access to a variable
    /// </summary>
    ExternalOPCClient = 1,
    /// <summary>
    /// Change by system settings (ie. download the process-control.dat)
    /// </summary>
    System = 2,
    /// <summary>
    /// Change by the application
    /// </summary>
    Application = 3,
    /// <summary>
    /// Change by changing the value property
    /// </summary>
    ValueProperty = 4,
    /// <summary>
    /// Change by ending the stop edit mode
    /// </summary>
    StopEdit = 5,
    /// <summary>
    /// Change by the recipe handling in the process
    /// </summary>
    Recipe = 6,
    /// <summary>
    /// Change by the visualisation in the process
    /// </summary>
    View = 7,
    /// <summary>
    /// Change by a convert call from intern or extern
    /// </summary>
    UnitConversion = 8,
    /// <summary>
    /// Change by changing the Quality
    /// </summary>
    Quality = 9,
    /// <summary>
    /// Change by changing at confiugration time
    /// </summary>
    Configuration = 10,
    /// <summary>
    /// Change by Alarmserver
    /// </summary>
    Alarm = 11,
    Attached = 12,
    ForceChanged = 13,
    Unknown = -1,
    ChannelError = 14,
    ClientPlc = 15,
    Init_Shared = 16,
    PcsSetValue = 17,
    PcsUnit = 18,
    Pdu = 19,
    SysWrite = 20,
    RaldeRenServer = 21,
    ClientVariableRefresh = 22,
    // Used by the MDB project runtime (110).
    RuntimeData,
    // Used by the FAST UI runtime modules (020-026).
    FromClient,
    HMI,
    Internal,
    LocalLogic,
    Program,
    RuntimeInternal,
    UserChange,
    VisualizationDirectWrite,
    Write
  }
	/// <summary>
	/// Ergebnis eines DoActivatedAlarms()-Aufrufes
	/// </summary>
	public enum RemActivatedAlarmSuccess
	{
		/// <summary>
		/// Succeeded is 5 here, and 0 means an unknown error, so never treat a nonzero value as
		/// success.
		/// </summary>
		UnknownError = 0,
		InvalidAlarmClass = 1,
		InvalidAlarmGroup = 2,
		AlarmDisabled = 3,
		IsAlreadyActivated = 4,
		Succeeded = 5,
		InvalidAlarmId = 6,
		// Used by the project runtime (109).
		AlarmsNotUpToDate = 7,

	}

	/// <summary>
	/// Ergebnis eines DoChangedAlarms()-Aufrufes
	/// </summary>
	public enum RemChangedAlarmSuccess
	{
		/// <summary>
		/// Succeeded is 3 in this enum.
		/// </summary>
		UnknownError = 0,
		AlarmNotActive = 1,
		SkipedActivationSameState = 2,
		Succeeded = 3
	}
	//============================================================================
	//
	//============================================================================
	public enum RemRaldeRenServers
  {
    VariableServer = 0,
    AlarmServer = 1,
    UserManagerServer = 2,
    RecipeServer = 3,
    TrendServer = 4,
    LoggingServer = 5,
    LanguageServer = 6,
    StorageManager = 7,
    PowerfailManager = 8,
    ExternalBase = 9,
      // The earlier model's names, still used by the XAML data layer (098).
      VariableSystem = 20,
      AlarmSystem = 21,
      RecipeSystem = 22,
      ResourceSystem = 23,
      Variables = 24,
      Recipes = 25,
      Trends = 26,
      Users = 27,
      Texts = 28,
      Events = 29,
      Logging = 30,
      CentralUserManagement = 31,
      // Used by the MDB project runtime (110).
      LogHistory,
      RaldeRenLog,
      RaldeRenMDBRuntime
  }


  /// <summary>
  /// The declared values are not in numeric order. Nothing is -1, Variable is 0 and Language is 1.
  /// </summary>
  public enum RemUnitClassSwitchType
  {
    Nothing = -1,
    Language = 1,
    Variable = 0,
    BulbStart = 2,
    BulbEnd = 3,
    // Used by the MDB project runtime (110).
    Decimal,
    String
  }

  //============================================================================
  //
  //============================================================================
  public enum RemLogicOperator
  {
    /// <summary>
    /// First marks a clause that has no logical link to a previous one.
    /// </summary>
    First = 0,
    And = 1,
    Or = 2
  }

  //============================================================================
  //
  //============================================================================
  public enum RemComparison
  {
    Equals = 0,
    NotEquals = 1,
    Like = 2,
    NotLike = 3,
    GreaterThan = 4,
    GreaterOrEquals = 5,
    LessThan = 6,
    LessOrEquals = 7,
    In = 8,
    NotIn = 9,
    Between = 10,
    NotBetween = 11
  }


  public enum RemTrendFilterModes
  {
    /// <summary>
    /// no filtering
    /// </summary>
    NoFilter = 0,
    /// <summary>
    /// Average value of values in the same time range as sample intervall
    /// </summary>
    AverageValue = 1,
    /// <summary>
    /// averaging of all values in one sample intervall
    /// </summary>
    Averaging = 2,
    /// <summary>
    /// Max of all values in one sample
    /// </summary>
    Max = 3,
    /// <summary>
    /// Min of all values in one sample
    /// </summary>
    Min = 4
  }

  //============================================================================
  //
  //============================================================================
  public enum RemRecipeActionSuccess
  {
    /// <summary>
    /// No explicit values are given, so the members are numbered from 0 in order. Inserting a
    /// member in the middle shifts every later code seen by clients.
    /// </summary>
    None, // No action for this member.
    Succeeded, // This member was successfully read or written.
    FileNotFound, // The recipe file does not exist.
    FileCorrupted, // The recipe file is corrupt and cannot be accessed.
    HasMemberErrors, // The recipe has members with errors.
    NoRecipeClass, // No recipe with this default name found.
    UnknownError, // An unknown error occurred.
    InvalidParameter, // An invalid parameter was passed to the function.
    Locked, // The recipe file is locked by another user and cannot be changed.
    FileNotCreated, // The recipe file could not be created.
    UnableToOverwrite, // The recipe file is read only and cannot be overwritten.
    NoBufferedValues, // There are no buffered values for reading, or the buffer is empty when writing.
    ExceededMaxFiles, // The recipe has more members than specified in Max Instances in Variable Group / Recipe configuration dialog.
    ExceededRecursionsDepth, // The recipe has reached the maximum recursion depth as specified in Max Recursion Depth in Variable Group / Recipe configuration dialog.
    RecipeSuccessSaveFileOverwritten, // The recipe file was saved over an existing file.
    // Used by the MDB project runtime (110).
    ACCESS_DENIED,
    FAILED,
    LOADED_WITH_ERRORS,
    NOT_EXECUTED,
    PATH_NOT_FOUND,
    PartiallySuccessful,
    RemRecipeCannotInvoked,
    RemRecipeFail
  };

  //============================================================================
  //
  //============================================================================
  public enum RemRecipeDefaultValueSource
  {
    DataType, // From data type
    Variable, // From variable
    Recipe,   // From recipe
    ClassInitValue // From the recipe class init values
  };

  //============================================================================
  //
  //============================================================================
  public enum RemRecipeChangedAction
  {
    LoadFileToBuffer, // Load into recipe buffer.
    ReadProcessToBuffer, // Read all variables into recipe buffer.
    SetDefaults, // Set default values.
    SetValues, // Set values transmitted directly by the client.
    LoadFileToProcess, // Load into process variables.
    WriteBufferToProcess, // Variable values are written directly from the recipe buffer into the variables.
    SaveBufferToFile, // Save recipe buffer into recipe file.
    SetToProcess,
    FileChanged,
    Create,
    Delete,
    ChangeBufferInProject,
    // Used by the MDB project runtime (110).
    LoadFile,
    Loaded,
    OverwritePlc,
    ReadCompleteFromPlc,
    RecipeLoaded,
    ReloadOldAndGet,
    RemRecipeAfter_load_from_process_a,
    RemRecipeBefore_write_to_tags_a,
    RestoreFile,
    RestoreRam,
    Save,
    SaveFile,
    SavedToFileAutomatic,
    Sent,
    SentFromFileAutomatic,
    WriteCompleteToPlc
  };

  //============================================================================
  //
  //============================================================================
  public enum RemRecipeMemberErrorCode
  {
    Succeeded, // The action was successful.
    Unknown, // Unknown error
    MemberNotFound, // The member cannot be found in the recipe.
    NoMember, // It is attempted to load a member that is not configured for the recipe.
    DatatypeConversionError, // The value cannot be converted to the correct data type.
    VariableDoesNotExist, // The variable defined in the recipe does not exist in the project.
    CommunicationError, // Communication error to an external PLC.
    SubRecipeHasError,  // A subrecipe is read only / could not be created / does not exist on the drive / could not be overwritten.
    OldValueForMember,
    CannotWriteNotInBuffer,
    // Used by the MDB project runtime (110).
    RE_FORMATERROR,
    RE_LIMITVIOLATION,
    RE_TOOMANYDATA
  };

  //============================================================================
  //
  //============================================================================
  public enum RemRecipeChangedSource
  {
    Application, // Change caused by the recipe engine.
    System,
    // Used by the MDB project runtime (110).
    Client,
    Script
  }

  //============================================================================
  //
  //============================================================================
  public enum RemVariableValueErrorCode
  {
    /// <summary>
    /// Success is 0 and every error is negative, so a caller can test "&lt; 0". The numbers are not
    /// contiguous; -3 to -5, -7 and -14 are unused.
    /// </summary>
    Error = -1, // the variable has an error and can’t be evaluated, in addition VWS_WRITE_ERROR or VWS_READ_ERROR could be combine. The variable is not in fix connected state to a driver
    InvalidHandle = -2, // the used handle is invalid or not defined
    Succeeded = 0, // the variable could be read, written correct
    CommFailure = -6, // there was any problem in the communication with the other partner
    /// <summary>
    /// The marked codes are tagged with ProjectServerType.Tortabex through
    /// ProjectServerRelatedAttribute.
    /// </summary>
    [ProjectServerRelatedAttribute(ProjectServerType.Tortabex)]
    Timeout = -8, // the variable is not used, because the variable value was not read in the last time
    [ProjectServerRelatedAttribute(ProjectServerType.Tortabex)]
    RequestError = -9, // returned if there any problem on the local process as well
    NoWriteAccess = -10, // the variable is read only
    NoReadAccess = -11, // the variable is write only
    TypeMismatch = -12, // the datatype of the variable does not match with the required datatype of the written value 
    TypeOverflow = -13, // the value overflows the permissible value range of the destination data type
    [ProjectServerRelatedAttribute(ProjectServerType.Tortabex)]
    DuplicateHandle = -15, // this variable is added two times to the handle
    VariableNotFound = -3,
    VariableNotAvailable = -4,
    NoChannel = -5,
    WriteFailed = -7,
    NotSupported = -14,
    InvalidValue = -16,
    LanguageModelNotSupported = -17,
    PlcNotConfigured = -18,
    PlcNotRecognized = -19,
    UnknownConnectionGuid = -20,
    UnknownDriver = -21,
    VariableExistsOnlyOnServer = -22,
    Unknown = -23,
    NotInitialized = -24,
    QualityError = -25,
    NotSynchronized = -26,
    // Used by the MDB project runtime (110).
    ErrorBadRightReadOnlyVariable = -27,
    ErrorWriteOnLocked = -28
  }

  //============================================================================
  //
  //============================================================================
  public enum RemExtAlarmParamType
  {
    None,
    Long,
    Double,
    Text,
    File,
    Image,
    // Used by the MDB project runtime (110).
    DateTimeParameter,
    TimeParameter
  }

}
