/*
 * Defines string keys for client configuration settings, grouped in a nested Columns class so
 * callers refer to each key by a constant instead of repeating the literal; nothing here holds
 * values or behavior.
 */
using System;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Client {

	internal class ClientConfigConsts {

		/// <summary>
		/// Each constant's value is the exact key text: renaming a constant is harmless, but
		/// editing its string changes which stored setting or column it matches.
		/// </summary>
		internal class Columns {
			internal const String EatsF10 = "EatsF10";
			internal const String EatsF1 = "EatsF1";
			internal const String ClientType = "ClientType";
			internal const String BlinkCycle = "BlinkCycle";
			internal const String ToggleAlarmLineCycle = "ToggleAlarmLineCycle";
			internal const String TopAlarmToggleNormal = "TopAlarmToggleNormal";
			internal const String SingleInstanceApplication = "SingleInstanceApplication";
			internal const String EventLog = "EventLog";
			internal const String EventView = "EventView";
			internal const String OptimizedItemActivation = "OptimizedItemActivation";
			internal const String IsDeferredActivationEnabled = "IsDeferredActivationEnabled";
			internal const String UnitConversionInTexts = "UnitConversionInTexts";
			internal const String KeepViewsLoaded = "KeepViewsLoaded";
			internal const String SwitchMarkupXmlLanguage = "SwitchMarkupXmlLanguage";
			/// <summary>
			/// The key text differs from the constant name because it ends in OPCQuality, so a text
			/// search for the stored key must use the string, not the identifier.
			/// </summary>
			internal const String PropertyBindingEvaluatesQuality = "PropertyBindingEvaluatesOPCQuality";
			internal const String SybeRenDefaultBorderStyle = "SybeRenDefaultBorderStyle";
			internal const String AllwaysCheckLimits = "AllwaysCheckLimits";
			internal const String EventLogMaxSize = "EventLogMaxSize";
			internal const String EventViewDisabled = "EventViewDisabled";
			internal const String EventViewTopmost = "EventViewTopmost";
			internal const String EventViewPosition = "EventViewPosition";
			internal const String EventLogClear = "EventLogClear";
			internal const String EventLogFile = "EventLogFile";
			internal const String DebugLevel = "DebugLevel";
			internal const String IsMultiServer = "IsMultiServer";
			internal const String DefaultServerName = "DefaultServerName";
			internal const String UseDefaultServerNameAsPrefix = "UseDefaultServerNameAsPrefix";
		}
	}
}
