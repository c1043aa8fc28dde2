using System.ComponentModel;

using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LLM
{
    /// <summary>
    /// Each member's Description label is its readable text, and EnumDescriptionTypeConverter is
    /// attached so conversions can use that label instead of the member name. Codes are returned as
    /// negative values with zero meaning success, so callers can test for failure with a simple
    /// less-than-zero check.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum LLM_ERROR_CODES
    {
        /// <summary>
        /// LLM interface call OK
        /// </summary>
        [Description("INTERFACE_OK")]
        E_LLM_INTERFACE_OK = 0,

        [Description("INTERFACE_OK")]
        LLM_ERROR_CODE_NONE = E_LLM_INTERFACE_OK,

        [Description("INTERFACE_OK")]
        OK = E_LLM_INTERFACE_OK,

        /// <summary>
        /// Failure codes count down from -5001. The sequence has gaps (-5010 to -5015, -5017,
        /// -5018, -5020, -5040, -5044, -5050), so the set of valid values cannot be derived from a
        /// numeric range.
        /// </summary>
        [Description("INTERFACE_NULLPOINTER")]
        E_LLM_INTERFACE_NULLPOINTER = -5001,

        /// <summary>
        /// This and the next two codes all concern a data size: too small, too large (over the 10
        /// MByte limit), or otherwise unusable.
        /// </summary>
        [Description("DATASIZE_TOO_SMALL")]
        E_LLM_DATASIZE_TOO_SMALL = -5002,

        /// <summary>
        /// The size of the contained data is too big (The maximum size is limited to 10 MBytes)
        /// </summary>
        [Description("DATASIZE_TOO_LARGE")]
        E_LLM_DATASIZE_TOO_LARGE = -5003,

        /// <summary>
        /// Converting a raw int to this enum never fails. A code that is not declared here still
        /// converts, but it matches no member and has no Description label.
        /// </summary>
        [Description("INVALID_DATASIZE")]
        E_LLM_INVALID_DATASIZE = -5004,

        [Description("INVALID_INSTANCE_ID")]
        E_LLM_INVALID_INSTANCE_ID = -5005,

        /// <summary>
        /// INVALID_INSTANCE_ID reports a malformed id, whereas this code reports a well-formed id
        /// that is not known.
        /// </summary>
        [Description("INSTANCE_ID_NOT_FOUND")]
        E_LLM_INSTANCE_ID_NOT_FOUND = -5006,

        /// <summary>
        /// Error if the license file can not be opened
        /// </summary>
        [Description("FILE_OPEN_ERROR")]
        E_LLM_FILE_OPEN_ERROR = -5007,

        [Description("UNKNOWN_COMMAND")]
        E_LLM_UNKNOWN_COMMAND = -5008,

        [Description("OPEN_INTERFACE_ERROR")]
        E_LLM_OPEN_INTERFACE_ERROR = -5009,

        [Description("COMPONENT_LIST_FULL")]
        E_LLM_COMPONENT_LIST_FULL = -5016,

        [Description("COMPONENT_ALREADY_REGISTERED")]
        E_LLM_COMPONENT_ALREADY_REGISTERED = -5019,

        [Description("CLOSE_SHARED_MEM_ERROR")]
        E_LLM_CLOSE_SHARED_MEM_ERROR = -5021,

        [Description("COMPONENT_NOT_REGISTERED_FOR_SERVICE")]
        E_LLM_COMPONENT_NOT_REGISTERED_FOR_SERVICE = -5022,

        [Description("INITIALISATION_TIMEOUT")]
        E_LLM_INITIALISATION_TIMEOUT = -5023,

        [Description("CONCURRENT_ACCESS")]
        E_LLM_CONCURRENT_ACCESS = -5024,

        [Description("INVALID_LIST_INDEX")]
        E_LLM_INVALID_LIST_INDEX = -5025,

        [Description("INTERFACE_NOT_OPENED")]
        E_LLM_INTERFACE_NOT_OPENED = -5026,

        [Description("INTERFACE_ALREADY_OPENED")]
        E_LLM_INTERFACE_ALREADY_OPENED = -5027,

        [Description("INITIALIZATION_NOT_FINISHED")]
        E_LLM_INITIALIZATION_NOT_FINISHED = -5028,

        [Description("INTERFACE_PROCESS_LIST_FULL")]
        E_LLM_INTERFACE_PROCESS_LIST_FULL = -5029,

        [Description("INTERFACE_PROCESSID_NOT_FOUND")]
        E_LLM_INTERFACE_PROCESSID_NOT_FOUND = -5030,

        [Description("DEADLOCK_NOT_REMOVED")]
        E_LLM_DEADLOCK_NOT_REMOVED = -5031,

        /// <summary>
        /// Not to be confused with INVALID_LIST_HEADER at -5067, which is a separate code with a
        /// nearly identical label.
        /// </summary>
        [Description("INVALID_LISTHEADER")]
        E_LLM_INVALID_LISTHEADER = -5032,

        [Description("LIST_FULL")]
        E_LLM_LIST_FULL = -5033,

        [Description("COMPONENT_NOT_FOUND")]
        E_LLM_COMPONENT_NOT_FOUND = -5034,

        [Description("LIST_ELEMENT_NOT_OCCUPIED")]
        E_LLM_LIST_ELEMENT_NOT_OCCUPIED = -5035,

        [Description("LIST_ELEMENT_NOT_FOUND")]
        E_LLM_LIST_ELEMENT_NOT_FOUND = -5036,

        [Description("INVALID_LIST_TYPE")]
        E_LLM_INVALID_LIST_TYPE = -5037,

        [Description("MAX_RECURSION_DEPTH_EXCEEDED")]
        E_LLM_MAX_RECURSION_DEPTH_EXCEEDED = -5038,

        [Description("LOAD_LIBRARY_FAILED")]
        E_LLM_LOAD_LIBRARY_FAILED = -5039,

        [Description("OPEN_LIBRARY_FAILED")]
        E_LLM_OPEN_LIBRARY_FAILED = -5041,

        [Description("CLOSE_LIBRARY_FAILED")]
        E_LLM_CLOSE_LIBRARY_FAILED = -5042,

        [Description("INVALID_VERSION")]
        E_LLM_INVALID_VERSION = -5043,

        [Description("INVALID_DATATYPE")]
        E_LLM_INVALID_DATATYPE = -5045,

        [Description("CREATE_DIR_FAILED")]
        E_LLM_CREATE_DIR_FAILED = -5046,

        [Description("FILE_WRITE_ERROR")]
        E_LLM_FILE_WRITE_ERROR = -5047,

        [Description("ENABLE_TESTMODE_FAILED")]
        E_LLM_ENABLE_TESTMODE_FAILED = -5048,

        /// <summary>
        /// This member and INVALID_DATASTRUCTURE share the value -5049. Converting -5049 back to a
        /// name or label can therefore give either member, so one cannot be told from the other.
        /// </summary>
        [Description("TESTMODE_NOT_ENABLED")]
        E_LLM_TESTMODE_NOT_ENABLED = -5049,

        /// <summary>
        /// Duplicate of -5049, see TESTMODE_NOT_ENABLED. A switch statement cannot have case labels
        /// for both members.
        /// </summary>
        [Description("INVALID_DATASTRUCTURE")]
        E_LLM_INVALID_DATASTRUCTURE = -5049,

        [Description("LIST_ELEMENT_NOT_MARKED_EXCLUSIVE")]
        E_LLM_LIST_ELEMENT_NOT_MARKED_EXCLUSIVE = -5051,

        [Description("OUT_OF_MEMORY")]
        E_LLM_OUT_OF_MEMORY = -5052,

        [Description("REGISTRATION_AT_LEM_FAILED")]
        E_LLM_REGISTRATION_AT_LEM_FAILED = -5053,

        [Description("LOAD_LHM_INTERFACE_FAILED")]
        E_LLM_LOAD_LHM_INTERFACE_FAILED = -5054,

        /// <summary>
        /// The label spells LMH as "LMH", while the loading counterpart above uses "LHM". Both
        /// labels are matched as they stand.
        /// </summary>
        [Description("UNLOAD_LMH_INTERFACE_FAILED")]
        E_LLM_UNLOAD_LMH_INTERFACE_FAILED = -5055,

        [Description("LOAD_LANROVEL_LICENSE_LIB_FAILED")]
        E_LLM_LOAD_LANROVEL_LICENSE_LIB_FAILED = -5056,

        /// <summary>
        /// Error checking crc32 checksum of license file
        /// </summary>
        [Description("LICENSE_FILE_CHECKSUM_ERROR")]
        E_LLM_LICENSE_FILE_CHECKSUM_ERROR = -5057,

        [Description("LOAD_LICENSE_FILE_FAILED")]
        E_LLM_LOAD_LICENSE_FILE_FAILED = -5058,

        [Description("CLOCK_GETTIME_FAILED")]
        E_LLM_CLOCK_GETTIME_FAILED = -5059,

        [Description("GET_COMPONENTDATA_FAILED")]
        E_LLM_GET_COMPONENTDATA_FAILED = -5060,

        [Description("RELATIONSHIP_NOT_FOUND")]
        E_LLM_RELATIONSHIP_NOT_FOUND = -5061,

        [Description("INTERFACE_BILLED_SUBTYPES_LIST_FULL")]
        E_LLM_INTERFACE_BILLED_SUBTYPES_LIST_FULL = -5062,

        /// <summary>
        /// Error when trying to open license file in read mode.
        /// </summary>
        [Description("FILE_READ_ERROR")]
        E_LLM_FILE_READ_ERROR = -5063,

        [Description("XML_PARSER_ERROR")]
        E_LLM_XML_PARSER_ERROR = -5064,

        /// <summary>
        /// Budget not found by this name.
        /// </summary>
        [Description("BUDGET_NOT_FOUND")]
        E_LLM_BUDGET_NOT_FOUND = -5065,

        /// <summary>
        /// Budget too low for this getBudget request.
        /// </summary>
        [Description("BUDGET_TOO_LOW")]
        E_LLM_BUDGET_TOO_LOW = -5066,

        /// <summary>
        /// Element of licenseContainer has inpropriate header for finding budget.
        /// </summary>
        [Description("INVALID_LIST_HEADER")]
        E_LLM_INVALID_LIST_HEADER = -5067,

        /// <summary>
        /// A given index (e.g. stored in LLM_BUDGET_DATA.budgetListIndex) does not point to a valid budget.
        /// </summary>
        [Description("INVALID_BUDGET_INDEX")]
        E_LLM_INVALID_BUDGET_INDEX = -5068,

        /// <summary>
        /// Registered acceleration class is lower than the one allowed by the license budget
        /// </summary>
        [Description("REGISTERED_AC_LOWER")]
        E_LLM_REGISTERED_AC_LOWER = -5069,

        /// <summary>
        /// Registered acceleration class is higher than the one allowed by the license budget
        /// </summary>
        [Description("REGISTERED_AC_HIGHER")]
        E_LLM_REGISTERED_AC_HIGHER = -5070,

        /// <summary>
        /// The provided configuration parameter was not found in conf.xml
        /// </summary>
        [Description("UNKNOWN_CONF_COMMAND")]
        E_LLM_UNKNOWN_CONF_COMMAND = -5071,

        /// <summary>
        /// Blacklist is full
        /// </summary>
        [Description("BLACKLIST_FULL")]
        E_LLM_BLACKLIST_FULL = -5072,

        /// <summary>
        /// no template in the license xml file
        /// </summary>
        [Description("LICENSE_TEMPLATE_NOT_FOUND")]
        E_LLM_LICENSE_TEMPLATE_NOT_FOUND = -5073,

        /// <summary>
        /// Invalid license key
        /// </summary>
        [Description("INVALID_LICENSE_KEY")]
        E_LLM_INVALID_LICENSE_KEY = -5074,

        /// <summary>
        /// Names the same kind of failure that INVALID_LICENSE_KEY and the budget codes report, but
        /// for a name and instance path pair that do not fit together.
        /// </summary>
        [Description("INVALID_NAME_INSTANCE_PATH_COMBINATION")]
        E_LLM_INVALID_NAME_INSTANCE_PATH_COMBINATION = -5075,

        /// <summary>
        /// CRC computing has an error
        /// </summary>
        [Description("CRC_ERROR")]
        E_LLM_CRC_ERROR = -5076,

        /// <summary>
        /// blacklist iterator is at end of blacklist
        /// </summary>
        [Description("END_OF_BLACKLIST")]
        E_LLM_END_OF_BLACKLIST = -5077,

        /// <summary>
        /// entry not found in ComponentList
        /// </summary>
        [Description("ENTRY_NOT_FOUND_IN_COMPONENTLIST")]
        E_LLM_ENTRY_NOT_FOUND_IN_COMPONENTLIST = -5078,
    }


}
