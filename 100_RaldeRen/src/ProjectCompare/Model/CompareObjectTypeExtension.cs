/*
 * Classifies each CompareObjectType for display through two switch-based extension methods.
 * HasOwnName sorts members into an explicit true group and an explicit false group, and it throws
 * for anything else. HasIcon lists only the members without an icon and returns true for every
 * other value, so an unlisted member still gets an icon. The two answers are independent: Property
 * has its own name but no icon, Root has neither, and Channel has both.
 */
using System;

namespace RaldeRen.ProjectCompare.Model
{
    public static class CompareObjectTypeExtension
    {

        /// <summary>
        /// Returns whether nodes of the given type carry a name of their own. The result depends
        /// only on the type and never on an object, so Channel gives true while Channels gives
        /// false.
        /// </summary>
        public static bool HasOwnName(this CompareObjectType objectType)
        {
            // Each member belongs in one of the two case groups below. A value that is in neither
            // group reaches the default and throws, so a CompareObjectType member missing from
            // both lists makes this call fail at run time.
            switch (objectType)
            {
                // These types yield true. The group includes Property, TextInfos and TextProperty,
                // as well as types such as Alarm, Text, User, Variable and Channel.
                case CompareObjectType.TextInfos:
                case CompareObjectType.TextProperty:
                case CompareObjectType.Property:
                case CompareObjectType.AlarmGroup:
                case CompareObjectType.Alarm:
                case CompareObjectType.AlarmFreeParameterValue:
                case CompareObjectType.NumericalAlarmType:
                case CompareObjectType.NumericalAlarm:
                case CompareObjectType.BitBlockAlarmType:
                case CompareObjectType.BitBlockAlarm:
                case CompareObjectType.AlarmClass:
                case CompareObjectType.AlarmClassStatusTextActiveTextInfos:
                case CompareObjectType.AlarmClassStatusTextActiveAcknowledgeTextInfos:
                case CompareObjectType.AlarmClassStatusTextInActiveTextInfos:
                case CompareObjectType.AlarmClassStatusTextInActiveAcknowledgeTextInfos:
                case CompareObjectType.AlarmFreeParameter:
                case CompareObjectType.TextGroup:
                case CompareObjectType.Text:
                case CompareObjectType.Language:
                case CompareObjectType.FontType:
                case CompareObjectType.FontClass:
                case CompareObjectType.FontClassInfo:
                case CompareObjectType.Category:
                case CompareObjectType.Event:
                case CompareObjectType.ServerProject:
                case CompareObjectType.PlugInDependency:
                case CompareObjectType.PlugInPlaceholder:
                case CompareObjectType.RecipeSystem:
                case CompareObjectType.RecipeClasses:
                case CompareObjectType.Recipe:
                case CompareObjectType.RecipeVariable:
                case CompareObjectType.SubRecipe:
                case CompareObjectType.Archive:
                case CompareObjectType.Trend:
                case CompareObjectType.Right:
                case CompareObjectType.UserGroup:
                case CompareObjectType.UserGroupRight:
                case CompareObjectType.User:
                case CompareObjectType.ForbiddenPassword:
                case CompareObjectType.LanguageUnitClass:
                case CompareObjectType.LanguageUnit:
                case CompareObjectType.VariableUnitClass:
                case CompareObjectType.VariableUnitClassVariable:
                case CompareObjectType.Multiplexer:
                case CompareObjectType.MultiplexerState:
                // MultiplexerItem is in this group, so CompareMultiplexerItem nodes report an own
                // name, whereas MultiplexerItems in the false group does not.
                case CompareObjectType.MultiplexerItem:
                case CompareObjectType.MultiplexerItemState:
                case CompareObjectType.MultiplexerActiveState:
                case CompareObjectType.VariableAdaptor:
                case CompareObjectType.VariableAdaptorState:
                case CompareObjectType.VariableAdaptorStateDeactivatedChannel:
                case CompareObjectType.VariableAdaptorItem:
                case CompareObjectType.VariableAdapterItemState:
                case CompareObjectType.DefaultDeactivatedChannel:
                case CompareObjectType.VariableAdaptorActiveState:
                case CompareObjectType.VariableGroup:
                case CompareObjectType.Structure:
                case CompareObjectType.StructureMember:
                case CompareObjectType.Channel:
                // DeviceId and KeyValueObject count as named here, yet HasIcon lists both as
                // having no icon.
                case CompareObjectType.DeviceId:
                case CompareObjectType.KeyValueObject:
                case CompareObjectType.Variable:
                case CompareObjectType.LocalizedFreeAlarmParameterValue:
                    return true;
                // These types yield false. The group holds Root, types such as AlarmGroups, Texts,
                // Users and Channels, and types ending in System, Configuration or Config such as
                // AlarmSystem, LoggingConfiguration and ChannelConfig.
                case CompareObjectType.AlarmSystem:
                case CompareObjectType.Root:
                case CompareObjectType.AlarmGroups:
                case CompareObjectType.AlarmTypes:
                case CompareObjectType.NumericalAlarmTypes:
                case CompareObjectType.BitBlockAlarmTypes:
                case CompareObjectType.AlarmClasses:
                case CompareObjectType.AlarmSystemConfiguration:
                case CompareObjectType.FreeParameterConfigs:
                case CompareObjectType.LanguageSystem:
                case CompareObjectType.TextGroups:
                case CompareObjectType.Texts:
                case CompareObjectType.LanguageConfiguration:
                case CompareObjectType.Languages:
                case CompareObjectType.Fonts:
                case CompareObjectType.FontClasses:
                case CompareObjectType.FontClassInfos:
                case CompareObjectType.LoggingSystem:
                case CompareObjectType.LoggingConfiguration:
                case CompareObjectType.ProjectSystem:
                case CompareObjectType.GlobalConfiguration:
                case CompareObjectType.ApplicationConfiguration:
                case CompareObjectType.ServerConnection:
                case CompareObjectType.RuntimeConfiguration:
                case CompareObjectType.ServerComponentsConfiguration:
                case CompareObjectType.ServerConfiguration:
                case CompareObjectType.ServerProjects:
                case CompareObjectType.PlugInDependencies:
                case CompareObjectType.PlugInPlaceholders:
                case CompareObjectType.PluginSystemConfiguration:
                case CompareObjectType.RecipeVariables:
                case CompareObjectType.SubRecipes:
                case CompareObjectType.RecipeSystemConfiguration:
                case CompareObjectType.TrendSystem:
                case CompareObjectType.Archives:
                case CompareObjectType.TrendSystemConfiguration:
                case CompareObjectType.UserManagmentSystem:
                case CompareObjectType.Rights:
                case CompareObjectType.UserGroups:
                case CompareObjectType.UserGroupRights:
                case CompareObjectType.Users:
                case CompareObjectType.UserManagmentSystemConfiguration:
                case CompareObjectType.ForbiddenPasswords:
                case CompareObjectType.VariableSystem:
                case CompareObjectType.UnitClasses:
                case CompareObjectType.LanguageUnitClasses:
                case CompareObjectType.LanguageUnitClassStates:
                case CompareObjectType.VariableUnitClasses:
                case CompareObjectType.VariableUnitClassVariables:
                case CompareObjectType.MultiplexerSystem:
                case CompareObjectType.Multiplexers:
                case CompareObjectType.MultiplexerStates:
                case CompareObjectType.MultiplexerItems:
                case CompareObjectType.MultiplexerConfiguration:
                case CompareObjectType.VariableAdaptorSystem:
                case CompareObjectType.VariableAdaptors:
                case CompareObjectType.VariableAdaptorStates:
                case CompareObjectType.VariableAdaptorStateDeactivatedChannels:
                case CompareObjectType.VariableAdaptorItems:
                case CompareObjectType.VariableAdapterItemStates:
                case CompareObjectType.DefaultDeactivatedChannels:
                case CompareObjectType.VariableAdaptorConfig:
                case CompareObjectType.VariableGroups:
                case CompareObjectType.StructureDefs:
                case CompareObjectType.StructureMembers:
                case CompareObjectType.Channels:
                case CompareObjectType.ChannelConfig:
                case CompareObjectType.OPCChannelConfig:
                case CompareObjectType.OPCUAChannelConfig:
                case CompareObjectType.RaldeRenOPCChannelConfig:
                case CompareObjectType.RaldeRenOPCUAChannelConfig:
                case CompareObjectType.RaldeRenDriverChannelConfig:
                case CompareObjectType.RaldeRen32DriverChannelConfig:
                case CompareObjectType.ChannelVariables:
                // PossiblePluginPlaceholderValue sits in the false group, unlike
                // LocalizedFreeAlarmParameterValue, which is in the true group. HasIcon lists both
                // as having no icon.
                case CompareObjectType.PossiblePluginPlaceholderValue:
                    return false;
                // Reached for any value outside both groups, including an integer cast to
                // CompareObjectType that is not a defined member. The caller gets an
                // ArgumentException rather than a default answer.
                default:
                    throw new ArgumentException("objectType is not an instance of CompareObjectType");
            }
        }

