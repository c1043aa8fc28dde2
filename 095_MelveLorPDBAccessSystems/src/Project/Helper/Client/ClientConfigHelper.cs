/*
 * Loads the client configuration from the TcfgSystem table of the project file, shows it as a
 * one-row EditorTable, and writes the edited row back. The constructor resolves the table once and
 * wraps it in a TcfgSystemHelper bound to the string "ClientConfig". GetParameterForView builds a
 * ConfigurationDictionary that describes the visible entries, adds matching columns, and fills the
 * single row through TcfgSystemHelper.GetValue. SetParameterFromView reads that row back and
 * stores each value with TcfgSystemHelper.SetValue. Both methods use the same keys and the same
 * default values, so a value never stored in the table is shown and saved with the same default.
 */
using System;
using System.Data.OleDb;
using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Collections;
using System.Data;

namespace MelveLor.PDB.Access.Systems.Project.Helper.Client
{
    /// <summary>
    /// This Class is used to manage the loading, saving and supporting of the variant parameters for the clientconfiguration
    /// </summary>
    internal class ClientConfigHelper: ParameterHelper<ProjectSystemHelper>
    {
        #region Fields (3)

        /// <summary>
        /// Kept in addition to the base class reference because both methods use it to reach
        /// ResTexts, and the constructor uses it to reach the project file tables.
        /// </summary>
        private ProjectSystemHelper projectSystemHelper;

        /// <summary>
        /// Resolved once in the constructor and never reassigned, so every read and write in this
        /// instance goes to the same table object.
        /// </summary>
        private readonly TcfgSystem tcfgSystem;

        /// <summary>
        /// Every GetValue and SetValue call in this class goes through this wrapper, which takes a
        /// key name and a default value.
        /// </summary>
        private TcfgSystemHelper tcfgSystemHelper;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientConfigHelper"/> class.
        /// </summary>
        /// <param name="systemHelper">The systemhelper.</param>
        public ClientConfigHelper(ProjectSystemHelper systemHelper)
            : base(systemHelper)
        {
            // Must be assigned before the next line, which dereferences it to find the table.
            this.projectSystemHelper = systemHelper;
            // The table is looked up by type through a chain of properties. If any link in the
            // chain is null, the constructor throws a NullReferenceException.
            this.tcfgSystem = projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
            // Created after the table is fetched, because the helper receives that table together
            // with the string "ClientConfig".
            this.tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, "ClientConfig");
        }

        #endregion Constructors

        #region Methods (2)

