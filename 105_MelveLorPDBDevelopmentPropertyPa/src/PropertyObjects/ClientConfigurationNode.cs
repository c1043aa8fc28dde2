/*
 * Wraps one client configuration DataRow as typed properties for the property pages, so the client
 * edit dialogs listed in EditDialogTypes can bind to plain bool, int, string and enum members
 * instead of raw cells. Every getter casts the cell whose column name matches the property name.
 * Every setter writes that cell and then calls the inherited OnChanged. The class keeps no fields
 * of its own, so all state stays in _dataRow.
 */
using System;
using System.Collections.Generic;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class ClientConfigurationNode : DataRowObjectBase
    {
        /// <summary>
        /// Both arguments go straight to DataRowObjectBase, and nothing else happens during
        /// construction.
        /// </summary>
        public ClientConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        /// <summary>
        /// A new array is built on every read, listing the four dialogs in the order
        /// ProjectApplication, Extended, Compatibility, Extended2. The type names resolve through
        /// the Clients using directive. The List exists only to build the array and is dropped
        /// after ToArray.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new List<Type>()
                {
                    typeof(ProjectApplication),
                    typeof(Extended),
                    typeof(Compatibility),
                    typeof(Extended2),
                }.ToArray();
            }
        }

        public bool ReconnectOnError
        {
            // Every getter in this class is a direct unboxing cast, so the cell must hold exactly
            // the matching boxed type. A DBNull or any other type there throws
            // InvalidCastException when the property is read.
            get { return (bool)_dataRow["ReconnectOnError"]; }
            // The cell is written before OnChanged runs, so code that reacts to the notification
            // and reads the property back gets the new value.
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
            // No setter here checks ranges or consistency. For example, setting ClientType to -1
            // stores -1 unchanged.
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
            // The cell holds the enum's integer value, and the getter unboxes it straight to
            // ClientEvents. This only works while the boxed cell type matches the enum's
            // underlying type.
            get { return (ClientEvents)_dataRow["EventView"]; }
            // Stored as (int)value, so any ClientEvents value is written as its number, including
            // values the enum does not name.
            set { _dataRow["EventView"] = (int)value; OnChanged(); }
        }

        public ClientEvents EventLog
        {
            get { return (ClientEvents)_dataRow["EventLog"]; }
            // Same storage scheme as EventView, but it uses its own EventLog column, so the two
            // settings are independent.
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

        public bool ExtendedUnitConversion
        {
            get { return (bool)_dataRow["ExtendedUnitConversion"]; }
            set { _dataRow["ExtendedUnitConversion"] = value; OnChanged(); }
        }

        public bool ExtendedLimitEvents
        {
            get { return (bool)_dataRow["ExtendedLimitEvents"]; }
            set { _dataRow["ExtendedLimitEvents"] = value; OnChanged(); }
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
            // Casting a DBNull cell to string throws InvalidCastException, so an unset
            // EventLogFile fails on read instead of returning null.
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
            // Same string cast rule as EventLogFile: the BindToNIC cell must hold a string, not
            // DBNull.
            get { return (string)_dataRow["BindToNIC"]; }
            set { _dataRow["BindToNIC"] = value; OnChanged(); }
        }
    }
}
