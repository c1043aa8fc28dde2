/*
 * Defines the enumerations for component models, service identifiers, tree relationships, and
 * numeric component and subtype codes. Three of them use EnumDescriptionTypeConverter, so string
 * conversion goes through its lookup: members with a Description show that text, and members
 * without one show their name.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace FAST.UI.Runtime
{
    /// <summary>
    /// Identifiers cannot start with a digit, so each model name is prefixed with an underscore;
    /// the values are implicit, from 0 for _i950 to 10 for _c250.
    /// </summary>
    public enum ComponentType
    {
        _i950, _8400, _c300, _3200c, _io1000, _i700, _i500, _p300, _v800c, _v800p, _c250
    }

    /// <summary>
    /// No member carries a Description, so string conversion returns plain member names such as
    /// LMH_SERVICE_LEM.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum E_LMH_SERVICE_ID
    {
        /// <summary>
        /// As the first member, LMH_SERVICE_INVALID is 0, the value of any unassigned field of this
        /// type.
        /// </summary>
        LMH_SERVICE_INVALID, 

        LMH_SERVICE_LMH,
        LMH_SERVICE_LEM,
        LMH_SERVICE_LSH,
        LMH_SERVICE_LLM,
        LMH_SERVICE_LAM,

        /// <summary>
        /// Follows the five services numbered 1 to 5, so its value is 6, one past the last real
        /// service.
        /// </summary>
        LMH_SERVICE_max
    }

    /// <summary>
    /// UNKNOWN takes 0, so each model here sits one higher than its position in ComponentType; for
    /// example, the 8400 entry is 2 here and 1 there.
    /// </summary>
    public enum E_LMHTREE_COMPONENT
    {
        UNKNOWN,
        LMHTREE_COMPONENT_i900,
        LMHTREE_COMPONENT_8400,
        LMHTREE_COMPONENT_c300,
        LMHTREE_COMPONENT_3200c,
        LMHTREE_COMPONENT_io1000,
        LMHTREE_COMPONENT_i700,
        LMHTREE_COMPONENT_c500,
        LMHTREE_COMPONENT_p300,
        LMHTREE_COMPONENT_v800c,
        LMHTREE_COMPONENT_v800p,
        LMHTREE_COMPONENT_c250,

    }


    public enum E_LMHTREE_COMPTYPE_old
    {
        UNKNOWN,
        SOFTWARE,
        HARDWARE,
        SERVICE,
    }
    
    public enum E_LMHTREE_RELATIONSHIP
    {
        UNKNOWN,
        INTERNAL,
        EXTERNAL,      
    }

    /// <summary>
    /// Backed by uint so members can hold unsigned codes directly; 0x3 is the only defined subtype,
    /// so any other code converts to an empty string.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum E_LMH_SUBTYPE_OPCUA : uint
    {
        [Description("OPC UA Additional Client Connection")]
        LMH_SUBTYPE_OPC_UA_ADDITIONAL_CLIENT_CONNECTION = 0x3,
    }

    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum E_LMHTREE_COMPTYPE : uint
    {
        [Description("Data Analytics")]
        LMH_COMPONENT_TYPE_Data_Analytics = 0x25B,
        [Description("Cloud Connectivity")]
        LMH_COMPONENT_TYPE_Cloud_Connectivity = 0x25A,
        [Description("Data Management")]
        LMH_COMPONENT_TYPE_Data_Management = 0x259,
        [Description("General Application Module")]
        LMH_COMPONENT_TYPE_General_Application_Module = 0x228,
        [Description("General Machine Module")]
        LMH_COMPONENT_TYPE_General_Machine_Module = 0x227,
        [Description("Coordinated Motion Functions")]
        LMH_COMPONENT_TYPE_Coordinated_Motion_Functions = 0x1FA,
        [Description("Motion Control Functions")]
        LMH_COMPONENT_TYPE_Motion_Control_Functions = 0x1F9,
        [Description("Machine Module")]
        LMH_COMPONENT_TYPE_Machine_Module = 0x1F8,
        [Description("Technology Application")]
        LMH_COMPONENT_TYPE_Technology_Application = 0x1F7,
        [Description("Technology Module")]
        LMH_COMPONENT_TYPE_Technology_Module = 0x1F5,
        [Description("Technology Functions")]
        LMH_COMPONENT_TYPE_Technology_Functions = 0x1F4,
        [Description("Virtual Encoder Axis")]
        LMH_COMPONENT_TYPE_Virtual_Encoder_Axis = 0x195,
        [Description("Real Encoder Axis")]
        LMH_COMPONENT_TYPE_Real_Encoder_Axis = 0x194,
        [Description("Virtual Axis")]
        LMH_COMPONENT_TYPE_Virtual_Axis = 0x193,
        [Description("Motion Axis")]
        LMH_COMPONENT_TYPE_Motion_Axis = 0x192,
        [Description("Logic Axis")]
        LMH_COMPONENT_TYPE_Logic_Axis = 0x191,
        [Description("Robot Kinematic")]
        LMH_COMPONENT_TYPE_Robot_Kinematic = 0x12E,
        [Description("Single Axis Kinematik")]
        LMH_COMPONENT_TYPE_Single_Axis_Kinematik = 0x12D,
        [Description("Ethernet")]
        LMH_COMPONENT_TYPE_Ethernet = 0xCD,
        [Description("Fieldbus Master")]
        LMH_COMPONENT_TYPE_Fieldbus_Master = 0xCC,
        [Description("Fieldbus Slave")]
        LMH_COMPONENT_TYPE_Fieldbus_Slave = 0xCB,
        [Description("ECAT Master")]
        LMH_COMPONENT_TYPE_ECAT_Master = 0xCA,
        [Description("ECAT Slave")]
        LMH_COMPONENT_TYPE_ECAT_Slave = 0xC9,
        [Description("Linux Runtime")]
        LMH_COMPONENT_TYPE_Linux_Runtime = 0x67,
        [Description("IEC Runtime")]
        LMH_COMPONENT_TYPE_IEC_Runtime = 0x66,
        [Description("Device")]
        LMH_COMPONENT_TYPE_Device = 0x65,
        [Description("UI Server")]
        LMH_COMPONENT_TYPE_UI_Server = 0xD1,
        [Description("UI Client")]
        LMH_COMPONENT_TYPE_UI_Client = 0xD0,
        [Description("OPC UA Server")]
        LMH_COMPONENT_TYPE_OPC_UA_Server = 0xCF,
        [Description("OPC UA Client")]
        LMH_COMPONENT_TYPE_OPC_UA_Client = 0xCE,
    }
}