        /// <summary>
        /// Returns whether nodes of the given type show an icon. Unlike HasOwnName it never throws,
        /// and only the types listed below answer false.
        /// </summary>
        public static bool HasIcon(this CompareObjectType objectType)
        {
            // The switch works the other way round from HasOwnName. It names only the exceptions,
            // and every other value falls to the default, including any member not listed here and
            // any undefined cast value.
            switch (objectType)
            {
                // These types have no icon. The list mixes both HasOwnName groups: Root and
                // FreeParameterConfigs have no own name, while Property, TextInfos and
                // FontClassInfo do.
                case CompareObjectType.Root:
                case CompareObjectType.TextInfos:
                case CompareObjectType.Property:
                case CompareObjectType.AlarmFreeParameterValue:
                case CompareObjectType.AlarmClassStatusTextActiveTextInfos:
                case CompareObjectType.AlarmClassStatusTextActiveAcknowledgeTextInfos:
                case CompareObjectType.AlarmClassStatusTextInActiveTextInfos:
                case CompareObjectType.AlarmClassStatusTextInActiveAcknowledgeTextInfos:
                case CompareObjectType.FreeParameterConfigs:
                case CompareObjectType.AlarmFreeParameter:
                case CompareObjectType.FontClassInfos:
                case CompareObjectType.FontClassInfo:
                case CompareObjectType.ServerComponentsConfiguration:
                case CompareObjectType.ServerConfiguration:
                case CompareObjectType.ServerProjects:
                case CompareObjectType.ServerProject:
                case CompareObjectType.PlugInDependency:
                case CompareObjectType.RecipeClasses:
                case CompareObjectType.RecipeVariables:
                case CompareObjectType.RecipeVariable:
                case CompareObjectType.TrendSystemConfiguration:
                case CompareObjectType.Users:
                case CompareObjectType.LanguageUnitClassStates:
                case CompareObjectType.VariableUnitClassVariables:
                case CompareObjectType.StructureMembers:
                case CompareObjectType.DeviceId:
                case CompareObjectType.KeyValueObject:
                case CompareObjectType.LocalizedFreeAlarmParameterValue:
                case CompareObjectType.PossiblePluginPlaceholderValue:
                    // For example, HasIcon(CompareObjectType.Users) is false here, while
                    // HasIcon(CompareObjectType.User) reaches the default and is true.
                    return false;
                // Every type not listed above gets an icon, for example Channel, Channels and
                // Alarm.
                default:
                    return true;
            }
        }
    }

}
