/*
 * Enumerates text reference id types, each carrying a Description that the converter on the type
 * shows as its display text. Many members have negative values and several share one value. Values
 * therefore do not map one to one onto names or descriptions. Converting a number back to a member
 * yields only one of the names defined for that number.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace FAST.UI.Runtime;

/// <summary>
/// The type converter makes property grids and bindings show each member by its Description text
/// instead of its identifier.
/// </summary>
[TypeConverter(typeof(EnumDescriptionTypeConverter))]
public enum E_LEMTEXTREFID_TYPE
{
    /// <summary>
    /// Several members share a value, as -1023 does here. Enum.ToString may then return any of the
    /// names with that value, so the description shown for a shared value can be another member's
    /// text.
    /// </summary>
    [Description("3 S / basics x0001 bis 0x1FFF = 8191 stk.")]
    LMH_TEXTREFID_TYPE_3SBasic = -8190,
    /// <summary>
    /// Lanrovel_Devices, Lanrovel_Controller, Lanrovel_Components, LanrovelLibraries,
    /// Lanrovel_Communication, LanrovelReserve1, LanrovelReserve2 and Lanrovel_Customer all equal
    /// -1023. Enum.IsDefined is true for -1023, but the integer alone cannot tell these eight
    /// members apart.
    /// </summary>
    [Description("Lanrovel / devices 0x2000 bis 0x23FF = 1024 stk.")]
    LMH_TEXTREFID_TYPE_Lanrovel_Devices = -1023,
    /// <summary>
    /// i500 shares 8201 with i900 below, so a stored 8201 may be shown with either the i500 or the
    /// i900 text, and comparing the two members gives equal.
    /// </summary>
    [Description("i500 FW")]
    LMH_TEXTREFID_TYPE_i500 = 8201,
    /// <summary>
    /// i700 is 8199, below i500's 8201, so declaration order is not value order; sorting by value
    /// puts i700 ahead of i500 and i900.
    /// </summary>
    [Description("i700 FW")]
    LMH_TEXTREFID_TYPE_i700 = 8199,
    [Description("i900 FW")]
    LMH_TEXTREFID_TYPE_i900 = 8201,
    [Description("Lanrovel / controller 0x2400 bis 0x27FF = 1024 stk. (3200c, IO 1000 Buskoppler, S300 Safety Controller, Safety Buskoppler")]
    LMH_TEXTREFID_TYPE_Lanrovel_Controller = -1023,
    [Description("Lanrovel / platform component 0x2800 bis 0x2BFF = 1024 stk.")]
    LMH_TEXTREFID_TYPE_Lanrovel_Components = -1023,
    /// <summary>
    /// Values 10241 to 10254 rise by one in declaration order, from Parameter Manager through
    /// Up-Download-Manager, so each of these fourteen maps back to its own name.
    /// </summary>
    [Description("Parameter Manager")]
    LMH_TEXTREFID_TYPE_Lanrovel_Parameter_Manager = 10241,
    [Description("Lanrovel Error Management(LEM)")]
    LMH_TEXTREFID_TYPE_LEM = 10242,
    [Description("Oscilloscope")]
    LMH_TEXTREFID_TYPE_Oscilloscope = 10243,
    [Description("CmpLanrovelErrorMngAccess")]
    LMH_TEXTREFID_TYPE_CmpLanrovelErrorMngAccess = 10244,
    [Description("CmpLanrovelLicenseManager")]
    LMH_TEXTREFID_TYPE_CmpLanrovelLicenseManager = 10245,
    [Description("Power-Fail Manager")]
    LMH_TEXTREFID_TYPE_PowerFailManager = 10246,
    [Description("Time Manager - setzt die Systemzeit incl.Lanrovel-spezifischer RTC")]
    LMH_TEXTREFID_TYPE_TimeManager = 10247,
    [Description("Device Scanner")]
    LMH_TEXTREFID_TYPE_DeviceScanner = 10248,
    [Description("Up-Down-Grade Service")]
    LMH_TEXTREFID_TYPE_UpDownGradeService = 10249,
    [Description("Rückwandbus")]
    LMH_TEXTREFID_TYPE_Rueckwandbus = 10250,
    [Description("CmpLanrovelIPCSystem")]
    LMH_TEXTREFID_TYPE_CmpLanrovelIPCSystem = 10251,
    [Description("LanrovelModuleHandler")]
    LMH_TEXTREFID_TYPE_LanrovelModuleHandler = 10252,
    [Description("CmpLanrovelModuleHandlerAccess")]
    LMH_TEXTREFID_TYPE_CmpLanrovelModuleHandlerAccess = 10253,
    [Description("Up-Download-Manager ist eine Komponenten der SoftPLC und zuständig für den Firmware und Parametersatz Download für die Lanrovel Slaves wie i700/i500/S1307etc")]
    LMH_TEXTREFID_TYPE_UpDownloadManager = 10254,
    /// <summary>
    /// The description starts with a space, which appears as is wherever the converter shows this
    /// member.
    /// </summary>
    [Description(" Safety Modul SOA, SOB, SOC")]
    LMH_TEXTREFID_TYPE_SafetyModul = 10752,
    [Description("Lanrovel / libraries 0x2C00 bis 0x2FFF = 1024 stk.")]
    LMH_TEXTREFID_TYPE_LanrovelLibraries = -1023,
    [Description("L_IE1P_ApplicationError umfasst: L_MC1P / L_MC2P / L_MC4P / L_TT1P")]
    LMH_TEXTREFID_TYPE_L_IE1P_ApplicationError = 11264,
    [Description("Lanrovel / Communication 0x3000 bis 0x33FF = 1024 stk.")]
    LMH_TEXTREFID_TYPE_Lanrovel_Communication = -1023,
    /// <summary>
    /// EtherCAT master and slave take 12288 and 12289, and the following members jump to 12547 and
    /// 12624, so this group is not contiguous.
    /// </summary>
    [Description("onboard EtherCAT Master")]
    LMH_TEXTREFID_TYPE_onboard_EtherCATMaster = 12288,
    [Description("onboard EtherCAT Slave")]
    LMH_TEXTREFID_TYPE_onboard_EtherCATSlave = 12289,
    [Description("Feldbus Profinet Slave")]
    LMH_TEXTREFID_TYPE_FeldbusProfinetSlave = 12547,
    [Description("OPC UA Server")]
    LMH_TEXTREFID_TYPE_OPC_UA_Server = 12624,
    [Description("Lanrovel / Reserve 1 0x3400 bis 0x37FF = 1024 stk.")]
    LMH_TEXTREFID_TYPE_LanrovelReserve1 = -1023,
    [Description("Lanrovel / Reserve 2 0x3800 bis 0x3BFF = 1024 stk.")]
    LMH_TEXTREFID_TYPE_LanrovelReserve2 = -1023,
    [Description("Lanrovel / Customer 0x3C00 bis 0x3FFF = 1024 stk.")]
    LMH_TEXTREFID_TYPE_Lanrovel_Customer = -1023,
    /// <summary>
    /// -8191 here and -8190 on the first member each occur once, so unlike -1023 both convert back
    /// to their own name and text.
    /// </summary>
    [Description("CAA specific components 0x4000 bis 0x5FFF = 8192 stk.")]
    LMH_TEXTREFID_TYPE_CAA_Specific_Components = -8191,
    /// <summary>
    /// 20481 is the largest value in the enum, so this member also sorts last by value.
    /// </summary>
    [Description("Lanrovel / Reserve 3 0x6000 bis 0xFFF = 40960 stk.")]
    LMH_TEXTREFID_TYPE_LanrovelReserve3 = 20481,
}
