/*
 * Declares the enums used to talk to the LMH layer: component types, signed error codes, service
 * ids, and the OPC UA and UI runtime subtypes. Each enum lists the numeric values the other side
 * expects, then alias members whose names the service providers use. An alias adds no new value;
 * it points at an existing member. Because aliases share values, converting a value back to text
 * with Enum.ToString may give either name, so compare by value, not by name.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;

namespace FAST.UI.Runtime
{
    /// <summary>
    /// LMH_COMPONENT_TYPE
    /// </summary>
    public enum LMH_COMPONENT_TYPE : uint
    {
        /// <summary>
        /// Zero means no component type and every other member is a nonzero code; the aliases below
        /// reuse these codes rather than adding new ones.
        /// </summary>
        LMH_COMPONENT_TYPE_None = 0x0,
        LMH_COMPONENT_TYPE_Data_Analytics = 0x25B,
        LMH_COMPONENT_TYPE_Cloud_Connectivity = 0x25A,
        LMH_COMPONENT_TYPE_Data_Management = 0x259,
        LMH_COMPONENT_TYPE_General_Application_Module = 0x228,
        LMH_COMPONENT_TYPE_General_Machine_Module = 0x227,
        LMH_COMPONENT_TYPE_Machine_Module = 0x1F8,
        LMH_COMPONENT_TYPE_Technology_Application = 0x1F7,
        LMH_COMPONENT_TYPE_Technology_Module = 0x1F5,
        /// <summary>
        /// The largest value in this enum; members are listed in no numeric order, so a range check
        /// cannot rely on declaration order.
        /// </summary>
        LMH_COMPONENT_TYPE_Functional_Unit = 0x270F,
        LMH_COMPONENT_TYPE_Virtual_Encoder_Axis = 0x195,
        LMH_COMPONENT_TYPE_Real_Encoder_Axis = 0x194,
        LMH_COMPONENT_TYPE_Virtual_Axis = 0x193,
        LMH_COMPONENT_TYPE_Motion_Axis = 0x192,
        LMH_COMPONENT_TYPE_Logic_Axis = 0x191,
        LMH_COMPONENT_TYPE_Robot_Kinematic = 0x12E,
        LMH_COMPONENT_TYPE_Single_Axis_Kinematik = 0x12D,
        LMH_COMPONENT_TYPE_UI_Server = 0xD1,
        LMH_COMPONENT_TYPE_UI_Client = 0xD0,
        LMH_COMPONENT_TYPE_OPC_UA_Server = 0xCF,
        LMH_COMPONENT_TYPE_OPC_UA_Client = 0xCE,
        LMH_COMPONENT_TYPE_Ethernet = 0xCD,
        LMH_COMPONENT_TYPE_Fieldbus_Master = 0xCC,
        LMH_COMPONENT_TYPE_Fieldbus_Slave = 0xCB,
        LMH_COMPONENT_TYPE_ECAT_Master = 0xCA,
        LMH_COMPONENT_TYPE_ECAT_Slave = 0xC9,
        LMH_COMPONENT_TYPE_Linux_Runtime = 0x67,
        LMH_COMPONENT_TYPE_IEC_Runtime = 0x66,
        LMH_COMPONENT_TYPE_Device = 0x65,

        // names the service providers (030) use
        LMH_COMPONENT_TYPE_HARDWARE = LMH_COMPONENT_TYPE_Device,
        /// <summary>
        /// LMH_COMPONENT_RUNTIME has the same value, 0x67, as LMH_COMPONENT_TYPE_Linux_Runtime, so
        /// the two names compare equal.
        /// </summary>
        LMH_COMPONENT_RUNTIME = LMH_COMPONENT_TYPE_Linux_Runtime,
        /// <summary>
        /// LMH_COMPONENT_APPLICATION equals the general application module code, 0x228.
        /// </summary>
        LMH_COMPONENT_APPLICATION = LMH_COMPONENT_TYPE_General_Application_Module,
    }

    /// <summary>
    /// LMH_ERROR_CODES
    /// </summary>
    public enum LMH_ERROR_CODES
    {
        /// <summary>
        /// Zero is success and each failure is a distinct negative number from -1 down to -61, so a
        /// result below zero marks an error.
        /// </summary>
        E_LMH_INTERFACE_OK = 0,
        E_LMH_INTERFACE_NULLPOINTER = -1,
        E_LMH_DATASIZE_TOO_SMALL = -2,
        E_LMH_DATASIZE_TOO_LARGE = -3,
        E_LMH_INVALID_DATASIZE = -4,
        E_LMH_INVALID_INSTANCE_ID = -5,
        E_LMH_INSTANCE_ID_NOT_FOUND = -6,
        E_LMH_FILE_OPEN_ERROR = -7,
        E_LMH_UNKNOWN_COMMAND = -8,
        E_LMH_OPEN_INTERFACE_ERROR = -9,
        E_LMH_SERVICE_REGISTRATION_ERROR = -10,
        E_LMH_SERVICE_NOT_AVAILABLE = -11,
        E_LMH_MAX_NUMBER_OF_SERVICES_EXCEEDED = -12,
        E_LMH_SERVICE_LIST_FULL = -13,
        E_LMH_INVALID_SERVICE_ID = -14,
        E_LMH_MAX_NUMBER_OF_RELATIONSHIPS_EXCEEDED = -15,
        E_LMH_COMPONENT_LIST_FULL = -16,
        E_LMH_NUMBER_OF_SERVICES_IS_ZERO = -17,
        E_LMH_SERVICE_UNREGISTRATION_ERROR = -18,
        E_LMH_COMPONENT_ALREADY_REGISTERED = -19,
        E_LMH_SERVICE_INTERFACE_NOT_REGISTERED = -20,
        E_LMH_CLOSE_SHARED_MEM_ERROR = -21,
        E_LMH_COMPONENT_NOT_REGISTERED_FOR_SERVICE = -22,
        E_LMH_INITIALISATION_TIMEOUT = -23,
        E_LMH_CONCURRENT_ACCESS = -24,
        E_LMH_INVALID_LIST_INDEX = -25,
        E_LMH_INTERFACE_NOT_OPENED = -26,
        E_LMH_INTERFACE_ALREADY_OPENED = -27,
        E_LMH_INITIALIZATION_NOT_FINISHED = -28,
        E_LMH_INTERFACE_PROCESS_LIST_FULL = -29,
        E_LMH_INTERFACE_PROCESSID_NOT_FOUND = -30,
        E_LMH_DEADLOCK_NOT_REMOVED = -31,
        E_LMH_INVALID_LISTHEADER = -32,
        E_LMH_LIST_FULL = -33,
        E_LMH_COMPONENT_NOT_FOUND = -34,
        E_LMH_LIST_ELEMENT_NOT_OCCUPIED = -35,
        E_LMH_LIST_ELEMENT_NOT_FOUND = -36,
        E_LMH_INVALID_LIST_TYPE = -37,
        E_LMH_MAX_RECURSION_DEPTH_EXCEEDED = -38,
        E_LMH_INVALID_NUMBER_OF_RELATIONSHIPS = -39,
        E_LMH_LEM_INTERFACE_ALREADY_INITIALIZED = -40,
        E_LMH_OPEN_LEM_LIBRARY_FAILED = -41,
        E_LMH_LEM_INTERFACE_NOT_OPENED = -42,
        E_LMH_INVALID_VERSION = -43,
        E_LMH_REGISTER_OWN_DEVICE_FAILED = -44,
        E_LMH_INVALID_DATATYPE = -45,
        E_LMH_CREATE_DIR_FAILED = -46,
        E_LMH_FILE_WRITE_ERROR = -47,
        E_LMH_ENABLE_TESTMODE_FAILED = -48,
        E_LMH_TESTMODE_NOT_ENABLED = -49,
        E_LMH_INVALID_NUMBER_OF_SERVICE_REGISTRATIONS = -50,
        E_LMH_LIST_ELEMENT_NOT_MARKED_EXCLUSIVE = -51,
        E_LMH_OUT_OF_MEMORY = -52,
        E_LMH_INVALID_CONFIG_FILE = -53,
        E_LMH_INVALID_CONFIGURATION_VALUE = -54,
        E_LMH_INTERFACE_NOT_AVAILABLE = -55,
        E_LMH_INVALID_DATASTRUCTURE = -56,
        E_LMH_OPEN_SERVICE_LIBRARY_FAILED = -57,
        E_LMH_CLOSE_SERVICE_LIBRARY_FAILED = -58,
        E_LMH_INVALID_PROCESS_ID = -59,
        E_LMH_PROCESS_NOT_AVAILABLE = -60,
        E_LMH_INVALID_NAME_INSTANCE_PATH_COMBINATION = -61,

        // names the service providers (030) use
        LMH_SUCCESS = E_LMH_INTERFACE_OK,
        /// <summary>
        /// LMH_NOT_SUPPORTED maps onto -11, so a not-supported result and a service-not-available
        /// result are the same value and cannot be told apart.
        /// </summary>
        LMH_NOT_SUPPORTED = E_LMH_SERVICE_NOT_AVAILABLE,
        /// <summary>
        /// The -19 code also serves as the already-registered result for a base service.
        /// </summary>
        LMH_ERR_BASE_SERVICE_ALREADY_REGISTERED = E_LMH_COMPONENT_ALREADY_REGISTERED,
    }

    /// <summary>
    /// LMH_SERVICE_ID
    /// </summary>
    public enum LMH_SERVICE_ID : uint
    {
        /// <summary>
        /// Zero marks an invalid service id; valid ids run from 1 to 4.
        /// </summary>
        LMH_SERVICE_INVALID = 0x0,
        LMH_SERVICE_LMH = 0x1,
        LMH_SERVICE_LEM = 0x2,
        LMH_SERVICE_LSH = 0x3,
        LMH_SERVICE_LLM = 0x4,
        /// <summary>
        /// One past the last valid id, 4, so it can serve as an exclusive upper bound when an id is
        /// checked.
        /// </summary>
        LMH_SERVICE_max = 0x5,

        // names the service providers (030) use
        LMH_SERVICE_ERRORMANAGEMENT = LMH_SERVICE_LEM,
        /// <summary>
        /// SERVICE_ID_LLM is the same id, 4, as LMH_SERVICE_LLM.
        /// </summary>
        SERVICE_ID_LLM = LMH_SERVICE_LLM,
    }

    /// <summary>
    /// LMH_SUBTYPE_OPCUA
    /// </summary>
    public enum LMH_SUBTYPE_OPCUA : uint
    {
        /// <summary>
        /// Has the value 3, the same number as the UI client subtype; the two belong to separate
        /// enums, so their types keep them apart.
        /// </summary>
        LMH_SUBTYPE_OPC_UA_ADDITIONAL_CLIENT_CONNECTION = 0x3,
    }

    /// <summary>
    /// LMH_SUBTYPE_UI_RUNTIME
    /// </summary>
    public enum LMH_SUBTYPE_UI_RUNTIME : uint
    {
        LMH_SUBTYPE_UI_CLIENT_CONNECTION = 0x3,
        /// <summary>
        /// SPID_UI_RT is a second name for subtype 3.
        /// </summary>
        SPID_UI_RT = LMH_SUBTYPE_UI_CLIENT_CONNECTION,
    }
}
