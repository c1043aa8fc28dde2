/*
 * Holds the project-wide multi-server settings: whether several servers are used, the default and
 * user server names, a default server per area (variables, texts, alarms, trends, recipes,
 * logging), and server name filters for alarms and logging. All values live in the wrapped row and
 * are cast directly on read. Setting IsMultiServer also raises IsMultiServerChanged before the
 * base OnChanged runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class ServerProjectsConfigurationNode : DataRowObjectBase
    {
        public ServerProjectsConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }


        public override Type[] EditDialogTypes
        {
            get
            {
                // For the MobilePDA UI type the getter returns null instead of an empty array, so
                // callers have to handle a null dialog list.
                if (Project.ProjectInfo.UIType == UITypes.MobilePDA)
                    return null;

                // Every other UI type gets the three dialogs ServerProjects,
                // ServerProjectsDefaultServer and ServerProjectsFilter in this order, built fresh
                // on each read.
                List<Type> TypeList = new List<Type>(){ typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.ServerProjects), 
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.ServerProjectsDefaultServer),
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.ServerProjectsFilter) };

                return TypeList.ToArray();
            }
        }

        public event EventHandler IsMultiServerChanged;

        public bool IsMultiServer
        {
            get
            {
                return (bool)this._dataRow["IsMultiServer"];
            }
            set
            {
                // The row is written first, then IsMultiServerChanged fires, then OnChanged runs,
                // so event handlers already see the new value through the getter. The event fires
                // on every set, even when the value is unchanged.
                this._dataRow["IsMultiServer"] = value;
                if (IsMultiServerChanged != null)
                    IsMultiServerChanged(this, EventArgs.Empty);
                OnChanged();
            }
        }

        public bool UseDefaultServerNameAsPrefix
        {
            get
            {
                return (bool)this._dataRow["UseDefaultServerNameAsPrefix"];
            }
            set
            {
                this._dataRow["UseDefaultServerNameAsPrefix"] = value;
                OnChanged();
            }
        }

        public string DefaultServerName
        {
            get
            {
                // This is a direct string cast, so a DBNull in the column throws
                // InvalidCastException. The same holds for every string and bool column in this
                // class.
                return (string)this._dataRow["DefaultServerName"];
            }
            set
            {
                this._dataRow["DefaultServerName"] = value;
                OnChanged();
            }
        }

        public string UserServerName
        {
            get
            {
                return (string)this._dataRow["UserServerName"];
            }
            set
            {
                this._dataRow["UserServerName"] = value;
                OnChanged();
            }
        }

        public List<string> FilterServerNamesAlarms
        {
            get
            {
                // The cell holds a List<string> object, not text, and the cast fails for any other
                // type and for DBNull. The getter returns the list held in the row, so changing
                // its items bypasses the setter and OnChanged.
                return (List<string>)this._dataRow["FilterServerNamesAlarms"];
            }
            set
            {
                // Assigns the list reference to the cell, so later changes to the caller's list
                // show up in the row without OnChanged being called.
                this._dataRow["FilterServerNamesAlarms"] = value;
                OnChanged();
            }
        }

        public List<string> FilterServerNamesLogging
        {
            get
            {
                return (List<string>)this._dataRow["FilterServerNamesLogging"];
            }
            set
            {
                this._dataRow["FilterServerNamesLogging"] = value;
                OnChanged();
            }
        }

        public string DefaultServerVariables
        {
            get
            {
                // One default server name per area follows, each stored in its own column named
                // like the property.
                return (string)this._dataRow["DefaultServerVariables"];
            }
            set
            {
                this._dataRow["DefaultServerVariables"] = value;
                OnChanged();
            }
        }

        public string DefaultServerTexts
        {
            get
            {
                return (string)this._dataRow["DefaultServerTexts"];
            }
            set
            {
                this._dataRow["DefaultServerTexts"] = value;
                OnChanged();
            }
        }

        public string DefaultServerAlarms
        {
            get
            {
                return (string)this._dataRow["DefaultServerAlarms"];
            }
            set
            {
                this._dataRow["DefaultServerAlarms"] = value;
                OnChanged();
            }
        }


        public string DefaultServerTrends
        {
            get
            {
                return (string)this._dataRow["DefaultServerTrends"];
            }
            set
            {
                this._dataRow["DefaultServerTrends"] = value;
                OnChanged();
            }
        }


        public string DefaultServerRecipes
        {
            get
            {
                return (string)this._dataRow["DefaultServerRecipes"];
            }
            set
            {
                this._dataRow["DefaultServerRecipes"] = value;
                OnChanged();
            }
        }


        public string DefaultServerLogging
        {
            get
            {
                return (string)this._dataRow["DefaultServerLogging"];
            }
            set
            {
                this._dataRow["DefaultServerLogging"] = value;
                OnChanged();
            }
        }

    }
}
