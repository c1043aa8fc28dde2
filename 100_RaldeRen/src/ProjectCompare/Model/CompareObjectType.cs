/*
 * Lists the kinds of nodes in a compared project tree, grouped by subsystem: texts, alarms,
 * languages and fonts, logging, project and plug-ins, recipes, trends, user management, and
 * variables with units, multiplexers, adaptors, structures and channels. No member sets a value,
 * so each one takes its position counted from zero. Inserting, removing or reordering a member
 * therefore renumbers every member after it.
 */
namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// This list contains all possible types of compare objects. It is sorted according to the object tree in .pdb. And the assigned constant value must correspond with the numeric constants in PDB.PST_xx.
    /// </summary>
    public enum CompareObjectType
	{
		/// <summary>
		/// Root is 0 and each following member counts up by one, so TextInfos is 1, TextProperty is
		/// 2 and Property is 3.
		/// </summary>
		Root, 
		TextInfos, TextProperty, Property,
		
		/// <summary>
		/// Counting on from Property, AlarmSystem is 4 and AlarmFreeParameterValue is 8.
		/// </summary>
		AlarmSystem, AlarmGroups, AlarmGroup, Alarm, AlarmFreeParameterValue,
		AlarmTypes, NumericalAlarmTypes, NumericalAlarmType, NumericalAlarm, BitBlockAlarmTypes, BitBlockAlarmType, BitBlockAlarm,
		AlarmClass, AlarmClasses, AlarmClassStatusTextActiveTextInfos, AlarmClassStatusTextActiveAcknowledgeTextInfos, AlarmClassStatusTextInActiveTextInfos, AlarmClassStatusTextInActiveAcknowledgeTextInfos,
		AlarmSystemConfiguration,

		/// <summary>
		/// Free parameter configuration sits here, after the alarm members, even though it relates
		/// to alarms.
		/// </summary>
		FreeParameterConfigs, AlarmFreeParameter, LanguageSystem, TextGroups, TextGroup, Texts, Text,
        LanguageConfiguration, Languages, Language, Fonts, FontType, FontClasses, FontClass, FontClassInfos, FontClassInfo,

		LoggingSystem, Category, Event, LoggingConfiguration,

		ProjectSystem, GlobalConfiguration, ApplicationConfiguration,
		ServerConnection, RuntimeConfiguration, ServerComponentsConfiguration,
		ServerConfiguration, ServerProjects, ServerProject,
		PlugInDependencies, PlugInDependency, PlugInPlaceholders, PlugInPlaceholder,
		PluginSystemConfiguration,

		RecipeSystem, RecipeClasses, Recipe, RecipeVariables, RecipeVariable, SubRecipes, SubRecipe,
		RecipeSystemConfiguration,

		TrendSystem, Archives, Archive, Trend,
		TrendSystemConfiguration,

		UserManagmentSystem, Rights, Right,
		UserGroups, UserGroup, UserGroupRights, UserGroupRight, Users, User,
		UserManagmentSystemConfiguration, ForbiddenPasswords, ForbiddenPassword,

		/// <summary>
		/// The variable system nests unit classes, multiplexers and variable adaptors, each with
		/// their own state and item members.
		/// </summary>
		VariableSystem, UnitClasses,
		LanguageUnitClasses, LanguageUnitClass, LanguageUnitClassStates, LanguageUnit,
		VariableUnitClasses, VariableUnitClass, VariableUnitClassVariables, VariableUnitClassVariable,
		MultiplexerSystem, Multiplexers, Multiplexer, MultiplexerStates, MultiplexerState, MultiplexerItems, MultiplexerItem,
		MultiplexerItemState, MultiplexerConfiguration, MultiplexerActiveState,
		VariableAdaptorSystem, VariableAdaptors, VariableAdaptor, VariableAdaptorStates, VariableAdaptorState,
		VariableAdaptorStateDeactivatedChannels, VariableAdaptorStateDeactivatedChannel, VariableAdaptorItems,
		VariableAdaptorItem, VariableAdapterItemStates, VariableAdapterItemState, DefaultDeactivatedChannels,
		DefaultDeactivatedChannel, VariableAdaptorConfig, VariableAdaptorActiveState,

		/// <summary>
		/// Structures and channels come last in the variable system, and each channel configuration
		/// kind sits between ChannelConfig and Variable.
		/// </summary>
		VariableGroups, VariableGroup, StructureDefs, Structure, StructureMembers, StructureMember, Channels, Channel, DeviceId, ChannelConfig,
		OPCChannelConfig, OPCUAChannelConfig, RaldeRenOPCChannelConfig, RaldeRenOPCUAChannelConfig, RaldeRenDriverChannelConfig, RaldeRen32DriverChannelConfig, KeyValueObject, ChannelVariables, Variable,
		
		/// <summary>
		/// These members come after Variable and so hold the highest values, so adding a member at
		/// the very end leaves every earlier value unchanged.
		/// </summary>
		LocalizedFreeAlarmParameterValue, PossiblePluginPlaceholderValue,
		OperMessage, DiagnosticsMessage
	}
}
