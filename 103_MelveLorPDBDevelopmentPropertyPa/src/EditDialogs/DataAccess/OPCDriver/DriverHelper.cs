using System;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver
{
	/// <summary>
	/// Helper-Klasse die alle Steuerungen für die OPC-Treiber-Konfigurationen hält.
	/// Hier sind alle Konstanten abgelegt.
	/// </summary>
	class DriverHelper : IDisposable
	{
		#region Membervariablen
		/// <summary>
		/// Dictionary that all reads and writes go to; nulled by Dispose.
		/// </summary>
		ConfigEntryDictionary _configEntryDictionary;
		/// <summary>
		/// One shared instance for all pages; it is null until CreateInstance runs and again after
		/// the current instance is disposed.
		/// </summary>
		private static DriverHelper _instance;

		#endregion

		private DriverHelper(ConfigEntryDictionary configEntryDictionary)
		{
			_configEntryDictionary = configEntryDictionary;
		}

		#region IDisposable Members

		/// <summary>
		/// Haelt Datenreferenzen sauber. Ruecksetzen der Instanz.
		/// </summary>
		public void Dispose()
		{
			_configEntryDictionary = null;
			// Also resets the static instance, but only when this object is the current one.
			if (_instance == this)
				_instance = null;
		}

		#endregion

		#region public Member
		/// <summary>
		/// Zugriffhandle für die Instanz der Klasse
		/// </summary>
		public static DriverHelper Instance
		{
			get 
			{
				return _instance;
			}
		}

		/// <summary>
		/// erstellt die Instanz falls noch ein Exemplar existiert wird dieses freigegeben und neu erstellt
		/// </summary>
		/// <param name="configEntryDictionary"></param>
		public static void CreateInstance(ConfigEntryDictionary configEntryDictionary)
		{	
			// Replaces any existing instance; holders of the old reference keep an object whose
			// dictionary is null.
			if (_instance != null)
				_instance.Dispose();

			_instance = new DriverHelper(configEntryDictionary);
		}

		public void WriteConfig(string name, string value)
		{
			try
			{
				// Exceptions from the indexer are swallowed, so a failed write goes unreported.
				_configEntryDictionary[name] = value;
			}
			catch (Exception)
			{
			}
		}

		public object ReadConfig(string name, object defaultvalue)
		{
			object sValue = null;

			// A missing key is written with the default's string form, so a read can add an entry
			// to the configuration.
			if (_configEntryDictionary.ContainsKey(name))
				sValue = _configEntryDictionary[name];
			else
			{
				WriteConfig(name, defaultvalue.ToString());
				sValue = defaultvalue;
			}

			return sValue;
		}

		public void DeleteConfig(string name)
		{
			try
			{
				if (_configEntryDictionary.ContainsKey(name))
					_configEntryDictionary.Remove(name);
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region eigene Events
		public event EventHandler SetDefaultValues;

		/// <summary>
		/// Start Event, set Default-Values
		/// </summary>
		public void TryToSetDefaultValues()
		{
			if (SetDefaultValues != null)
				SetDefaultValues(this, EventArgs.Empty);
		}

		/// <summary>
		/// treiber hat sich geändert
		/// </summary>
		public event EventHandler DriverChanged;
		public void DriverHasChanged()
		{
			if (DriverChanged != null)
				DriverChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
