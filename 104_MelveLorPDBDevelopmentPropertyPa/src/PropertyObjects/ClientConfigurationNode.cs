/*
 * Presents a client configuration row as an editable object: connection, event view, event log,
 * keyboard and server-selection settings each map to one column of the wrapped DataRow. Every
 * setter writes its column and then calls OnChanged. ServerProject and ServerComputerName go
 * through TryToGet; every other getter casts its column directly, which needs a non-null value of
 * the exact type. EditDialogTypes builds the dialog list at call time from the UI type and project
 * type in Project.ProjectInfo, so the list follows those project settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelveLor;
using MelveLor.Development;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Interfaces;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Base ClientConfigurationNode property object.
    /// </summary>
    [Serializable]
    public class ClientConfigurationNode : DataRowObjectBase
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPage"></param>
        /// <param name="dataRow"></param>
        public ClientConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        #endregion

        /// <summary>
        /// Return the <see cref="Type"/> of dialogs.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                // The returned order follows the Add calls, and ProjectApplication always comes
                // first.
                List<Type> types = new List<Type>();

                types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ProjectApplication));
                // For a WPF process project the result is ProjectApplication, Extended,
                // CompatibilityWinForms, Extended2 and ProjectCommunication, five types. A
                // non-WPF, non-process project gets only ProjectApplication and Compatibility.
                if ((UITypes)Project.ProjectInfo.UIType == UITypes.RuntimeUIType_WPF)
                {
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.Extended));
                }
                // Exactly one compatibility dialog is added: CompatibilityWinForms for WPF
                // projects and Compatibility for every other UI type.
                if((UITypes)Project.ProjectInfo.UIType == UITypes.RuntimeUIType_WPF)
                {
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.CompatibilityWinForms));
                }
                else
                {
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.Compatibility));
                }
                // Extended2 is added after the compatibility dialog. The three separate WPF checks
                // therefore keep Extended before that dialog and Extended2 after it.
                if ((UITypes)Project.ProjectInfo.UIType == UITypes.RuntimeUIType_WPF)
                {
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.Extended2));
                }
                // ProjectCommunication depends only on the project type, not the UI type, and it
                // comes last when present.
                if (((IProjectInfo)Project.ProjectInfo).ProjectType == ProjectTypes.Process)
                {
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ProjectCommunication));
                }
                return types.ToArray();
            }
        }

        #region Properties

        public string ServerProject
        {
            get
            {
                // ServerProject and ServerComputerName are the only properties here read through
                // TryToGet.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ServerProject");
            }
            set
            {
                _dataRow["ServerProject"] = value;
                OnChanged();
            }
        }

        public string ServerComputerName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ServerComputerName");
            }
            set
            {
                _dataRow["ServerComputerName"] = value;
                OnChanged();
            }
        }

        public bool EatsF1
        {
            get
            {
                // EatsF1 and EatsF10 cast directly, so their columns must hold non-null bools.
                return (bool)_dataRow["EatsF1"];
            }
            set
            {
                _dataRow["EatsF1"] = value;
                OnChanged();
            }
        }

        public bool EatsF10
        {
            get
            {
                return (bool)_dataRow["EatsF10"];
            }
            set
            {
                _dataRow["EatsF10"] = value;
                OnChanged();
            }
        }

        public int ClientType
        {
            get
            {
                // ClientType is a plain int here, and no enum conversion is applied in either
                // direction.
                return (int)_dataRow["ClientType"];
            }
            set
            {
                _dataRow["ClientType"] = value;
                OnChanged();
            }
        }

        public bool SingleInstanceApplication
        {
            get
            {
                // SingleInstanceApplication requires a non-null bool in its column.
                return (bool)_dataRow["SingleInstanceApplication"];
            }
            set
            {
                _dataRow["SingleInstanceApplication"] = value;
                OnChanged();
            }
        }

        public int ToggleAlarmLineCycle
        {
            get
            {
                // ToggleAlarmLineCycle and BlinkCycle are plain ints, and this class assigns them
                // no unit.
                return (int)_dataRow["ToggleAlarmLineCycle"];
            }
            set
            {
                _dataRow["ToggleAlarmLineCycle"] = value;
                OnChanged();
            }
        }

        public int MaxReconnect
        {
            get
            {
                // MaxReconnect is read by a direct unbox, so the stored value must be a boxed int;
                // a long or DBNull would throw.
                return (int)_dataRow["MaxReconnect"];
            }
            set
            {
                _dataRow["MaxReconnect"] = value;
                OnChanged();
            }
        }

        public ClientEvents EventView
        {
            get
            {
                // The getter unboxes the stored value straight to ClientEvents, while the setter
                // stores the enum as an int. For the unbox to succeed, the column's integer type
                // must match the enum's underlying type.
                return (ClientEvents)_dataRow["EventView"];
            }
            set
            {
                _dataRow["EventView"] = (int)value;
                OnChanged();
            }
        }

        public ClientEvents EventLog
        {
            get
            {
                // EventLog uses the same int storage and unboxing as EventView.
                return (ClientEvents)_dataRow["EventLog"];
            }
            set
            {
                _dataRow["EventLog"] = (int)value;
                OnChanged();
            }
        }

        public int BlinkCycle
        {
            get
            {
                return (int)_dataRow["BlinkCycle"];
            }
            set
            {
                _dataRow["BlinkCycle"] = value;
                OnChanged();
            }
        }

        public int EventViewPosition
        {
            get
            {
                return (int)_dataRow["EventViewPosition"];
            }
            set
            {
                _dataRow["EventViewPosition"] = value;
                OnChanged();
            }
        }

        public int EventLogMaxSize
        {
            get
            {
                // EventLogMaxSize is written as given, so zero or a negative value passes through
                // unchanged.
                return (int)_dataRow["EventLogMaxSize"];
            }
            set
            {
                _dataRow["EventLogMaxSize"] = value;
                OnChanged();
            }
        }

        public int ConnectionTimeout
        {
            get
            {
                // ConnectionTimeout, RPCTimeOut and the other int settings get no range check
                // before writing; any int, including zero, is stored unchanged.
                return (int)_dataRow["ConnectionTimeout"];
            }
            set
            {
                _dataRow["ConnectionTimeout"] = value;
                OnChanged();
            }
        }

        public int RPCTimeOut
        {
            get
            {
                return (int)_dataRow["RPCTimeOut"];
            }
            set
            {
                _dataRow["RPCTimeOut"] = value;
                OnChanged();
            }
        }

        public int EventViewTopmost
        {
            get
            {
                // EventViewTopmost is an int column, not a bool like EventViewDisabled.
                return (int)_dataRow["EventViewTopmost"];
            }
            set
            {
                _dataRow["EventViewTopmost"] = value;
                OnChanged();
            }
        }

        public int DebugLevel
        {
            get
            {
                return (int)_dataRow["DebugLevel"];
            }
            set
            {
                _dataRow["DebugLevel"] = value;
                OnChanged();
            }
        }

        public bool OptimizedItemActivation
        {
            get
            {
                // OptimizedItemActivation, IsDeferredActivationEnabled, UnitConversionInTexts and
                // KeepViewsLoaded each map to a column of the same name and need a non-null bool.
                return (bool)_dataRow["OptimizedItemActivation"];
            }
            set
            {
                _dataRow["OptimizedItemActivation"] = value;
                OnChanged();
            }
        }

        public bool IsDeferredActivationEnabled
        {
            get
            {
                return (bool)_dataRow["IsDeferredActivationEnabled"];
            }
            set
            {
                _dataRow["IsDeferredActivationEnabled"] = value;
                OnChanged();
            }
        }

        public bool UnitConversionInTexts
        {
            get
            {
                return (bool)_dataRow["UnitConversionInTexts"];
            }
            set
            {
                _dataRow["UnitConversionInTexts"] = value;
                OnChanged();
            }
        }

        public bool KeepViewsLoaded
        {
            get
            {
                return (bool)_dataRow["KeepViewsLoaded"];
            }
            set
            {
                _dataRow["KeepViewsLoaded"] = value;
                OnChanged();
            }
        }
        public bool SwitchMarkupXmlLanguage
        {
            get
            {
                return (bool)_dataRow["SwitchMarkupXmlLanguage"];
            }
            set
            {
                _dataRow["SwitchMarkupXmlLanguage"] = value;
                OnChanged();
            }
        }
        public bool PropertyBindingEvaluatesOPCQuality
        {
            get
            {
                // The string literal, not the property name, selects the column, so renaming the
                // property leaves the stored column unchanged.
                return (bool)_dataRow["PropertyBindingEvaluatesOPCQuality"];
            }
            set
            {
                _dataRow["PropertyBindingEvaluatesOPCQuality"] = value;
                OnChanged();
            }
        }
        public bool SybeRenDefaultBorderStyle
        {
            get
            {
                return (bool)_dataRow["SybeRenDefaultBorderStyle"];
            }
            set
            {
                _dataRow["SybeRenDefaultBorderStyle"] = value;
                OnChanged();
            }
        }
        public int ConnectionAttempts
        {
            get
            {
                return (int)_dataRow["ConnectionAttempts"];
            }
            set
            {
                _dataRow["ConnectionAttempts"] = value;
                OnChanged();
            }
        }
        public bool EventLogClear
        {
            get
            {
                // EventLogClear, EventViewDisabled and TopAlarmToggleNormal are direct bool casts
                // like the other flags.
                return (bool)_dataRow["EventLogClear"];
            }
            set
            {
                _dataRow["EventLogClear"] = value;
                OnChanged();
            }
        }
        public string EventLogFile
        {
            get
            {
                // EventLogFile casts directly to string, so a DBNull cell throws
                // InvalidCastException, unlike ServerProject, which goes through TryToGet.
                return (string)_dataRow["EventLogFile"];
            }
            set
            {
                _dataRow["EventLogFile"] = value;
                OnChanged();
            }
        }
        public bool EventViewDisabled
        {
            get
            {
                return (bool)_dataRow["EventViewDisabled"];
            }
            set
            {
                _dataRow["EventViewDisabled"] = value;
                OnChanged();
            }
        }
        public bool TopAlarmToggleNormal
        {
            get
            {
                return (bool)_dataRow["TopAlarmToggleNormal"];
            }
            set
            {
                _dataRow["TopAlarmToggleNormal"] = value;
                OnChanged();
            }
        }
        public string BindToNIC
        {
            get
            {
                // BindToNIC, DefaultServerName, UserServerName and RecipeServerName use the same
                // direct string cast and need a non-null cell.
                return (string)_dataRow["BindToNIC"];
            }
            set
            {
                _dataRow["BindToNIC"] = value;
                OnChanged();
            }
        }
        public bool IsMultiServer
        {
            get
            {
                // IsMultiServer is stored as its own bool; the server-name properties below are
                // read and written whatever its value.
                return (bool)_dataRow["IsMultiServer"];
            }
            set
            {
                _dataRow["IsMultiServer"] = value;
                OnChanged();
            }
        }
        public string DefaultServerName
        {
            get
            {
                return (string)_dataRow["DefaultServerName"];
            }
            set
            {
                _dataRow["DefaultServerName"] = value;
                OnChanged();
            }
        }        public string UserServerName
        {
            get
            {
                return (string)_dataRow["UserServerName"];
            }
            set
            {
                _dataRow["UserServerName"] = value;
                OnChanged();
            }
        }
        public string RecipeServerName
        {
            get
            {
                // RecipeServerName is a single string, while alarm, trend and logging servers are
                // held as lists.
                return (string)_dataRow["RecipeServerName"];
            }
            set
            {
                _dataRow["RecipeServerName"] = value;
                OnChanged();
            }
        }        public List<string> AlarmServerNames
        {
            get
            {
                // Returns the list object held in the row. Adding to or removing from that list
                // changes the row's content without passing through the setter, so OnChanged is
                // not called.
                return (List<string>)_dataRow["AlarmServerNames"];
            }
            set
            {
                _dataRow["AlarmServerNames"] = value;
                OnChanged();
            }
        }
        public List<string> TrendServerNames
        {
            get
            {
                // TrendServerNames and LoggingServerNames behave like AlarmServerNames: the getter
                // hands out the stored list, and only assigning a new list calls OnChanged.
                return (List<string>)_dataRow["TrendServerNames"];
            }
            set
            {
                _dataRow["TrendServerNames"] = value;
                OnChanged();
            }
        }
        public List<string> LoggingServerNames
        {
            get
            {
                return (List<string>)_dataRow["LoggingServerNames"];
            }
            set
            {
                _dataRow["LoggingServerNames"] = value;
                OnChanged();
            }
        }

        #endregion

    }
}
