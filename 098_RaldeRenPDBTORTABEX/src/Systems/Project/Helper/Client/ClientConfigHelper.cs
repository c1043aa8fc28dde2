/*
 * Builds a one-row editor table from the project's client configuration, and writes an edited
 * table back into that configuration. GetParameterEditorTableFromProjectFile first declares the
 * visible fields in a ConfigurationDictionary, giving each a field type and a resource-text key
 * for its caption. It then registers the multi-server fields through the project system. Next it
 * creates the table columns, taking their default values from freshly constructed ClientConfig and
 * ServerProjectConfig instances, and fills one row from NewPdbProjectSystem.ClientConfig and the
 * multi-server system config. SetParameterEditorTableToProjectFile walks the same column names in
 * reverse and copies the row back into ClientConfig and, under a condition, into its only server
 * config. The column names are the shared contract between both methods and the dictionary
 * entries, so renaming one side alone breaks the round trip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Client
{
    /// <summary>
    /// Implements IDataConnectParameter with a read/write pair that shares three fields and no
    /// other state. Each conversion applied when filling the row (milliseconds, seconds, 1/0, ints)
    /// has its inverse on the way back, so a change to one method needs the matching change in the
    /// other.
    /// </summary>
    internal class ClientConfigHelper : IDataConnectParameter
    {
        /// <summary>
        /// Supplies the resource texts for captions and enumeration labels, the project system that
        /// handles multi-server entries and lookups, and NewPdbProjectSystem, whose ClientConfig is
        /// both read and overwritten here.
        /// </summary>
        private ProjectSystemHelper projectSystemHelper;
        /// <summary>
        /// Constructed once and only read. It supplies the default values for the connection
        /// columns and the matching second arguments when they are read back.
        /// </summary>
        private ServerProjectConfig serverProjectConfigTypeDefaultValues = new ServerProjectConfig();
        /// <summary>
        /// Constructed once and only read. It supplies the column defaults for every client setting
        /// and the values passed next to each column name in SetParameterEditorTableToProjectFile.
        /// </summary>
        private ClientConfig clientConfigDefaultValues = new ClientConfig();

        /// <summary>
        /// Stores the helper without checking it. A null helper surfaces as a
        /// NullReferenceException on the first call to either method, not here.
        /// </summary>
        public ClientConfigHelper(ProjectSystemHelper projectSystemHelper)
        {
            this.projectSystemHelper = projectSystemHelper;
        }

        /// <summary>
        /// Returns a new table on each call. The row values come from the current state of
        /// NewPdbProjectSystem.ClientConfig at call time, so edits made to the configuration
        /// afterwards are not reflected in an already returned table.
        /// </summary>
        public MelveLor.PDB.EditorTable GetParameterEditorTableFromProjectFile(MelveLor.PDB.Node pdbNode)
        {
            //--------------------------------------------
            // Cache-Dictionary zur Konfigurationsdatei rzeugen
            var cd = new ConfigurationDictionary(this.projectSystemHelper.ResTexts);

            //--------------------------------------------
            // sichtbare Eintrge

            ConfigurationEntry ce = cd.AddVisibleConfigurationEntry(
                "ClientType",
                FieldType.Enumeration,
                "ClientConfigurationNode.Parameter.Common.ClientType");
            // ClientType offers exactly the values 0 and 1, with text keys ending in
            // ".EnumValue.0" and ".EnumValue.1". These are the integers the ClientType column
            // holds, since the column stores ClientAccessMode cast to int.
            for (int i = 0; i < 2; ++i)
                ce.EnumerationValues.Add(new EnumerationValue(i, this.projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Parameter.ClientTyp.EnumValue." + i.ToString())));

            // Unlike the other entries, this one is added without a resource-key argument. Its
            // enumeration values are single-bit masks built by the two loops below.
            ce = cd.AddVisibleConfigurationEntry("ClientEvents", FieldType.Enumeration);
            // The first group covers bits 0 to 13, giving the values 1, 2, 4 … 8192. The label key
            // uses the decimal value, not the index: for example i = 3 gives value 8 and key
            // "…ClientEvents.EnumValue.8".
            for (int i = 0; i < 14; ++i)
            {
                int value = 1 << i;
                ce.EnumerationValues.Add(new EnumerationValue(value, this.projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Parameter.ClientEvents.EnumValue." + value.ToString())));
            }
            // The second group starts at bit 16, so bits 14 and 15 get no value. For example i = 0
            // gives 65536 and i = 13 gives 1 << 29 = 536870912. The highest bit used is 29, so
            // every value stays a positive int.
            for (int i = 0; i < 14; ++i)
            {
                int value = (1 << 16) << i;
                ce.EnumerationValues.Add(new EnumerationValue(value, this.projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Parameter.ClientEvents.EnumValue." + value.ToString())));
            }

            
            // Each visible entry's first argument is the column name used later in et.Columns and
            // in the row. The last argument is the resource key for its caption, so the column
            // name and the label key can differ, as with EatsF1 and SuppressFunctionKeyF1.
            cd.AddVisibleConfigurationEntry(
                "EatsF1",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.SuppressFunctionKeyF1");

            cd.AddVisibleConfigurationEntry(
                "EatsF10",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.SuppressFunctionKeyF10");
            cd.AddVisibleConfigurationEntry(
                "TopAlarmToggleNormal",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.TopAlarmToggleNormal");
            cd.AddVisibleConfigurationEntry(
                "BlinkCycle",
                FieldType.Int,
                "ClientConfigurationNode.Parameter.BlinkCycle");
            cd.AddVisibleConfigurationEntry(
                "ToggleAlarmLineCycle",
                FieldType.Int,
                "ClientConfigurationNode.Parameter.ToggleAlarmLineCycle");
            cd.AddVisibleConfigurationEntry(
                "SingleInstanceApplication",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.SingleInstanceApplication");
            cd.AddVisibleConfigurationEntry(
                "EventLog",
                FieldType.Int,
                "ClientConfigurationNode.Parameter.EventLogFlags");
            cd.AddVisibleConfigurationEntry(
                "EventView",
                FieldType.Int,
                "ClientConfigurationNode.Parameter.EventViewFlags");
            cd.AddVisibleConfigurationEntry(
                "IsDeferredActivationEnabled",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.DeferredActivationEnabled");
            cd.AddVisibleConfigurationEntry(
                "AllwaysCheckLimits",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.AllwaysCheckLimits");
            cd.AddVisibleConfigurationEntry(
                "KeepViewsLoaded",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.KeepViewsLoaded");
            cd.AddVisibleConfigurationEntry(
                "UnitConversionInTexts",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.UnitConversionInTexts");
            cd.AddVisibleConfigurationEntry(
                "SwitchMarkupXmlLanguage",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.SwitchMarkupXmlLanguage");
            cd.AddVisibleConfigurationEntry(
                "EventLogClear",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.EventLogClearOnStartup");
            cd.AddVisibleConfigurationEntry(
                "EventViewTopmost",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.EventViewTopmost");
            cd.AddVisibleConfigurationEntry(
                "EventViewDisabled",
                FieldType.Bool,
                "ClientConfigurationNode.Parameter.EventViewDisabled");
            // EventLogFile is the only String field among the visible client entries. Its row
            // value is forced to a non-null string when the row is filled.
            cd.AddVisibleConfigurationEntry(
                "EventLogFile",
                FieldType.String,
                "ClientConfigurationNode.Parameter.EventLogPath");
            cd.AddVisibleConfigurationEntry(
                "EventLogMaxSize",
                FieldType.Int,
                "ClientConfigurationNode.Parameter.EventLogMaxSize");
            cd.AddVisibleConfigurationEntry(
                "EventViewPosition",
                FieldType.Int,
                "ClientConfigurationNode.Parameter.EventViewPosition");
            
            // These five entries use keys under the ProjectConnection prefix. Their values are
            // taken from the server config, not from the client config.
            cd.AddVisibleConfigurationEntry(
                "ConnectionTimeout",
                FieldType.Int,
                "ProjectConnection.Parameter.ConnectionTimeout");
            cd.AddVisibleConfigurationEntry(
                "RPCTimeOut",
                FieldType.Int,
                "ProjectConnection.Parameter.RPCTimeOut");
            cd.AddVisibleConfigurationEntry(
                "MaxReconnect",
                FieldType.Int,
                "ProjectConnection.Parameter.MaxReconnect");
            cd.AddVisibleConfigurationEntry(
                "ConnectionAttempts",
                FieldType.Int,
                "ProjectConnection.Parameter.ConnectionAttempts");
            cd.AddVisibleConfigurationEntry(
                    "ReconnectOnError",
                    FieldType.Bool,
                    "ProjectConnection.Parameter.ReconnectOnError");
           
            // The multi-server entries are registered by the project system rather than directly
            // on the dictionary. The two filter entries pass "NoFilter" where the others pass
            // null, and the six per-area default-server entries pass true as the last argument
            // while the others pass false. What these arguments change is decided inside
            // AddMultiServerConfigurationEntry.
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "DefaultServerName", null, false);
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "UserServerName", null, false);
            
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "FilterServerNamesAlarms", "NoFilter", false);
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "FilterServerNamesLogging", "NoFilter", false);
                        
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "DefaultServerVariables", null, true);
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "DefaultServerTexts", null, true);
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "DefaultServerAlarms", null, true);
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "DefaultServerTrends", null, true);
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "DefaultServerRecipes", null, true);
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(cd, "DefaultServerLogging", null, true);
            //--------------------------------------------
            // Editierbare Tabelle (DataTable mit Schema) erstellen
            var et = new MelveLor.PDB.EditorTable()
            {
                Configuration = cd,
                Symbol = "ProjectConfigurationClient",
                CaptionItems = this.projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Caption"),
                // Datentypname, der diesen Editiertisch editiert; Dieser Name wird vom Editor in die CLR eingebunden, 
                // und von dort wird dann eine Instanz des Datentyps erzeugt 
                // (andernfalls wird der Datentyp einfach durch den Dateityp, hier also 'EditorTable' erstzt.
                PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ClientConfigurationNode"
            };

            #region ' Tabelle mit Inhalt fllen '

            // EventViewTopmost is held as an int column with 1 for true and 0 for false. The row
            // is filled with the same 1/0 conversion, so column and row agree on the
            // representation.
            et.Columns.Add("EventViewTopmost", typeof(int)).DefaultValue = this.clientConfigDefaultValues.EventViewTopmost == true ? 1 : 0;                
            et.Columns.Add("EventLogMaxSize", typeof(int)).DefaultValue = this.clientConfigDefaultValues.EventLogMaxSize;
            et.Columns.Add("EventViewPosition", typeof(int)).DefaultValue = (int)this.clientConfigDefaultValues.EventViewPosition;
            // BlinkCycle is held in whole milliseconds. For example, a 0.5 s TimeSpan becomes 500.
            // Convert.ToInt32 rounds a fractional value to the nearest integer instead of
            // truncating it.
            et.Columns.Add("BlinkCycle", typeof(int)).DefaultValue = Convert.ToInt32(this.clientConfigDefaultValues.BlinkCycle.TotalMilliseconds);
            et.Columns.Add("EventLog", typeof(int)).DefaultValue = (int)this.clientConfigDefaultValues.EventLogFlags;
            et.Columns.Add("EventView", typeof(int)).DefaultValue = (int)this.clientConfigDefaultValues.EventViewFlags;
            // ToggleAlarmLineCycle is held in whole seconds. The row is filled with
            // Convert.ToInt32 of TotalSeconds, and the value is read back with
            // TimeSpan.FromSeconds.
            et.Columns.Add("ToggleAlarmLineCycle", typeof(int)).DefaultValue = Convert.ToUInt32(this.clientConfigDefaultValues.ToggleAlarmLineCycle.TotalSeconds);
            // ClientType holds ClientAccessMode as an int, which matches the enumeration values 0
            // and 1 declared for the visible entry.
            et.Columns.Add("ClientType", typeof(int)).DefaultValue = (int)this.clientConfigDefaultValues.ClientAccessMode;
            et.Columns.Add("EatsF10", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.EatsF10;
            et.Columns.Add("EatsF1", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.EatsF1;
            et.Columns.Add("SingleInstanceApplication", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.SingleInstanceApplication;
            // OptimizedItemActivation, PropertyBindingEvaluatesOPCQuality,
            // SybeRenDefaultBorderStyle, DebugLevel, IsMultiServer and
            // UseDefaultServerNameAsPrefix have columns and are loaded and saved, but no visible
            // configuration entry above.
            et.Columns.Add("OptimizedItemActivation", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.OptimizedItemActivation;
            et.Columns.Add("IsDeferredActivationEnabled", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.DeferredActivationEnabled;
            et.Columns.Add("UnitConversionInTexts", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.UnitConversionInTexts;
            et.Columns.Add("KeepViewsLoaded", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.KeepViewsLoaded;
            et.Columns.Add("SwitchMarkupXmlLanguage", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.SwitchMarkupXmlLanguage;
            et.Columns.Add("PropertyBindingEvaluatesOPCQuality", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.PropertyBindingEvaluatesQuality;
            et.Columns.Add("SybeRenDefaultBorderStyle", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.SybeRenDefaultBorderStyle;
            et.Columns.Add("DebugLevel", typeof(int)).DefaultValue = this.clientConfigDefaultValues.DebugLevel;
            et.Columns.Add("EventLogClear", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.EventLogClearOnStartup;
            et.Columns.Add("EventLogFile", typeof(string)).DefaultValue = this.clientConfigDefaultValues.EventLogPath;
            et.Columns.Add("EventViewDisabled", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.EventViewDisabled;
            et.Columns.Add("TopAlarmToggleNormal", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.TopAlarmToggleNormal;

            et.Columns.Add("IsMultiServer", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.MultipleServerEnabled;
            et.Columns.Add("UseDefaultServerNameAsPrefix", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.UseDefaultServerNameAsPrefix;

            // Both single-name server columns default to an empty string. The two filter columns
            // that follow are typed List<string>, because their row values are server lists rather
            // than one name.
            et.Columns.Add("DefaultServerName", typeof(string)).DefaultValue = "";
            et.Columns.Add("UserServerName", typeof(string)).DefaultValue = "";
            et.Columns.Add("FilterServerNamesAlarms", typeof(List<string>)).DefaultValue = new List<string>();
            et.Columns.Add("FilterServerNamesLogging", typeof(List<string>)).DefaultValue = new List<string>();
            // The six per-area default-server columns default to an empty string. Their row values
            // come from the multi-server system config, keyed by a RemRaldeRenServers name.
            et.Columns.Add("DefaultServerVariables", typeof(string)).DefaultValue = string.Empty;
            et.Columns.Add("DefaultServerTexts", typeof(string)).DefaultValue = string.Empty;
            et.Columns.Add("DefaultServerAlarms", typeof(string)).DefaultValue = string.Empty;
            et.Columns.Add("DefaultServerTrends", typeof(string)).DefaultValue = string.Empty;
            et.Columns.Add("DefaultServerRecipes", typeof(string)).DefaultValue = string.Empty;
            et.Columns.Add("DefaultServerLogging", typeof(string)).DefaultValue = string.Empty;

            // The connection columns use the EditorTable.Columns.Add overload that takes a name, a
            // default value and, except for MaxReconnect, a bool. Both timeouts are converted from
            // the default server config's TimeSpans to whole seconds.
            et.Columns.Add("ConnectionTimeout", Convert.ToInt32(this.serverProjectConfigTypeDefaultValues.ConnectionTimeout.TotalSeconds), false);
            et.Columns.Add("RPCTimeOut", Convert.ToInt32(this.serverProjectConfigTypeDefaultValues.Timeout.TotalSeconds), false);
            et.Columns.Add("MaxReconnect", this.serverProjectConfigTypeDefaultValues.MaxReconnect);
            et.Columns.Add("ConnectionAttempts", this.serverProjectConfigTypeDefaultValues.ConnectionAttempts, false);
            // ReconnectOnError gets a derived default: true when the default ConnectionAttempts is
            // non-zero and false when it is 0. The row assignment below never overwrites this
            // value.
            et.Columns.Add("ReconnectOnError", this.serverProjectConfigTypeDefaultValues.ConnectionAttempts != 0, false);
            
            // eine Reihe in die Editorentabelle einfgen
            var row = et.NewRow();
            // The row is attached before its values are set, and AcceptChanges at the end marks it
            // as unchanged. Until then, any column not assigned keeps the default value set on its
            // column.
            et.Rows.Add(row);
            row["EatsF1"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EatsF1;
            row["EatsF10"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EatsF10;
            row["ClientType"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ClientAccessMode;
            // Uses the same millisecond conversion as the column default, so the table holds one
            // unit throughout.
            row["BlinkCycle"] = Convert.ToInt32(this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.BlinkCycle.TotalMilliseconds);
            row["ToggleAlarmLineCycle"] = Convert.ToInt32(this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ToggleAlarmLineCycle.TotalSeconds);
            row["TopAlarmToggleNormal"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.TopAlarmToggleNormal;
            // The event flags are narrowed to int for the int columns. A flag value above
            // int.MaxValue would make Convert.ToInt32 throw an OverflowException, and the second
            // group of ClientEvents bits stops at bit 29, inside that range.
            row["EventView"] = Convert.ToInt32(this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventViewFlags);
            row["EventLog"] = Convert.ToInt32(this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogFlags);
            row["SingleInstanceApplication"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.SingleInstanceApplication;
            row["OptimizedItemActivation"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.OptimizedItemActivation;
            row["IsDeferredActivationEnabled"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DeferredActivationEnabled;
            row["UnitConversionInTexts"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.UnitConversionInTexts;
            row["KeepViewsLoaded"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.KeepViewsLoaded;
            row["SwitchMarkupXmlLanguage"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.SwitchMarkupXmlLanguage;
            row["PropertyBindingEvaluatesOPCQuality"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.PropertyBindingEvaluatesQuality;
            row["SybeRenDefaultBorderStyle"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.SybeRenDefaultBorderStyle;
            row["EventViewPosition"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventViewPosition;
            // Uses the same 1/0 encoding as the column default at the top of the column list.
            row["EventViewTopmost"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventViewTopmost == true ? 1 : 0;
            row["EventViewDisabled"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventViewDisabled;
            row["EventLogMaxSize"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogMaxSize;
            // A null EventLogPath is shown as an empty string, so the String column never receives
            // null from here.
            row["EventLogFile"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogPath == null ? "" : this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogPath;
            row["EventLogClear"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogClearOnStartup;
            row["DebugLevel"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DebugLevel;

            row["IsMultiServer"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.MultipleServerEnabled;
            row["UseDefaultServerNameAsPrefix"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.UseDefaultServerNameAsPrefix;
            // An empty or null DefaultServerName shows the name of the first server config
            // instead, or an empty name when there is no server config.
            row["DefaultServerName"] = string.IsNullOrEmpty(this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DefaultServerName) ? (this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs.Count > 0 ? this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].Name : "") : this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DefaultServerName;
            // User server and the per-area default servers are read from the multi-server system
            // config by the RemRaldeRenServers name; the two filter columns receive server lists
            // instead of a single name.
            row["UserServerName"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RaldeRen.RemoteService.RemRaldeRenServers.Users.ToString());
            // Alarms map to the RemRaldeRenServers.Events key, both for the alarm filter here and
            // for DefaultServerAlarms below. The list for each filter comes from
            // GetMultipleServerSystemConfigServers.
            row["FilterServerNamesAlarms"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigServers(RaldeRen.RemoteService.RemRaldeRenServers.Events.ToString());
            row["FilterServerNamesLogging"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigServers(RaldeRen.RemoteService.RemRaldeRenServers.Logging.ToString());
            row["DefaultServerVariables"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RaldeRen.RemoteService.RemRaldeRenServers.Variables.ToString());
            row["DefaultServerTexts"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RaldeRen.RemoteService.RemRaldeRenServers.Texts.ToString());
            row["DefaultServerAlarms"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RaldeRen.RemoteService.RemRaldeRenServers.Events.ToString());
            row["DefaultServerTrends"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RaldeRen.RemoteService.RemRaldeRenServers.Trends.ToString());
            row["DefaultServerRecipes"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RaldeRen.RemoteService.RemRaldeRenServers.Recipes.ToString());
            row["DefaultServerLogging"] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RaldeRen.RemoteService.RemRaldeRenServers.Logging.ToString());

            // The connection values come from the server config only when exactly one server
            // config exists. With zero or several configs, the four columns keep the defaults
            // taken from the fresh ServerProjectConfig.
            if (this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs.Count == 1)
            {
                row["ConnectionTimeout"] = Convert.ToInt32(this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].ConnectionTimeout.TotalSeconds);
                row["RPCTimeOut"] = Convert.ToInt32(this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].Timeout.TotalSeconds);
                // A MaxReconnect without a value is shown as 0. For example, null gives 0 and 5
                // gives 5.
                row["MaxReconnect"] = !this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].MaxReconnect.HasValue ? 0 : this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].MaxReconnect;
                row["ConnectionAttempts"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].ConnectionAttempts;
            }

            // AcceptChanges commits the filled row as its original state, so later edits in the
            // editor show up as changes against the loaded values and not as an added row.
            et.AcceptChanges();
            #endregion

            return et;
        }

        /// <summary>
        /// Does nothing unless the table exists and holds exactly one row. A null table, an empty
        /// table or a table with two or more rows leaves the configuration untouched.
        /// </summary>
        public void SetParameterEditorTableToProjectFile(MelveLor.PDB.Node pdbNode, MelveLor.PDB.EditorTable editorTable)
        {
            //--------------------------------------------
            // z.Zt. knnen (d.h. drfen) in der EditorTable nur max. eine der beiden vordefinierten Reihen vorhanden sein.
            // (da am Anfang die gleichen Bedingungen bestehen, gibt es hier keinen unterschied, ob service- oder clientProjectConfig bearbeitet wird)
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                // Only this single row is read, and every value below is taken from it by column
                // name.
                var editorTableRow = editorTable.Rows[0];

                // Each setting is read by its column name, with the matching value from the
                // default ClientConfig as the second argument. These are the same defaults the
                // columns were given when the table was built.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EatsF1 = editorTableRow.GetValueTyped("EatsF1", this.clientConfigDefaultValues.EatsF1);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EatsF10 = editorTableRow.GetValueTyped("EatsF10", this.clientConfigDefaultValues.EatsF10);
                // The type argument turns the int held in ClientType back into ClientAccessMode,
                // reversing the cast applied when the row was filled.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ClientAccessMode = editorTableRow.GetValueTyped<ClientAccessMode>("ClientType", this.clientConfigDefaultValues.ClientAccessMode);
                // This reverses the millisecond conversion: a stored 500 becomes a 0.5 s TimeSpan.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.BlinkCycle = TimeSpan.FromMilliseconds(editorTableRow.GetValueTyped("BlinkCycle", Convert.ToInt32(this.clientConfigDefaultValues.BlinkCycle.TotalMilliseconds)));
                // This reverses the seconds conversion: a stored 3 becomes a 3 s TimeSpan.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ToggleAlarmLineCycle = TimeSpan.FromSeconds(editorTableRow.GetValueTyped("ToggleAlarmLineCycle", Convert.ToInt32(this.clientConfigDefaultValues.ToggleAlarmLineCycle.TotalSeconds)));
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.TopAlarmToggleNormal = editorTableRow.GetValueTyped("TopAlarmToggleNormal", this.clientConfigDefaultValues.TopAlarmToggleNormal);
                // The flags are read as int and widened with Convert.ToUInt64. A negative int in
                // the column would make that conversion throw an OverflowException.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventViewFlags = Convert.ToUInt64(editorTableRow.GetValueTyped("EventView", Convert.ToInt32(this.clientConfigDefaultValues.EventViewFlags)));
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogFlags = Convert.ToUInt64(editorTableRow.GetValueTyped("EventLog", Convert.ToInt32(this.clientConfigDefaultValues.EventLogFlags)));
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.SingleInstanceApplication = editorTableRow.GetValueTyped("SingleInstanceApplication", this.clientConfigDefaultValues.SingleInstanceApplication);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.OptimizedItemActivation = editorTableRow.GetValueTyped("OptimizedItemActivation", this.clientConfigDefaultValues.OptimizedItemActivation);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DeferredActivationEnabled = editorTableRow.GetValueTyped("IsDeferredActivationEnabled", this.clientConfigDefaultValues.DeferredActivationEnabled);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.UnitConversionInTexts = editorTableRow.GetValueTyped("UnitConversionInTexts", this.clientConfigDefaultValues.UnitConversionInTexts);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.KeepViewsLoaded = editorTableRow.GetValueTyped("KeepViewsLoaded", this.clientConfigDefaultValues.KeepViewsLoaded);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.SwitchMarkupXmlLanguage = editorTableRow.GetValueTyped("SwitchMarkupXmlLanguage", this.clientConfigDefaultValues.SwitchMarkupXmlLanguage);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.PropertyBindingEvaluatesQuality = editorTableRow.GetValueTyped("PropertyBindingEvaluatesOPCQuality", this.clientConfigDefaultValues.PropertyBindingEvaluatesQuality);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.SybeRenDefaultBorderStyle = editorTableRow.GetValueTyped("SybeRenDefaultBorderStyle", this.clientConfigDefaultValues.SybeRenDefaultBorderStyle);
                // The type argument turns the stored value back into EventViewPosition.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventViewPosition = editorTableRow.GetValueTyped<EventViewPosition>("EventViewPosition", this.clientConfigDefaultValues.EventViewPosition);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventViewTopmost = editorTableRow.GetValueTyped("EventViewTopmost", this.clientConfigDefaultValues.EventViewTopmost);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventViewDisabled = editorTableRow.GetValueTyped("EventViewDisabled", this.clientConfigDefaultValues.EventViewDisabled);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogMaxSize = editorTableRow.GetValueTyped("EventLogMaxSize", this.clientConfigDefaultValues.EventLogMaxSize);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogPath = editorTableRow.GetValueTyped("EventLogFile", this.clientConfigDefaultValues.EventLogPath);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.EventLogClearOnStartup = editorTableRow.GetValueTyped("EventLogClear", this.clientConfigDefaultValues.EventLogClearOnStartup);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DebugLevel = editorTableRow.GetValueTyped("DebugLevel", this.clientConfigDefaultValues.DebugLevel);
                // MultipleServerEnabled is assigned before the condition below reads it, so the
                // decision about the connection values uses the edited value, not the one held
                // before this call.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.MultipleServerEnabled = editorTableRow.GetValueTyped("IsMultiServer", this.clientConfigDefaultValues.MultipleServerEnabled);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.UseDefaultServerNameAsPrefix = editorTableRow.GetValueTyped("UseDefaultServerNameAsPrefix", this.clientConfigDefaultValues.UseDefaultServerNameAsPrefix);
                // When the configuration had an empty DefaultServerName and at least one server
                // config, the loaded row showed the first server's name. Writing back an unchanged
                // row therefore stores that name in place of the empty one.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DefaultServerName = editorTableRow.GetValueTyped("DefaultServerName", this.clientConfigDefaultValues.DefaultServerName);

                // Connection values are written back only when multi-server is off and exactly
                // one server config exists, and then only into that one; in multi-server mode
                // the edited connection columns are not stored.
                if (!this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.MultipleServerEnabled && this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs.Count == 1)
                {
                    // Both timeouts are read as whole seconds, with the default server config's
                    // values converted the same way as the column defaults, and turned back into
                    // TimeSpans.
                    this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].ConnectionTimeout = TimeSpan.FromSeconds((int)editorTableRow.GetValue<int>("ConnectionTimeout", Convert.ToInt32(this.serverProjectConfigTypeDefaultValues.ConnectionTimeout.TotalSeconds)));
                    this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].Timeout = TimeSpan.FromSeconds((int)editorTableRow.GetValue<int>("RPCTimeOut", Convert.ToInt32(this.serverProjectConfigTypeDefaultValues.Timeout.TotalSeconds)));
                    // MaxReconnect is read as int?. A MaxReconnect that had no value on load was
                    // shown as 0, so an unchanged row writes it back as 0.
                    this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].MaxReconnect = (int?)editorTableRow.GetValue<int?>("MaxReconnect", this.serverProjectConfigTypeDefaultValues.MaxReconnect);
                    // ConnectionAttempts is read as int, with the default server config's value as
                    // the second argument, and stored into the only server config.
                    this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].ConnectionAttempts = (int)editorTableRow.GetValue<int>("ConnectionAttempts", this.serverProjectConfigTypeDefaultValues.ConnectionAttempts);
                }
            }
        }
    }
}