        ///<summary>
        /// gets a ProjectConfigurationClient Editortable for a given viewnode
        ///</summary>
        ///<param name="viewNode">The viewnode</param>
        ///<returns>A ProjectConfigurationClient Editortable</returns>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // The dictionary receives the resource helper. Each third argument below is a text key
            // such as "ClientConfigurationNode.Parameter.BlinkCycle", passed along with the column
            // name and the field type.
            ConfigurationDictionary config = new ConfigurationDictionary(projectSystemHelper.ResTexts);
            // Holds the entry returned by AddVisibleConfigurationEntry so that its
            // EnumerationValues list can be filled. It is reused for ClientType and again for
            // ClientEvents.
            ConfigurationEntry entry = null;
            config.AddVisibleConfigurationEntry("EatsF1", FieldType.Boolean, "ClientConfigurationNode.Parameter.SuppressFunctionKeyF1");
            config.AddVisibleConfigurationEntry("EatsF10", FieldType.Boolean, "ClientConfigurationNode.Parameter.SuppressFunctionKeyF10");
            entry = config.AddVisibleConfigurationEntry("ClientType", FieldType.Enumeration, "ClientConfigurationNode.Parameter.Common.ClientType");
            // Produces exactly two enumeration values, 0 and 1. Their texts come from keys ending
            // in the number, for example
            // "ClientConfigurationNode.Parameter.ClientTyp.EnumValue.1".
            for (int i = 0; i < 2; i++)
            {
                entry.EnumerationValues.Add(new EnumerationValue(i, projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Parameter.ClientTyp.EnumValue." + i.ToString())));
            }
            config.AddVisibleConfigurationEntry("BlinkCycle", FieldType.Decimal, "ClientConfigurationNode.Parameter.BlinkCycle");
            config.AddVisibleConfigurationEntry("ToggleAlarmLineCycle", FieldType.Decimal, "ClientConfigurationNode.Parameter.ToggleAlarmLineCycle");
            config.AddVisibleConfigurationEntry("TopAlarmToggleNormal", FieldType.Boolean, "ClientConfigurationNode.Parameter.TopAlarmToggleNormal");
            config.AddVisibleConfigurationEntry("EventLog", FieldType.Decimal, "ClientConfigurationNode.Parameter.EventLogFlags");
            config.AddVisibleConfigurationEntry("EventView", FieldType.Decimal, "ClientConfigurationNode.Parameter.EventViewFlags");
            // Unlike the other entries, this one is added without a text key, and no column or row
            // value named ClientEvents is created below. It only carries the list of flag values
            // built by the two loops that follow.
            entry = config.AddVisibleConfigurationEntry("ClientEvents", FieldType.Enumeration);
            // Adds one single-bit flag for each of bits 0 to 13: 1, 2, 4, up to 1 << 13 = 8192.
            // The text key ends in the flag value, not the loop index, for example
            // "...ClientEvents.EnumValue.8192".
            for (int i = 0; i < 14; i++)
            {
                int v = 1 << i;
                entry.EnumerationValues.Add(new EnumerationValue(v, projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Parameter.ClientEvents.EnumValue." + v.ToString())));
            }
            // Adds flags for bits 16 to 29: 65536 << 0 = 65536 up to 65536 << 13 = 536870912. This
            // still fits in an int. Bits 14 and 15 get no value from either loop.
            for (int i = 0; i < 14; i++)
            {
                int v = 65536 << i;
                entry.EnumerationValues.Add(new EnumerationValue(v, projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Parameter.ClientEvents.EnumValue." + v.ToString())));
            }
            config.AddVisibleConfigurationEntry("OptimizedItemActivation", FieldType.Boolean, "ClientConfigurationNode.Parameter.OptimizedItemActivation");
            config.AddVisibleConfigurationEntry("IsDeferredActivationEnabled", FieldType.Boolean, "ClientConfigurationNode.Parameter.DeferredActivationEnabled");
            config.AddVisibleConfigurationEntry("UnitConversionInTexts", FieldType.Boolean, "ClientConfigurationNode.Parameter.UnitConversionInTexts");
            config.AddVisibleConfigurationEntry("KeepViewsLoaded", FieldType.Boolean, "ClientConfigurationNode.Parameter.KeepViewsLoaded");
            config.AddVisibleConfigurationEntry("SwitchMarkupXmlLanguage", FieldType.Boolean, "ClientConfigurationNode.Parameter.SwitchMarkupXmlLanguage");
            config.AddVisibleConfigurationEntry("PropertyBindingEvaluatesOPCQuality", FieldType.Boolean, "ClientConfigurationNode.Parameter.PropertyBindingEvaluatesQuality");
            config.AddVisibleConfigurationEntry("SybeRenDefaultBorderStyle", FieldType.Boolean, "ClientConfigurationNode.Parameter.SybeRenDefaultBorderStyle");
            config.AddVisibleConfigurationEntry("AllwaysCheckLimits", FieldType.Boolean, "ClientConfigurationNode.Parameter.AllwaysCheckLimits");
            config.AddVisibleConfigurationEntry("EventViewPosition", FieldType.Decimal, "ClientConfigurationNode.Parameter.EventViewPosition");
            config.AddVisibleConfigurationEntry("EventViewTopmost", FieldType.Boolean, "ClientConfigurationNode.Parameter.EventViewTopmost");
            config.AddVisibleConfigurationEntry("EventViewDisabled", FieldType.Boolean, "ClientConfigurationNode.Parameter.EventViewDisabled");
            config.AddVisibleConfigurationEntry("EventLogMaxSize", FieldType.Decimal, "ClientConfigurationNode.Parameter.EventLogMaxSize");
            config.AddVisibleConfigurationEntry("EventLogFile", FieldType.String, "ClientConfigurationNode.Parameter.EventLogPath");
            config.AddVisibleConfigurationEntry("EventLogClear", FieldType.Boolean, "ClientConfigurationNode.Parameter.EventLogClearOnStartup");
            config.AddVisibleConfigurationEntry("DebugLevel", FieldType.Decimal, "ClientConfigurationNode.Parameter.DebugLevel");
            // These five entries take their text keys from the ProjectConnection group instead of
            // ClientConfigurationNode, but they are stored through the same client helper as the
            // rest.
            config.AddVisibleConfigurationEntry("ConnectionTimeout", FieldType.Decimal, "ProjectConnection.Parameter.ConnectionTimeout");
            config.AddVisibleConfigurationEntry("RPCTimeOut", FieldType.Decimal, "ProjectConnection.Parameter.RPCTimeOut");
            config.AddVisibleConfigurationEntry("MaxReconnect", FieldType.Decimal, "ProjectConnection.Parameter.MaxReconnect");
            config.AddVisibleConfigurationEntry("ConnectionAttempts", FieldType.Decimal, "ProjectConnection.Parameter.ConnectionAttempts");
            config.AddVisibleConfigurationEntry("ReconnectOnError", FieldType.Boolean, "ProjectConnection.Parameter.ReconnectOnError");

            // The columns are listed in a different order from the dictionary entries; values are
            // matched by name, not position. IsMultiServer, UseDefaultServerNameAsPrefix and
            // DefaultServerName have columns and row values but no visible configuration entry, so
            // they pass through the table without appearing in the dictionary.
            EditorTable returnValue = new EditorTable
                                          {
                                              Configuration = config,
                                              Symbol = "ProjectConfigurationClient",
                                              CaptionItems = projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Caption"),
                                              PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ClientConfigurationNode",
                                              Columns =
                                                  {
                                                      { "EatsF10", typeof(bool) }, 
                                                      { "EatsF1", typeof(bool) }, 
                                                      { "ClientType", typeof(int) }, 
                                                      { "BlinkCycle", typeof(int) }, 
                                                      { "ToggleAlarmLineCycle", typeof(int) }, 
                                                      { "TopAlarmToggleNormal", typeof(bool) }, 
                                                      { "EventLog", typeof(int) }, 
                                                      { "EventView", typeof(int) }, 
                                                      { "OptimizedItemActivation", typeof(bool) }, 
                                                      { "IsDeferredActivationEnabled", typeof(bool) }, 
                                                      { "UnitConversionInTexts", typeof(bool) }, 
                                                      { "KeepViewsLoaded", typeof(bool) }, 
                                                      { "SwitchMarkupXmlLanguage", typeof(bool) }, 
                                                      { "PropertyBindingEvaluatesOPCQuality", typeof(bool) }, 
                                                      { "SybeRenDefaultBorderStyle", typeof(bool) }, 
                                                      { "AllwaysCheckLimits", typeof(bool) }, 
                                                      { "EventViewPosition", typeof(int) }, 
                                                      { "EventViewTopmost", typeof(int) }, 
                                                      { "EventViewDisabled", typeof(bool) }, 
                                                      { "EventLogMaxSize", typeof(int) }, 
                                                      { "EventLogFile", typeof(string) }, 
                                                      { "EventLogClear", typeof(bool) }, 
                                                      { "DebugLevel", typeof(int) }, 
                                                      { "IsMultiServer", typeof(bool) }, 
                                                      { "UseDefaultServerNameAsPrefix", typeof(bool) }, 
                                                      { "DefaultServerName", typeof(string) }, 
                                                      { "ConnectionTimeout", typeof(int) },
                                                      { "RPCTimeOut", typeof(int) },
                                                      { "MaxReconnect", typeof(int) },
                                                      { "ConnectionAttempts", typeof(int) },
                                                      { "ReconnectOnError", typeof(bool) },
                                                  }
                                          };
            // The table holds exactly one row, which is the shape SetParameterFromView requires
            // before it writes anything back.
            DataRow dr = returnValue.NewRow();
            returnValue.Rows.Add(dr);
          
            // The second argument of each GetValue call is a default handed to the helper, and
            // each one matches the default used for the same key in SetParameterFromView. The
            // value read from storage is assigned to the column of the same name.
            dr["EatsF1"] = tcfgSystemHelper.GetValue("EatsF1", false);
            dr["EatsF10"] = tcfgSystemHelper.GetValue("EatsF10", false);
            dr["ClientType"] = tcfgSystemHelper.GetValue("ClientType", 0);
            dr["BlinkCycle"] = tcfgSystemHelper.GetValue("BlinkCycle", 300);
            dr["ToggleAlarmLineCycle"] = tcfgSystemHelper.GetValue("ToggleAlarmLineCycle", 3);
            dr["TopAlarmToggleNormal"] = tcfgSystemHelper.GetValue("TopAlarmToggleNormal", false);
            dr["EventView"] = tcfgSystemHelper.GetValue("EventView", 32991);
            dr["EventLog"] = tcfgSystemHelper.GetValue("EventLog", 65535);
            dr["OptimizedItemActivation"] = tcfgSystemHelper.GetValue("OptimizedItemActivation", false);
            dr["IsDeferredActivationEnabled"] = tcfgSystemHelper.GetValue("IsDeferredActivationEnabled", false);
            dr["UnitConversionInTexts"] = tcfgSystemHelper.GetValue("UnitConversionInTexts", false);
            dr["KeepViewsLoaded"] = tcfgSystemHelper.GetValue("KeepViewsLoaded", false);
            // SwitchMarkupXmlLanguage is one of the few booleans whose default is true;
            // EventLogClear and ReconnectOnError are the others.
            dr["SwitchMarkupXmlLanguage"] = tcfgSystemHelper.GetValue("SwitchMarkupXmlLanguage", true);
            dr["PropertyBindingEvaluatesOPCQuality"] = tcfgSystemHelper.GetValue("PropertyBindingEvaluatesOPCQuality", false);
            dr["SybeRenDefaultBorderStyle"] = tcfgSystemHelper.GetValue("SybeRenDefaultBorderStyle", false);
            dr["AllwaysCheckLimits"] = tcfgSystemHelper.GetValue("AllwaysCheckLimits", false);
            dr["EventViewPosition"] = tcfgSystemHelper.GetValue("EventViewPosition", 6);
            // EventViewTopmost is read with an int default and stored in an int column, although
            // its dictionary entry above is declared as Boolean.
            dr["EventViewTopmost"] = tcfgSystemHelper.GetValue("EventViewTopmost", 0);
            dr["EventViewDisabled"] = tcfgSystemHelper.GetValue("EventViewDisabled", false);
            dr["EventLogMaxSize"] = tcfgSystemHelper.GetValue("EventLogMaxSize", 32767);
            // EventLogFile defaults to an empty string, not null, so the string column always
            // receives a value.
            dr["EventLogFile"] = tcfgSystemHelper.GetValue("EventLogFile", string.Empty);
            dr["EventLogClear"] = tcfgSystemHelper.GetValue("EventLogClear", true);
            dr["DebugLevel"] = tcfgSystemHelper.GetValue("DebugLevel", 0);
            dr["IsMultiServer"] = tcfgSystemHelper.GetValue("IsMultiServer", false);
            dr["UseDefaultServerNameAsPrefix"] = tcfgSystemHelper.GetValue("UseDefaultServerNameAsPrefix", false);
            // DefaultServerName is read with the default "Server1". Its value and the two other
            // server fields are kept in the row even though no dictionary entry shows them.
            dr["DefaultServerName"] = tcfgSystemHelper.GetValue("DefaultServerName", "Server1");
            dr["ConnectionTimeout"] = tcfgSystemHelper.GetValue("ConnectionTimeout", 60000);
            dr["RPCTimeOut"] = tcfgSystemHelper.GetValue("RPCTimeOut", 20000);
            dr["MaxReconnect"] = tcfgSystemHelper.GetValue("MaxReconnect", -1);
            dr["ConnectionAttempts"] = tcfgSystemHelper.GetValue("ConnectionAttempts", 1);
            dr["ReconnectOnError"] = tcfgSystemHelper.GetValue("ReconnectOnError", true);

            // Links the table to the node it was built for, so the caller can tell which node the
            // values belong to.
            returnValue.ParentNode = viewNode;
            // Marks the freshly loaded values as the original state of the row, so only later
            // edits register as changes. It runs after all values are filled and before EndInit.
            returnValue.AcceptChanges();
            returnValue.EndInit();
            return returnValue;
        }

        /// <summary>
        /// sets the editortable for a ProjectConfigurationClient Node
        /// </summary>
        /// <param name="viewNode">The viewnode</param>
        /// <param name="editorTable">the editortable with the new values</param>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // A missing table, or one with zero rows or more than one row, is ignored without
            // writing anything or reporting an error.
            if (editorTable == null || editorTable.Rows.Count != 1)
                return;
            // Uses the single row produced by GetParameterForView.
            DataRow dr = editorTable.Rows[0];
            // Every key is written back, including values that were not edited. The default passed
            // to each GetValue<T> call matches the load default for that key, so a missing or
            // empty cell stores the same value that would have been shown.
            tcfgSystemHelper.SetValue("EatsF1", dr.GetValue<bool>("EatsF1", false));
            tcfgSystemHelper.SetValue("EatsF10", dr.GetValue<bool>("EatsF10", false));
            tcfgSystemHelper.SetValue("ClientType", dr.GetValue<int>("ClientType", 0));
            tcfgSystemHelper.SetValue("BlinkCycle", dr.GetValue<int>("BlinkCycle", 300));
            tcfgSystemHelper.SetValue("ToggleAlarmLineCycle", dr.GetValue<int>("ToggleAlarmLineCycle", 3));
            tcfgSystemHelper.SetValue("TopAlarmToggleNormal", dr.GetValue<bool>("TopAlarmToggleNormal", false));
            tcfgSystemHelper.SetValue("EventView", dr.GetValue<int>("EventView", 32991));
            tcfgSystemHelper.SetValue("EventLog", dr.GetValue<int>("EventLog", 65535));
            tcfgSystemHelper.SetValue("OptimizedItemActivation", dr.GetValue<bool>("OptimizedItemActivation", false));
            tcfgSystemHelper.SetValue("IsDeferredActivationEnabled", dr.GetValue<bool>("IsDeferredActivationEnabled", false));
            tcfgSystemHelper.SetValue("UnitConversionInTexts", dr.GetValue<bool>("UnitConversionInTexts", false));
            tcfgSystemHelper.SetValue("KeepViewsLoaded", dr.GetValue<bool>("KeepViewsLoaded", false));
            tcfgSystemHelper.SetValue("SwitchMarkupXmlLanguage", dr.GetValue<bool>("SwitchMarkupXmlLanguage", true));
            tcfgSystemHelper.SetValue("PropertyBindingEvaluatesOPCQuality", dr.GetValue<bool>("PropertyBindingEvaluatesOPCQuality", false));
            tcfgSystemHelper.SetValue("SybeRenDefaultBorderStyle", dr.GetValue<bool>("SybeRenDefaultBorderStyle", false));
            tcfgSystemHelper.SetValue("AllwaysCheckLimits", dr.GetValue<bool>("AllwaysCheckLimits", false));
            tcfgSystemHelper.SetValue("EventViewPosition", dr.GetValue<int>("EventViewPosition", 6));
            // EventViewTopmost is read back as an int, matching how it was loaded.
            tcfgSystemHelper.SetValue("EventViewTopmost", dr.GetValue<int>("EventViewTopmost", 0));
            tcfgSystemHelper.SetValue("EventViewDisabled", dr.GetValue<bool>("EventViewDisabled", false));
            tcfgSystemHelper.SetValue("EventLogMaxSize", dr.GetValue<int>("EventLogMaxSize", 32767));
            tcfgSystemHelper.SetValue("EventLogFile", dr.GetValue<string>("EventLogFile", string.Empty));
            tcfgSystemHelper.SetValue("EventLogClear", dr.GetValue<bool>("EventLogClear", true));
            tcfgSystemHelper.SetValue("DebugLevel", dr.GetValue<int>("DebugLevel", 0));
            // These three server values are written from the row, even though they had no visible
            // dictionary entry.
            tcfgSystemHelper.SetValue("IsMultiServer", dr.GetValue<bool>("IsMultiServer", false));
            tcfgSystemHelper.SetValue("UseDefaultServerNameAsPrefix", dr.GetValue<bool>("UseDefaultServerNameAsPrefix", false));
            tcfgSystemHelper.SetValue("DefaultServerName", dr.GetValue<string>("DefaultServerName", "Server1"));
            tcfgSystemHelper.SetValue("ConnectionTimeout", dr.GetValue<int>("ConnectionTimeout", 60000));
            tcfgSystemHelper.SetValue("RPCTimeOut", dr.GetValue<int>("RPCTimeOut", 20000));
            // The MaxReconnect default of -1 is written as is, with no check against the other
            // connection values.
            tcfgSystemHelper.SetValue("MaxReconnect", dr.GetValue<int>("MaxReconnect", -1));
            tcfgSystemHelper.SetValue("ConnectionAttempts", dr.GetValue<int>("ConnectionAttempts", 1));
            tcfgSystemHelper.SetValue("ReconnectOnError", dr.GetValue<bool>("ReconnectOnError", true));
        }
        #endregion Methods
    }
}
