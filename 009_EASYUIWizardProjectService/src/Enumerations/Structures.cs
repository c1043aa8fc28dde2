/*
 * Declares the enumerations the wizard works with and two small immutable model classes. Enums
 * marked with TypeConverter(EnumDescriptionTypeConverter) show their Description text when
 * converted to string through TypeDescriptor, while unmarked ones show member names. ComponentType
 * compares and hashes on Id alone, so collections treat components with the same Id as one.
 */
using EASY.UI.Wizard.ProjectService.Converters;
using static FAST.UI.LMH.Contracts.LMH;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace EASY.UI.Wizard.ProjectService.Enumerations
{
	#region Enums
	/// <summary>
	/// With no explicit values, members number from 0 in declaration order, so AlarmSystem is the
	/// default value.
	/// </summary>
	public enum SystemTypeEnum
	{
		AlarmSystem,
		VariableSystem,
		LanguageSystem,
		UserManagement,
	}

	#region LMH Module

	/// <summary>
	/// Has no TypeConverter attribute, so TypeDescriptor conversion to string yields member names.
	/// Each Description is "Err_" followed by the member's own number; for example, BasicMotion
	/// gives "Err_11264".
	/// </summary>
	public enum AlarmGroupAssignment
	{
		[Description("Err_11264")]
		BasicMotion = 11264,

		[Description("Err_10244")]
		MachineControl = 10244,

		[Description("Err_10248")]
		LM_Drive = 10248,

		[Description("Err_12288")]
		TablePositioning = 12288,

		[Description("Err_8201")]
		fbTm = 8201,

		[Description("Err_12624")]
		i950_Motion_Axis = 12624,

		[Description("Err_10241")]
		i700_Motion_Axis = 10241,

		[Description("Err_10245")]
		L_i950 = 10245,

		[Description("Err_10246")]
		L_i700 = 10246,
	}

	/// <summary>
	/// Most descriptions repeat the member names, so the converted text usually equals the name.
	/// Several members have negative values.
	/// </summary>
	[TypeConverter(typeof(EnumDescriptionTypeConverter))]
	public enum TextRefID
	{
		[Description("i500")]
		i500 = 8197,

		[Description("i700")]
		i700 = 8199,

		[Description("i900")]
		i900 = 8201,

		[Description("ParameterManager")]
		ParameterManager = 10241,

		[Description("LEM")]
		LEM = 10242,

		[Description("Oscilloscope")]
		Oscilloscope = 10243,

		[Description("CmpLanrovelErrorMngAccess")]
		CmpLanrovelErrorMngAccess = 10244,

		[Description("CmpLanrovelLicenseManager")]
		CmpLanrovelLicenseManager = 10245,

		[Description("PowerFailManager")]
		PowerFailManager = 10246,

		[Description("TimeManager")]
		TimeManager = 10247,

		[Description("DeviceScanner")]
		DeviceScanner = 10248,

		[Description("UpDownGradeService")]
		UpDownGradeService = 10249,

		[Description("BackplaneBus")]
		BackplaneBus = 10250,

		[Description("CmpLanrovelIPCSystem")]
		CmpLanrovelIPCSystem = 10251,

		[Description("LanrovelModuleHandler")]
		LanrovelModuleHandler = 10252,

		[Description("CmpLanrovelModuleHandlerAccess")]
		CmpLanrovelModuleHandlerAccess = 10253,

		[Description("UpDownloadManager")]
		UpDownloadManager = 10254,

		[Description("SafetyModul")]
		SafetyModul = 10752,

		[Description("L_IE1P_ApplicationError")]
		L_IE1P_ApplicationError = 11264,

		[Description("OnboardEtherCATMaster")]
		OnboardEtherCATMaster = 12288,

		[Description("OnboardEtherCATSlave")]
		OnboardEtherCATSlave = 12545,

		[Description("FeldbusProfinetSlave")]
		FeldbusProfinetSlave = 12547,

		[Description("OPCUAServer")]
		OPCUAServer = 12624,

		[Description("LANROVELReserve_1")]
		LANROVELReserve_1 = -1023,

		[Description("LANROVELReserve_1")]
		LANROVELReserve_2 = -1023,

		[Description("LanrovelCustomer")]
		LanrovelCustomer = -1023,

		[Description("CAASpecificComponents")]
		CAASpecificComponents = -8191,

		[Description("LanrovelReserve_3")]
		LanrovelReserve_3 = -40959,
	}

	/// <summary>
	/// Explicit values 0 to 2 make Reset the value of any uninitialized field of this type.
	/// </summary>
	[TypeConverter(typeof(EnumDescriptionTypeConverter))]
	public enum EventState
	{
		[Description("Reset")]
		Reset = 0,

		[Description("Cleared")]
		Cleared = 1,

		[Description("Set")]
		Set = 2,
	}

	/// <summary>
	/// The attribute still applies across the blank line. Members are listed from highest to lowest
	/// value, and their descriptions give spaced display text; for example,
	/// LMH_COMPONENT_TYPE_Motion_Axis converts to "Motion Axis".
	/// </summary>
	[TypeConverter(typeof(EnumDescriptionTypeConverter))]

	public enum E_LMH_COMPONENT_TYPE
	{
		[Description("Data Analytics")]
		LMH_COMPONENT_TYPE_Data_Analytics = 603,

		[Description("Cloud Connectivity")]
		LMH_COMPONENT_TYPE_Cloud_Connectivity = 602,

		[Description("Data Management")]
		LMH_COMPONENT_TYPE_Data_Management = 601,

		[Description("General Application Module")]
		LMH_COMPONENT_TYPE_General_Application_Module = 552,

		[Description("General Machine Module")]
		LMH_COMPONENT_TYPE_General_Machine_Module = 551,

		[Description("Machine Module")]
		LMH_COMPONENT_TYPE_Machine_Module = 504,

		[Description("Technology Application")]
		LMH_COMPONENT_TYPE_Technology_Application = 503,

		[Description("Technology Module")]
		LMH_COMPONENT_TYPE_Technology_Module = 501,

		[Description("Virtual Encoder Axis")]
		LMH_COMPONENT_TYPE_Virtual_Encoder_Axis = 405,

		[Description("Real Encoder Axis")]
		LMH_COMPONENT_TYPE_Real_Encoder_Axis = 404,

		[Description("Virtual Axis")]
		LMH_COMPONENT_TYPE_Virtual_Axis = 403,

		[Description("Motion Axis")]
		LMH_COMPONENT_TYPE_Motion_Axis = 402,

		[Description("Logic Axis")]
		LMH_COMPONENT_TYPE_Logic_Axis = 401,

		[Description("Robot Kinematic")]
		LMH_COMPONENT_TYPE_Robot_Kinematic = 302,

		[Description("Single Axis Kinematik")]
		LMH_COMPONENT_TYPE_Single_Axis_Kinematik = 301,

		[Description("Ethernet")]
		LMH_COMPONENT_TYPE_Ethernet = 205,

		[Description("Fieldbus Master")]
		LMH_COMPONENT_TYPE_Fieldbus_Master = 204,

		[Description("Fieldbus Slave")]
		LMH_COMPONENT_TYPE_Fieldbus_Slave = 203,

		[Description("ECAT Master")]
		LMH_COMPONENT_TYPE_ECAT_Master = 202,

		[Description("ECAT Slave")]
		LMH_COMPONENT_TYPE_ECAT_Slave = 201,

		[Description("Linux Runtime")]
		LMH_COMPONENT_TYPE_Linux_Runtime = 103,

		[Description("IEC Runtime")]
		LMH_COMPONENT_TYPE_IEC_Runtime = 102,

		[Description("Device")]
		LMH_COMPONENT_TYPE_Device = 101,
	}

	/// <summary>
	/// Plain enum without descriptions. None is 0 and is therefore the default.
	/// </summary>
	public enum SystemPartTypeEnum
	{
		None,
		All,
		FAST,
	}

	/// <summary>
	/// Empty is 0 and is therefore the default template. The descriptions equal the member names.
	/// </summary>
	[TypeConverter(typeof(EnumDescriptionTypeConverter))]
	public enum EnumProjectTemplate
	{
		[Description("Empty")]
		Empty = 0,

		[Description("Group")]
		Group = 1,

		[Description("WebUIClient")]
		WebUIClient = 2,

		[Description("WebUIServer")]
		WebUIServer = 3,

		[Description("WebUIClientServer")]
		WebUIClientServer = 4,
	}
	#endregion
	#endregion
}

namespace EASY.UI.Wizard.ProjectService.Model
{
	#region "Classes"
	/// <summary>
	/// Immutable result holding two independent flags, set only through the constructor.
	/// </summary>
	public class ProjectCheck
	{
		public ProjectCheck(bool isUpdateable, bool isNotSupported)
		{
			IsUpdateable = isUpdateable;
			IsNotSupported = isNotSupported;
		}
		public bool IsNotSupported { get; }
		public bool IsUpdateable { get; }
	}

	/// <summary>
	/// Identity is the numeric Id. Name plays no part in Equals or GetHashCode, so two instances
	/// with the same Id and different names are equal and count as the same key in dictionaries and
	/// hash sets.
	/// </summary>
	public class ComponentType
	{
		public ComponentType(uint id, string name)
		{
			Id = id;
			Name = name;
		}
		public uint Id { get; }
		public string Name { get; }

		public override bool Equals(object obj)
		{
			// Null, or any object of another type, is unequal.
			if (obj is ComponentType val)
				return val.Id.Equals(Id);
			else return false;
		}

		/// <summary>
		/// Hashes the same field that Equals compares, so equal objects always produce equal hash
		/// codes.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
	#endregion
}
