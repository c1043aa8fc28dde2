/*
 * Shows which server components are switched on for the project, each stored as its own bool
 * column in the row. It combines them into one ServerComponents flag value for the ServerSystem
 * edit dialog. The flag getter reads the private bool properties and ORs in their flags, and the
 * flag setter splits a value back into those properties. Kernel and Language have no setters here,
 * so the flag value cannot change them.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration;


namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class ServerComponentsConfigurationNode : DataRowObjectBase
    {
        public ServerComponentsConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]{ typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.ServerSystem) };
            }
        }

        public ServerComponents ActivatedServerComponents
        {
            get
            {
                // Language is always part of the result, whatever the Language column holds. For
                // example, with Kernel and Alarm true and the rest false, the value is Language |
                // Kernel | Alarm.
                ServerComponents selected = ServerComponents.Language;
                if (Kernel == true)
                    selected |= ServerComponents.Kernel;

                if (Trend == true)
                    selected |= ServerComponents.Trend;

                if (Recipe == true)
                    selected |= ServerComponents.Recipe;

                if (UserManager == true)
                    selected |= ServerComponents.Usermanager;

                if (Logbook == true)
                    selected |= ServerComponents.Logbook;

                if (Alarm == true)
                    selected |= ServerComponents.Alarm;

                return selected;
            }
            set
            {
                // Only Trend, Recipe, Usermanager, Logbook and Alarm are written back, so a Kernel
                // or Language bit in value is ignored. Each assignment goes through its own
                // setter, so one set of this property calls OnChanged five times, once per column.
                Trend = (value & ServerComponents.Trend) != 0;
                Recipe = (value & ServerComponents.Recipe) != 0;
                UserManager = (value & ServerComponents.Usermanager) != 0;
                Logbook = (value & ServerComponents.Logbook) != 0;
                Alarm = (value & ServerComponents.Alarm) != 0;
            }
        }

        bool Kernel
        {
            get
            {
                return (bool)this._dataRow["Kernel"];
            }
        }

        bool Trend
        {
            get
            {
                return (bool)this._dataRow["Trend"];
            }
            set
            {
                this._dataRow["Trend"] = value;
                OnChanged();
            }
        }

        bool Recipe
        {
            get
            {
                return (bool)this._dataRow["Recipe"];
            }
            set
            {
                this._dataRow["Recipe"] = value;
                OnChanged();
            }
        }

        bool UserManager
        {
            get
            {
                return (bool)this._dataRow["UserManager"];
            }
            set
            {
                this._dataRow["UserManager"] = value;
                OnChanged();
            }
        }

        bool Logbook
        {
            get
            {
                return (bool)this._dataRow["Logbook"];
            }
            set
            {
                this._dataRow["Logbook"] = value;
                OnChanged();
            }
        }

        bool Supervision
        {
            get
            {
                // Supervision may hold a string or a bool. Any string other than 0 reads as true,
                // so 1 or an empty string gives true. A DBNull or any other type falls through to
                // the bool cast and throws InvalidCastException.
                object sup = this._dataRow["Supervision"];

                if (sup is string)
                    return ((string)sup != "0");

                return (bool)sup;
            }
            set
            {
                this._dataRow["Supervision"] = value;
                OnChanged();
            }
        }

        bool Alarm
        {
            get
            {
                return (bool)this._dataRow["Alarm"];
            }
            set
            {
                this._dataRow["Alarm"] = value;
                OnChanged();
            }
        }

        bool Language
        {
            get
            {
                return (bool)this._dataRow["Language"];
            }
        }
    }
}
