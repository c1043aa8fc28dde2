/*
 * Maps each compare object type to an icon resource held in this XAML resource dictionary, so the
 * compare tree can show a symbol per node. The constructor loads the dictionary's entries from its
 * XAML. FindIcon then picks a fixed resource key for the given type and returns whatever object
 * the dictionary holds under that key. Many types share one key, so icons only tell groups of
 * related types apart.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xaml;

namespace RaldeRen.ProjectCompare.Resources
{
    /// <summary>
    /// Interaction logic for RaldeRenSymbols.xaml
    /// </summary>
    public partial class RaldeRenSymbols : ResourceDictionary
    {
        public RaldeRenSymbols()
        {
            // Fills this dictionary with the entries declared in the XAML part of the class;
            // FindIcon reads those entries, so they must be loaded before any lookup.
            InitializeComponent();
        }

        /// <summary>
        /// Returns an untyped object because the dictionary stores arbitrary resources, so callers
        /// cast the result to whatever the XAML defines under that key. Collection nodes mostly use
        /// a key containing "Closed" while single items use the plain symbol; for example
        /// AlarmGroups gives "AlarmGroupsClosedSymbol" and AlarmGroup gives "AlarmGroupSymbol".
        /// </summary>
        public Object FindIcon(Model.CompareObjectType objectType)
        {
            switch (objectType)
            {
                // TextProperty shares the language text symbol with the Texts and Text cases
                // further down, so text properties look like language texts in the tree.
                case Model.CompareObjectType.TextProperty: return this["LanguageTextSymbol"];
                // Alarm
                case Model.CompareObjectType.AlarmSystem: return this["AlarmSystemClosedSymbol"];
                case Model.CompareObjectType.AlarmGroups: return this["AlarmGroupsClosedSymbol"];
                case Model.CompareObjectType.AlarmGroup: return this["AlarmGroupSymbol"];
                case Model.CompareObjectType.Alarm: return this["AlarmAlarmSymbol"];
                case Model.CompareObjectType.AlarmTypes: return this["AlarmTypesClosedSymbol"];
                case Model.CompareObjectType.NumericalAlarmTypes: return this["AlarmTypesValueClosedSymbol"];
                case Model.CompareObjectType.NumericalAlarmType: return this["AlarmTypeValueSymbol"];
                case Model.CompareObjectType.NumericalAlarm: return this["AlarmTypeValueValueSymbol"];
                case Model.CompareObjectType.BitBlockAlarmTypes: return this["AlarmTypesBitBlockClosedSymbol"];
                case Model.CompareObjectType.BitBlockAlarmType: return this["AlarmTypeBitBlockSymbol"];
                // BitBlockAlarm reuses the key of BitBlockAlarmType, while NumericalAlarm has its
                // own key distinct from NumericalAlarmType.
                case Model.CompareObjectType.BitBlockAlarm: return this["AlarmTypeBitBlockSymbol"];
                case Model.CompareObjectType.AlarmClass: return this["AlarmClassSymbol"];
                case Model.CompareObjectType.AlarmClasses: return this["AlarmClassesClosedSymbol"];
                case Model.CompareObjectType.AlarmSystemConfiguration: return this["AlarmConfigurationSymbol"];
                // Language
                case Model.CompareObjectType.LanguageSystem: return this["LanguageSystemClosedSymbol"];
                // TextGroups and TextGroup both map to "LanguageTextGroupSymbol", so this
                // collection has no separate closed symbol.
                case Model.CompareObjectType.TextGroups: return this["LanguageTextGroupSymbol"];
                case Model.CompareObjectType.TextGroup: return this["LanguageTextGroupSymbol"];
                case Model.CompareObjectType.Texts: return this["LanguageTextSymbol"];
                case Model.CompareObjectType.Text: return this["LanguageTextSymbol"];
                case Model.CompareObjectType.LanguageConfiguration: return this["LanguageConfigurationSymbol"];
                case Model.CompareObjectType.Languages: return this["LanguageLanguagesClosedSymbol"];
                case Model.CompareObjectType.Language: return this["LanguageLanguageSymbol"];
                case Model.CompareObjectType.Fonts: return this["LanguageFontsClosedSymbol"];
                case Model.CompareObjectType.FontType: return this["LanguageFontSymbol"];
                case Model.CompareObjectType.FontClasses: return this["LanguageFontClassesClosedSymbol"];
                case Model.CompareObjectType.FontClass: return this["LanguageFontClassSymbol"];
                // Logging
                case Model.CompareObjectType.LoggingSystem: return this["LoggingSystemClosedSymbol"];
                case Model.CompareObjectType.Category: return this["LoggingCategorySymbol"];
                case Model.CompareObjectType.Event: return this["LoggingEventSymbol"];
                case Model.CompareObjectType.LoggingConfiguration: return this["LoggingConfigurationSymbol"];
                // Item
                case Model.CompareObjectType.ProjectSystem: return this["DivProjectSymbol"];
                case Model.CompareObjectType.GlobalConfiguration: return this["DivProjectPropertiesSymbol"];
                case Model.CompareObjectType.ApplicationConfiguration: return this["ProjectConfigurationClientSymbol"];
                case Model.CompareObjectType.ServerConnection: return this["ProjectConfigurationSystemsSymbol"];
                case Model.CompareObjectType.RuntimeConfiguration: return this["ItemConfigurationSymbol"];
                case Model.CompareObjectType.PlugInDependencies: return this["PluginFolderSymbol"];
                case Model.CompareObjectType.PlugInPlaceholders: return this["PluginPlaceholdersSymbol"];
                case Model.CompareObjectType.PlugInPlaceholder: return this["PluginPlaceholdersSymbol"];
                case Model.CompareObjectType.PluginSystemConfiguration: return this["PluginSystemConfigurationSymbol"];
                // Recipe
                case Model.CompareObjectType.RecipeSystem: return this["RecipeSystemClosedSymbol"];
                case Model.CompareObjectType.Recipe: return this["RecipeRecipeSymbol"];
                case Model.CompareObjectType.SubRecipes: return this["RecipeSubRecipesClosedSymbol"];
                case Model.CompareObjectType.SubRecipe: return this["RecipeSubRecipeSymbol"];
                case Model.CompareObjectType.RecipeSystemConfiguration: return this["RecipeConfigurationSymbol"];
                // Trend
                case Model.CompareObjectType.TrendSystem: return this["TrendSystemClosedSymbol"];
                // Archives reuses the trend system's closed symbol instead of a dedicated
                // collection key.
                case Model.CompareObjectType.Archives: return this["TrendSystemClosedSymbol"];
                case Model.CompareObjectType.Archive: return this["TrendArchiveSymbol"];
                case Model.CompareObjectType.Trend: return this["TrendTrendSymbol"];
                // User
                case Model.CompareObjectType.UserManagmentSystem: return this["UserSystemClosedSymbol"];
                case Model.CompareObjectType.Rights: return this["UserRightsClosedSymbol"];
                case Model.CompareObjectType.Right: return this["UserRightSymbol"];
                case Model.CompareObjectType.UserGroups: return this["UserGroupsClosedSymbol"];
                case Model.CompareObjectType.UserGroup: return this["UserGroupSymbol"];
                // Rights assigned to a user group use the same two keys as the global Rights and
                // Right nodes.
                case Model.CompareObjectType.UserGroupRights: return this["UserRightsClosedSymbol"];
                case Model.CompareObjectType.UserGroupRight: return this["UserRightSymbol"];
                case Model.CompareObjectType.User: return this["UserUserSymbol"];
                case Model.CompareObjectType.UserManagmentSystemConfiguration: return this["UserConfigurationSymbol"];
                case Model.CompareObjectType.ForbiddenPasswords: return this["UserForbiddenPasswordsSymbol"];
                // The single forbidden password and its collection share one key.
                case Model.CompareObjectType.ForbiddenPassword: return this["UserForbiddenPasswordsSymbol"];
                // Variable
                case Model.CompareObjectType.VariableSystem: return this["ItemCommunicationClosedSymbol"];
                case Model.CompareObjectType.UnitClasses: return this["ItemUnitClassesClosedSymbol"];
                // Unit class collections of both kinds, language and variable, map to the same
                // closed symbol, and their children share the unit class and unit symbols.
                case Model.CompareObjectType.LanguageUnitClasses: return this["ItemUnitClassesClosedSymbol"];
                case Model.CompareObjectType.LanguageUnitClass: return this["ItemUnitClassSymbol"];
                case Model.CompareObjectType.LanguageUnit: return this["ItemUnitSymbol"];
                case Model.CompareObjectType.VariableUnitClasses: return this["ItemUnitClassesClosedSymbol"];
                case Model.CompareObjectType.VariableUnitClass: return this["ItemUnitClassSymbol"];
                case Model.CompareObjectType.VariableUnitClassVariable: return this["ItemUnitSymbol"];

                // The multiplexer system and its collection share the closed symbol; every other
                // multiplexer type except the configuration maps to "ItemMultiplexerSymbol".
                case Model.CompareObjectType.MultiplexerSystem: return this["ItemMultiplexersClosedSymbol"];
                case Model.CompareObjectType.Multiplexers: return this["ItemMultiplexersClosedSymbol"];
                case Model.CompareObjectType.Multiplexer: return this["ItemMultiplexerSymbol"];
                case Model.CompareObjectType.MultiplexerStates: return this["ItemMultiplexerSymbol"];
                case Model.CompareObjectType.MultiplexerState: return this["ItemMultiplexerSymbol"];
                case Model.CompareObjectType.MultiplexerItems: return this["ItemMultiplexerSymbol"];
                case Model.CompareObjectType.MultiplexerItem: return this["ItemMultiplexerSymbol"];
                case Model.CompareObjectType.MultiplexerItemState: return this["ItemMultiplexerSymbol"];
                case Model.CompareObjectType.MultiplexerConfiguration: return this["ItemMultiplexerConfigurationSymbol"];
                case Model.CompareObjectType.MultiplexerActiveState: return this["ItemMultiplexerSymbol"];

                // Adaptor types follow the same scheme: the system and collection use the closed
                // adapters symbol and most of the rest use the "ItemAdapter" key.
                case Model.CompareObjectType.VariableAdaptorSystem: return this["ItemAdaptersClosedSymbol"];
                case Model.CompareObjectType.VariableAdaptors: return this["ItemAdaptersClosedSymbol"];
                case Model.CompareObjectType.VariableAdaptor: return this["ItemAdapter"];
                case Model.CompareObjectType.VariableAdaptorStates: return this["ItemAdapter"];
                case Model.CompareObjectType.VariableAdaptorState: return this["ItemAdapter"];
                // Deactivated channels under an adaptor state borrow the channel symbols, as do
                // the default deactivated channels further down.
                case Model.CompareObjectType.VariableAdaptorStateDeactivatedChannels: return this["ItemChannelsClosedSymbol"];
                case Model.CompareObjectType.VariableAdaptorStateDeactivatedChannel: return this["ItemChannelSymbol"];
                case Model.CompareObjectType.VariableAdaptorItems: return this["ItemAdapter"];
                case Model.CompareObjectType.VariableAdaptorItem: return this["ItemAdapter"];
                case Model.CompareObjectType.VariableAdapterItemStates: return this["ItemAdapter"];
                case Model.CompareObjectType.VariableAdapterItemState: return this["ItemAdapter"];
                case Model.CompareObjectType.DefaultDeactivatedChannels: return this["ItemChannelsClosedSymbol"];
                case Model.CompareObjectType.DefaultDeactivatedChannel: return this["ItemChannelSymbol"];
                case Model.CompareObjectType.VariableAdaptorConfig: return this["ItemAdapterConfigurationSymbol"];
                // The adaptor's active state is shown with the channel symbol, not the adapter
                // one.
                case Model.CompareObjectType.VariableAdaptorActiveState: return this["ItemChannelSymbol"];

                case Model.CompareObjectType.VariableGroups: return this["ItemGroupsClosedSymbol"];
                case Model.CompareObjectType.VariableGroup: return this["ItemGroupSymbol"];
                case Model.CompareObjectType.StructureDefs: return this["ItemStructuresClosedSymbol"];
                case Model.CompareObjectType.Structure: return this["ItemStructureSymbol"];
                case Model.CompareObjectType.StructureMember: return this["ItemStructureElementSymbol"];
                case Model.CompareObjectType.Channels: return this["ItemChannelsClosedSymbol"];
                case Model.CompareObjectType.Channel: return this["ItemChannelSymbol"];
                // Every channel configuration variant, generic, OPC, OPC UA and the driver ones,
                // resolves to "ItemChannelSymbol", the same as Channel itself.
                case Model.CompareObjectType.ChannelConfig: return this["ItemChannelSymbol"];

                case Model.CompareObjectType.OPCChannelConfig: return this["ItemChannelSymbol"];
                case Model.CompareObjectType.OPCUAChannelConfig: return this["ItemChannelSymbol"];

                case Model.CompareObjectType.RaldeRenOPCChannelConfig: return this["ItemChannelSymbol"];
                case Model.CompareObjectType.RaldeRenOPCUAChannelConfig: return this["ItemChannelSymbol"];

                case Model.CompareObjectType.RaldeRenDriverChannelConfig: return this["ItemChannelSymbol"];
                case Model.CompareObjectType.RaldeRen32DriverChannelConfig: return this["ItemChannelSymbol"];

                // ChannelVariables and Variable share the item symbol, so the variable collection
                // has no closed variant.
                case Model.CompareObjectType.ChannelVariables: return this["ItemItemSymbol"];
                case Model.CompareObjectType.Variable: return this["ItemItemSymbol"];

                // Any type without a case, including enum members added later, yields null, so
                // callers must cope with a missing icon; a new type needs both a case here and a
                // matching key in the XAML.
                default: return null;
            }
        }
    }
}
