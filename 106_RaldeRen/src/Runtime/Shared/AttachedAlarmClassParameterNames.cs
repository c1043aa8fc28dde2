using System;

namespace RaldeRen.Runtime.Shared
{
    /// <summary>
    /// Kind flags use the low bits 0x0001 to 0x0004 and state flags use 0x0010 to 0x0100, so the
    /// two groups never overlap. Each AttachedAlarmClassParameterNames value is one kind ORed with
    /// one state. Masking with 0x0007 recovers the kind, and masking with 0x01F0 recovers the
    /// state.
    /// </summary>
    [Flags]
    public enum AttachedAlarmClassParameterSectionalNames
    {
        /// <summary>
        /// Flag used for the sectional names
        /// </summary>
        BackColor = 0x0001,

        /// <summary>
        /// Flag used for the sectional names
        /// </summary>
        ForeColor = 0x0002,

        /// <summary>
        /// Flag used for the sectional names
        /// </summary>
        Icon = 0x0004,

        /// <summary>
        /// Flag used for the sectional names
        /// </summary>
        Active = 0x0010,

        /// <summary>
        /// Flag used for the sectional names
        /// </summary>
        ActiveAcknowledge = 0x0020,

        /// <summary>
        /// Flag used for the sectional names
        /// </summary>
        Inactive = 0x0040,

        /// <summary>
        /// Flag used for the sectional names
        /// </summary>
        InactiveAcknowledge = 0x0080,

        /// <summary>
        /// Flag used for the sectional names
        /// </summary>
        Cleared = 0x0100
    }

    /// <summary>
    /// Not marked [Flags]: every member is a fixed pair of one kind flag and one state flag, and
    /// each pair is distinct. Worked values: BackColorActive is 0x0001 | 0x0010 = 0x0011 (17),
    /// ForeColorInactive is 0x0002 | 0x0040 = 0x0042 (66), and IconCleared is 0x0004 | 0x0100 =
    /// 0x0104 (260). Changing a flag in AttachedAlarmClassParameterSectionalNames shifts every
    /// value built from it. No member equals 0, so default(AttachedAlarmClassParameterNames) is not
    /// a named member.
    /// </summary>
    public enum AttachedAlarmClassParameterNames
    {
        /// <summary>
        /// Without configuration, default cell background color
        /// </summary>
        BackColorActive = (int)(AttachedAlarmClassParameterSectionalNames.BackColor | AttachedAlarmClassParameterSectionalNames.Active),

        /// <summary>
        /// Without configuration, default cell background color
        /// </summary>
        BackColorActiveAcknowledge = (int)(AttachedAlarmClassParameterSectionalNames.BackColor | AttachedAlarmClassParameterSectionalNames.ActiveAcknowledge),

        /// <summary>
        /// Without configuration, default cell background color
        /// </summary>
        BackColorInactive = (int)(AttachedAlarmClassParameterSectionalNames.BackColor | AttachedAlarmClassParameterSectionalNames.Inactive),

        /// <summary>
        /// Without configuration, default cell background color
        /// </summary>
        BackColorInactiveAcknowledge = (int)(AttachedAlarmClassParameterSectionalNames.BackColor | AttachedAlarmClassParameterSectionalNames.InactiveAcknowledge),

        /// <summary>
        /// Without configuration, default cell background color
        /// </summary>
        BackColorCleared = (int)(AttachedAlarmClassParameterSectionalNames.BackColor | AttachedAlarmClassParameterSectionalNames.Cleared),

        /// <summary>
        /// Without configuration, default cell foreground color
        /// </summary>
        ForeColorActive = (int)(AttachedAlarmClassParameterSectionalNames.ForeColor | AttachedAlarmClassParameterSectionalNames.Active),

        /// <summary>
        /// Without configuration, default cell foreground color
        /// </summary>
        ForeColorActiveAcknowledge = (int)(AttachedAlarmClassParameterSectionalNames.ForeColor | AttachedAlarmClassParameterSectionalNames.ActiveAcknowledge),

        /// <summary>
        /// Without configuration, default cell foreground color
        /// </summary>
        ForeColorInactive = (int)(AttachedAlarmClassParameterSectionalNames.ForeColor | AttachedAlarmClassParameterSectionalNames.Inactive),

        /// <summary>
        /// Without configuration, default cell foreground color
        /// </summary>
        ForeColorInactiveAcknowledge = (int)(AttachedAlarmClassParameterSectionalNames.ForeColor | AttachedAlarmClassParameterSectionalNames.InactiveAcknowledge),

        /// <summary>
        /// Without configuration, default cell foreground color
        /// </summary>
        ForeColorCleared = (int)(AttachedAlarmClassParameterSectionalNames.ForeColor | AttachedAlarmClassParameterSectionalNames.Cleared),

        /// <summary>
        /// Without configuration, there will be not shown any icons
        /// </summary>
        IconActive = (int)(AttachedAlarmClassParameterSectionalNames.Icon | AttachedAlarmClassParameterSectionalNames.Active),

        /// <summary>
        /// Without configuration, there will be not shown any icons
        /// </summary>
        IconActiveAcknowledge = (int)(AttachedAlarmClassParameterSectionalNames.Icon | AttachedAlarmClassParameterSectionalNames.ActiveAcknowledge),

        /// <summary>
        /// Without configuration, there will be not shown any icons
        /// </summary>
        IconInactive = (int)(AttachedAlarmClassParameterSectionalNames.Icon | AttachedAlarmClassParameterSectionalNames.Inactive),

        /// <summary>
        /// Without configuration, there will be not shown any icons
        /// </summary>
        IconInactiveAcknowledge = (int)(AttachedAlarmClassParameterSectionalNames.Icon | AttachedAlarmClassParameterSectionalNames.InactiveAcknowledge),

        /// <summary>
        /// Without configuration, there will be not shown any icons
        /// </summary>
        IconCleared = (int)(AttachedAlarmClassParameterSectionalNames.Icon | AttachedAlarmClassParameterSectionalNames.Cleared),
        // The earlier model's names, still used by the XAML data layer (098).
        BackColor = 4096,
        BackColor2 = 4097,
        BackColor3 = 4098,
        BackColor4 = 4099,
        BackColor5 = 4100,
        ForeColor = 4101,
        ForeColor2 = 4102,
        ForeColor3 = 4103,
        ForeColor4 = 4104,
        ForeColor5 = 4105,
        IconActiveAcknowledged = 4106,
        IconAcknowledgedInactive = 4107,
        // Used by the project runtime (109).
        DisplayTime = 4108,
        DisplayDate = 4109,
        ResetTime = 4110,
        ResetDate = 4111,
        AcknowledgeExTime = 4112,
        AcknowledgeExDate = 4113,
        AcknowledgeTime = 4114,
        AcknowledgeDate = 4115,
        ReverseDisplayTime = 4116,
        ReverseDisplayDate = 4117,
        AlarmMessageLocation = 4118,
        ResetColor = 4119,
        AcknowledgeExColor = 4120,
        AcknowledgeColor = 4121,
        ReverseDisplayColor = 4122,
    }

}
