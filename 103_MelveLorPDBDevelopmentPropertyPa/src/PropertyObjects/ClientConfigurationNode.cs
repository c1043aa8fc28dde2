/*
 * Exposes the client configuration DataRow as typed properties for the property control. It
 * chooses the edit dialogs from the loaded project's UI type, its project type and whether server
 * project settings are allowed. Every property maps to the column of the same name and casts the
 * cell directly on read. On write it stores the value and calls OnChanged unconditionally. The two
 * ClientEvents properties store the enum as its int value. Because the getters cast directly, a
 * DBNull cell or a column of another type makes a read throw InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients;
using RaldeRen.Development.PDB;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Shared.PlugIn.Controls;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Features of ClientConfiguration for control "MelveLor.PDB.Development.PropertyPages.PropertyControlForDataRowObject"
    /// </summary>
    [Serializable()]
    public class ClientConfigurationNode : DataRowObjectBase
    {
        public ClientConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow) { }

        public override Type[] EditDialogTypes
        {
            get
            {
                List<Type> types = new List<Type>();
                // Without a project or project info the result is null, not an empty array, so
                // callers must handle null.
                if (Project == null || Project.ProjectInfo == null) { return null; }
                // Dialogs appear in the order they are added. ProjectApplication comes first
                // whenever a list is returned, then the pages that depend on the UI type, then the
                // optional communication and network pages.
                types.Add(typeof(ProjectApplication));
                // For a Windows Forms project the sequence becomes ProjectApplication, Extended,
                // CompatibilityWinForms, Extended2. Any other UI type gets only the generic
                // Compatibility page in that slot.
                if (Project.ProjectInfo.UIType==UITypes.WindowsForms)
                {
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.Extended));
                }
                if (Project.ProjectInfo.UIType==UITypes.WindowsForms)
                {
                    types.Add(typeof(CompatibilityWinForms));
                }
                else
                {
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.Compatibility));
                }
                if (Project.ProjectInfo.UIType==UITypes.WindowsForms)
                {
                    types.Add(typeof(Extended2));
                }
                // The communication page is added when server project settings are not allowed for
                // this project. Example: a project that is not Windows Forms, with settings
                // disallowed and a type other than SybeRenClassic, yields ProjectApplication,
                // Compatibility, ProjectCommunication.
                if (!PlugInHelper.IsServerProjectsSettingsAllowed((IProjectInfo)Project.ProjectInfo))
                {
                    types.Add(typeof(ProjectCommunication));
                }
                // The network dialog is offered only for the SybeRenClassic project type.
                if (((IProjectInfo)Project.ProjectInfo).ProjectType == ProjectTypes.SybeRenClassic)
                {
                    types.Add(typeof(NetWork));
                }
                // A Windows Forms SybeRenClassic project with server settings disallowed gets all
                // six pages: ProjectApplication, Extended, CompatibilityWinForms, Extended2,
                // ProjectCommunication, NetWork.
                return types.ToArray();
            }
        }

        #region Properties 

        public string ServerProject
        {
            // ServerProject and ServerComputerName are read through the helper rather than a
            // direct cast. Their setters still write the raw value.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ServerProject"); }
            set { _dataRow["ServerProject"] = value; OnChanged(); }
        }

        public string ServerComputerName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ServerComputerName"); }
            set { _dataRow["ServerComputerName"] = value; OnChanged(); }
        }

        /// <summary>
        /// The bool and int properties below all follow this pattern: the cell must already hold a
        /// Boolean or an Int32, or the cast throws.
        /// </summary>
        public bool ReconnectOnError
        {
            get { return (bool)_dataRow["ReconnectOnError"]; }
            set { _dataRow["ReconnectOnError"] = value; OnChanged(); }
        }

        public bool EatsF1
        {
            get { return (bool)_dataRow["EatsF1"]; }
            set { _dataRow["EatsF1"] = value; OnChanged(); }
        }

        public bool EatsF10
        {
            get { return (bool)_dataRow["EatsF10"]; }
            set { _dataRow["EatsF10"] = value; OnChanged(); }
        }

        public int ClientType
        {
            get { return (int)_dataRow["ClientType"]; }
            set { _dataRow["ClientType"] = value; OnChanged(); }
        }

        public int ToggleAlarmLineCycle
        {
            get { return (int)_dataRow["ToggleAlarmLineCycle"]; }
            set { _dataRow["ToggleAlarmLineCycle"] = value; OnChanged(); }
        }

        public int MaxReconnect
        {
            get { return (int)_dataRow["MaxReconnect"]; }
            set { _dataRow["MaxReconnect"] = value; OnChanged(); }
        }

        public ClientEvents EventView
        {
            // The int stored in EventView is unboxed straight to ClientEvents, which works only
            // while the column holds an Int32. The setter writes (int)value to keep that type.
            get { return (ClientEvents)_dataRow["EventView"]; }
            set { _dataRow["EventView"] = (int)value; OnChanged(); }
        }

        public ClientEvents EventLog
        {
            // Uses the same int-backed enum storage as EventView, in the EventLog column.
            get { return (ClientEvents)_dataRow["EventLog"]; }
            set { _dataRow["EventLog"] = (int)value; OnChanged(); }
        }

        public int BlinkCycle
        {
            get { return (int)_dataRow["BlinkCycle"]; }
            set { _dataRow["BlinkCycle"] = value; OnChanged(); }
        }

        public int EventViewPosition
        {
            get { return (int)_dataRow["EventViewPosition"]; }
            set { _dataRow["EventViewPosition"] = value; OnChanged(); }
        }

        public int EventLogMaxSize
        {
            get { return (int)_dataRow["EventLogMaxSize"]; }
            set { _dataRow["EventLogMaxSize"] = value; OnChanged(); }
        }

        public int ConnectionTimeout
        {
            get { return (int)_dataRow["ConnectionTimeout"]; }
            set { _dataRow["ConnectionTimeout"] = value; OnChanged(); }
        }

        public int RPCTimeOut
        {
            get { return (int)_dataRow["RPCTimeOut"]; }
            set { _dataRow["RPCTimeOut"] = value; OnChanged(); }
        }

        public int EventViewTopmost
        {
            get { return (int)_dataRow["EventViewTopmost"]; }
            set { _dataRow["EventViewTopmost"] = value; OnChanged(); }
        }

        public int DebugLevel
        {
            get { return (int)_dataRow["DebugLevel"]; }
            set { _dataRow["DebugLevel"] = value; OnChanged(); }
        }

        public bool OptimizedItemActivation
        {
            get { return (bool)_dataRow["OptimizedItemActivation"]; }
            set { _dataRow["OptimizedItemActivation"] = value; OnChanged(); }
        }

        public bool IsDeferredActivationEnabled
        {
            get { return (bool)_dataRow["IsDeferredActivationEnabled"]; }
            set { _dataRow["IsDeferredActivationEnabled"] = value; OnChanged(); }
        }


        public int ConnectionAttempts
        {
            get { return (int)_dataRow["ConnectionAttempts"]; }
            set { _dataRow["ConnectionAttempts"] = value; OnChanged(); }
        }

        public bool EventLogClear
        {
            get { return (bool)_dataRow["EventLogClear"]; }
            set { _dataRow["EventLogClear"] = value; OnChanged(); }
        }


        public string EventLogFile
        {
            // EventLogFile and BindToNIC cast directly to string, so a DBNull cell throws here,
            // unlike the string properties above that read through the helper.
            get { return (string)_dataRow["EventLogFile"]; }
            set { _dataRow["EventLogFile"] = value; OnChanged(); }
        }


        public bool EventViewDisabled
        {
            get { return (bool)_dataRow["EventViewDisabled"]; }
            set { _dataRow["EventViewDisabled"] = value; OnChanged(); }
        }

        public bool TopAlarmToggleNormal
        {
            get { return (bool)_dataRow["TopAlarmToggleNormal"]; }
            set { _dataRow["TopAlarmToggleNormal"] = value; OnChanged(); }
        }

        public string BindToNIC
        {
            get { return (string)_dataRow["BindToNIC"]; }
            set { _dataRow["BindToNIC"] = value; OnChanged(); }
        }

        public bool UnitConversionInTexts
        {
            get { return (bool)_dataRow["UnitConversionInTexts"]; }
            set { _dataRow["UnitConversionInTexts"] = value; OnChanged(); }
        }

        public bool KeepViewsLoaded
        {
            get { return (bool)_dataRow["KeepViewsLoaded"]; }
            set { _dataRow["KeepViewsLoaded"] = value; OnChanged(); }
        }

        public bool SwitchMarkupXmlLanguage
        {
            get { return (bool)_dataRow["SwitchMarkupXmlLanguage"]; }
            set { _dataRow["SwitchMarkupXmlLanguage"] = value; OnChanged(); }
        }

        public bool PropertyBindingEvaluatesOPCQuality
        {
            get { return (bool)_dataRow["PropertyBindingEvaluatesOPCQuality"]; }
            set { _dataRow["PropertyBindingEvaluatesOPCQuality"] = value; OnChanged(); }
        }

        public bool SybeRenDefaultBorderStyle
        {
            get { return (bool)_dataRow["SybeRenDefaultBorderStyle"]; }
            set { _dataRow["SybeRenDefaultBorderStyle"] = value; OnChanged(); }
        }


        #endregion Properties
    }
}
