/*
 * Defines the byte- and ushort-sized enums that describe a LEM event: its layer, whether it needs
 * acknowledging, its priority, target group, severity and event id. Several of these enums use 255
 * as a not-used marker. Alias members let the service providers use their own names for existing
 * values.
 */
using System;

namespace FAST.UI.Runtime
{
    /// <summary>
    /// Values 2 and 3 are not defined, and the data-processing layer 9 is the only member above the
    /// tech application layer.
    /// </summary>
    public enum LEM_LAYER : Byte
    {
        LEM_LA_SAFETY = 1,
        LEM_LA_BASE_SETTINGS = 4,
        LEM_LA_COMMUNICATION = 5,
        LEM_LA_KINEMATICS = 6,
        LEM_LA_MOTION = 7,
        LEM_LA_TECH_APPLICATION = 8,

        // names the service providers (030) use
        LMH_LEM_LAYER_FUNCTIONAL = LEM_LA_TECH_APPLICATION,
        LEM_LAYER_DATAPROCESSING = 9
    }

    public enum LEM_EVENT_CONTROL : Byte
    {
        NO_ACK_NEEDED = 0,
        ACK_NEEDED = 1,
        /// <summary>
        /// 255 means the field carries no acknowledgement setting; LEM_EVENT_CONTROL_DEFAULT below
        /// maps to it.
        /// </summary>
        EVENT_CONTROL_NOT_USED = 255,

        // names the service providers (030) use
        LEM_EVENT_CONTROL_NONE = NO_ACK_NEEDED,
        LEM_EVENT_CONTROL_DEFAULT = EVENT_CONTROL_NOT_USED
    }

    /// <summary>
    /// Priorities run from 0 to 5, with 255 for unset; the aliases name 0 as highest and 5 as low.
    /// </summary>
    public enum LEM_EVENT_PRIORITY : Byte
    {
        PRIO_0 = 0,
        PRIO_1 = 1,
        PRIO_2 = 2,
        PRIO_3 = 3,
        PRIO_4 = 4,
        PRIO_5 = 5,
        PRIORITY_INFO_NOT_USED = 255,

        // names the service providers (030) use
        LEM_EVENT_PRIORITY_HIGHEST = PRIO_0,
        LEM_EVENT_PRIORITY_LOW = PRIO_5,
        LEM_EVENT_PRIORITY_DEFAULT = PRIORITY_INFO_NOT_USED
    }

    public enum LEM_EVENT_TARGET_GROUP : Byte
    {
        USER_GROUP_1 = 1,
        USER_GROUP_2 = 2,
        USER_GROUP_3 = 3,
        USER_GROUP_4 = 4,
        USER_GROUP_5 = 5,
        MANUFACTURER_GROUP_2 = 12,
        GROUP_INFO_NOT_USED = 255,

        // names the service providers (030) use
        LEM_EVENT_TARGET_GROUP_4 = USER_GROUP_4,
        LEM_EVENT_TARGET_GROUP_NOTIFY_012 = MANUFACTURER_GROUP_2
    }

    public enum LEM_SEVERITY : Byte
    {
        LEM_SEV_NO_RESPONSE = 0,
        LEM_SEV_FAULT_CIA402 = 1,
        LEM_SEV_WARNING = 2,
        LEM_SEV_INFORMATION = 11,
        LEM_SEV_WARNING_LOG = 13,
        LEM_SEV_TROUBLE_LOG = 15,
        LEM_SEV_TROUBLE = 16,
        LEM_SEV_FAULT_LOG = 18,
        LEM_SEV_FAULT_FAST_STOP = 19,
        LEM_SEV_FAULT_QSP = 20,
        LEM_SEV_FAULT_QSP_CINH = 21,
        LEM_SEV_FAULT_CINH = 23,
        LEM_SEV_FAULT = 30,

        // names the service providers (030) use
        LEM_SEVERITY_RECOVER = LEM_SEV_INFORMATION,
        LEM_SEVERITY_WARNING = LEM_SEV_WARNING,
        LEM_SEVERITY_ERROR = LEM_SEV_FAULT
    }

    /// <summary>
    /// Event ids are 16-bit, which matches the ushort ErrorID and ErrorId fields of the notify and
    /// clear error records.
    /// </summary>
    public enum LEM_EVENT_ID : UInt16
    {
        FAST_UI_RUNTIME_STARTED  = 0x0,
        FAST_UI_RUNTIME_STOPPED  = 0x1,
        FAST_UI_RUNTIME_UNIVERSE = 0x42,
        FAST_UI_RUNTIME_TEST     = 0x1234,

        // names the service providers (030) use; a test error is cleared by its own id
        LEM_EVENT_RESERVED_FIRST = FAST_UI_RUNTIME_STARTED,
        LEM_EVENT_TEST_PLUGIN = FAST_UI_RUNTIME_TEST,
        LEM_EVENT_TEST_CLEAR = FAST_UI_RUNTIME_TEST,
        /// <summary>
        /// Unlike the other aliases, this is a new value, 0x2, and no member above shares it.
        /// </summary>
        LEM_EVENT_MAINTENANCE_MANUAL_LEM_CLEAR_COMPONENT_ERRORS = 0x2
    }
}
