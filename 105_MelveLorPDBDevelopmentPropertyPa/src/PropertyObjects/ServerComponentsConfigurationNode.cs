/*
 * Combines the separate boolean cells for each server component into one ServerComponents flag
 * value and splits it back, so the single ServerSystem dialog can edit them together.
 * ActivatedServerComponents is the only public way in. The per-component properties are private,
 * and each of their setters writes its cell and calls OnChanged.
 */
using System;
using MelveLor.Development;
using System.Data;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable]
	public class ServerComponentsConfigurationNode : DataRowObjectBase
	{
		public ServerComponentsConfigurationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]
				{
					typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.ServerSystem)
				};
			}
		}

		public ServerComponents ActivatedServerComponents
		{
			get
			{
				// Language is always included, whatever any cell holds, and the other flags are
				// ORed in one per cell. For example, with Kernel and Trend true and the rest
				// false, the result is Language | Kernel | Trend.
				ServerComponents activatedServerComponents = ServerComponents.Language;

				if (Kernel) activatedServerComponents |= ServerComponents.Kernel;
				if (Trend) activatedServerComponents |= ServerComponents.Trend;
				if (Recipe) activatedServerComponents |= ServerComponents.Recipe;
				if (UserManager) activatedServerComponents |= ServerComponents.Usermanager;
				if (Logbook) activatedServerComponents |= ServerComponents.Logbook;
				if (Alarm) activatedServerComponents |= ServerComponents.Alarm;

				return activatedServerComponents;
			}
			set
			{
				// Only five cells are written: the Kernel and Language bits in value are ignored.
				// Each assignment calls OnChanged, so one set raises five notifications, even for
				// unchanged cells. For example, Recipe | Alarm sets Recipe and Alarm true and
				// Trend, UserManager and Logbook false.
				Trend = (value & ServerComponents.Trend) != 0;
				Recipe = (value & ServerComponents.Recipe) != 0;
				UserManager = (value & ServerComponents.Usermanager) != 0;
				Logbook = (value & ServerComponents.Logbook) != 0;
				Alarm = (value & ServerComponents.Alarm) != 0;
			}
		}

		/// <summary>
		/// Get-only: the Kernel cell is reported by the getter above but is never written through
		/// this class.
		/// </summary>
		private bool Kernel
		{
			get { return (bool)_dataRow["Kernel"]; }
		}

		private bool Trend
		{
			get { return (bool)_dataRow["Trend"]; }
			set { _dataRow["Trend"] = value; OnChanged(); }
		}
		
		private bool Recipe
		{
			get { return (bool)_dataRow["Recipe"]; }
			set { _dataRow["Recipe"] = value; OnChanged(); }
		}
		
		private bool UserManager
		{
			get { return (bool)_dataRow["UserManager"]; }
			set { _dataRow["UserManager"] = value; OnChanged(); }
		}
		
		private bool Logbook
		{
			get { return (bool)_dataRow["Logbook"]; }
			set { _dataRow["Logbook"] = value; OnChanged(); }
		}
		
		private bool Alarm
		{
			get { return (bool)_dataRow["Alarm"]; }
			set { _dataRow["Alarm"] = value; OnChanged(); }
		}
		
		private bool Language
		{
			get { return (bool)_dataRow["Language"]; }
		}
	}
}
