/*
 * Loads and checks the runtime license and holds the license values that modules register.
 * InitializeAsync turns host instance settings into OEM values or a forced-demo flag, then creates
 * the license reader and runs CheckLicenseAsync. That method checks expiry and project binding,
 * initialises every value with the reader and validates the values that need it. Failures are
 * recorded in licenseCheckResult, which takes priority over the reader's own validation in Result,
 * and the final Result is mapped to a LicenseManagerResult.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using RaldeRen.Communication;
using RaldeRen.Diagnostics;
using RaldeRen.IniFile;
using RaldeRen.License;
using RaldeRen.LicenseManagement;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.Internals.IniFile;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.Internals.License;

internal partial class LicenseManager : IProjectLicense
{
	public const KnownProjectServer Kps = KnownProjectServer.RaldeRen5;
	public const int DemoPowerTags = 2000;
	private readonly ProjectSystem projectSystem;
	private readonly ProjectManager projectManager;
	/// <summary>
	/// Set only by CheckLicenseAsync when a check fails; once set, it overrides the reader's
	/// validation in Result.
	/// </summary>
	private LicenseResult? licenseCheckResult;
	private JsonIniFileReader iniFileReader;
	private readonly IHostConfiguration hostConfiguration;
	private readonly LicenseValueCollection values = new LicenseValueCollection();

	public LicenseManager(
		ProjectSystem projectSystem,
		ProjectManager projectManager)
	{
		this.projectSystem = projectSystem;
		this.projectManager = projectManager;
		this.hostConfiguration = this.projectManager.ObjectService.GetObject<IHostConfiguration>();
	}

	public LicenseType LicenseType => iniFileReader?.LicenseType ?? LicenseType.Unknown;

	/// <summary>
	/// With no reader and no recorded failure, Result is Invalid.
	/// </summary>
	internal LicenseResult Result => licenseCheckResult ?? iniFileReader?.Validation.ToLicenseResult() ?? LicenseResult.Invalid;

	internal LicenseErrorCode ErrorCode => iniFileReader?.ToLicenseErrorCode() ?? LicenseErrorCode.ErrorDongleUnknown;

	public void Add(ILicenseValue val)
	{
		this.values.Add(val);
	}

	public async Task<LicenseManagerResult> InitializeAsync()
	{
		try
		{
			// Init OEM license / test settings from admin ARs

			int order = 10000;
			// Order starts at 10000 and counts up across string and dword entries alike, so a
			// first OEM string gets 10000 and a following dword gets 10001.
			foreach (var cfgItem in this.hostConfiguration?.InstanceConfigs ?? Array.Empty<RemConfigEntry>())
			{
				if (cfgItem is RemStringConfigEntry)
				{
					Add(new OemLicenseStringValue((RemStringConfigEntry)cfgItem, order++));
				}
				else if (cfgItem is RemDwordConfigEntry intcfgItem)
				{
					// The forcedemo key is matched case-insensitively and sets a flag instead of
					// adding a value; any non-zero value enables demo mode.
					if (intcfgItem.Key?.ToLower() == "forcedemo")
					{
						if (this.hostConfiguration != null)
						{
							this.hostConfiguration.ForceDemo = !(intcfgItem.Value == 0);
						}

						ProjectManager.TraceSource.TraceInformation(ProjectManagerTraceGroups.License, "Test license detected. Running in testmode.");
					}
					else
					{
						Add(new OemLicenseIntValue(intcfgItem, order++));
					}
				}
			}

			if ((this.hostConfiguration?.ForceDemo).GetValueOrDefault())
			{
				// Forced demo skips the license file entirely, but values are still initialised,
				// with a null reader.
				InitialiseLicenseValues(reader: null);
				return LicenseManagerResult.Demo;
			}

			var licFile = await JsonIniFileReader
				.CreateAsync(
					this.projectManager.ObjectService.GetObject<ChannelClient>(),
					Kps)
				.ConfigureAwait(false);

			this.iniFileReader = licFile;
			await CheckLicenseAsync(this.iniFileReader).ConfigureAwait(false);
		}
		catch (LicenseException lx)
		{
			ProjectManager.TraceSource.TraceError(ProjectManagerTraceGroups.License, lx.Message);
			// License failures return before the Result mapping below, so a WrongHardware recorded
			// in CheckLicenseAsync also ends here as InvalidLicense.
			return LicenseManagerResult.InvalidLicense;
		}
		catch (Exception ex)
		{
			ProjectManager.TraceSource.TraceInformation(ProjectManagerTraceGroups.License, "Error loading license '" + ex.Message + "'");
			// Other errors are traced only as information, and startup goes on with values
			// initialised without a reader.
			InitialiseLicenseValues(reader: null);
		}

		// If the reader was never created, Result is Invalid and this returns Demo, so the reader
		// is not dereferenced below before it has been assigned.
		switch (this.Result)
		{
			case LicenseResult.WrongHardware:
				return LicenseManagerResult.WrongHardware;

			case LicenseResult.Invalid:
				return LicenseManagerResult.Demo;

			case LicenseResult.Oem:
				return LicenseManagerResult.Oem;
		}

		// Only plain Development maps here; DevelopmentRestricted and other types fall through to
		// Licensed.
		if (this.iniFileReader.LicenseType == LicenseType.Development)
		{
			return LicenseManagerResult.Development;
		}

		return LicenseManagerResult.Licensed;
	}

	/// <summary>
	/// LicenseType and Result are read from the manager's state at call time, so this must run
	/// after iniFileReader and any licenseCheckResult are set.
	/// </summary>
	private void InitialiseLicenseValues(JsonIniFileReader reader)
	{
		foreach (var val in this.values)
		{
			val.Init(reader, LicenseType, this.Result);
		}
	}
	/// <summary>
	/// Returns null when neither the project nor the license file carries licensee data, false on
	/// any mismatch, and otherwise whether the stored hash equals the hash of licensee plus key.
	/// CheckLicenseAsync treats only false as a failure.
	/// </summary>
	internal bool? CheckProjectLicense(IIniFileReader licFile)
	{
		// Create expected License key

		var licenseeKey = this.projectSystem.GlobalConfig.Licensee + this.projectSystem.GlobalConfig.LicenseKey;

		var licensedHash = licFile.GetHexValue(LicenseSection.PROJECT, LicenseKey.HASH);
		var licenseData = licFile.GetValue(LicenseSection.PROJECT, LicenseKey.LICENSEE);

		//     ________from license file_____    ___from projectsystem___  result
		//[1]  licensedhash?   licenseData?       licensee?  licensekey?
		//     ---------------------------------  ---------- ------------  ------
		//      -             -                   -          -             true
		//      -             -                   x          -             false
		//      -             -                   -          x             false
		//      -             -                   x          x             check
		//      -             x                   -          -             false
		//      -             x                   x          -             false
		//      -             x                   x          x             check

		//[2]  licensedhash?   licenseData?              Operation      result
		//     ---------------------------------  -----------------  ------
		//     -             -                    -                  true
		//     -             x                    -                  false
		//     x             -                    -                  check
		//     x             x                    -                  check
		//     x             x                    x                  check


		if (string.IsNullOrEmpty(licenseeKey))
		{
			// Case [1]
			if (licenseData == null && !licensedHash.HasValue)
			{
				// Licensee, LicenseKey, Hash and Data is empty: OK
				return null;
			}
			else if (!string.IsNullOrEmpty(licenseData) && licensedHash.HasValue)
			{
				// Project Licensee info missing!
				return false;
			}
		}

		// From here on both file entries must be present, whether or not the project has licensee
		// data.
		if (string.IsNullOrEmpty(licenseData) || !licensedHash.HasValue)
		{
			// incorrect license file! Hash and data always must be available
			return false;
		}

		// A stored hash of zero never passes.
		if ((licenseData == string.Empty && licensedHash.Value != 0) ||
			(licenseData != string.Empty && licensedHash.Value == 0))
		{
			return false;
		}

		// Compare first hex digits, all following digits are only for additional tel info in license file

		if (string.Compare(licenseData, 0, licenseeKey, 0, licenseData.Length) != 0)
		{
			// Reached when licenseData is not a prefix of licensee plus key. With licensee "Abc"
			// and key "123", data "Abc1" passes, while "Abc9" or "Abc1234" fails.
			return false;
		}

		// Compare hash value

		return licensedHash.Value == licenseeKey.CryptString();
	}

	private async Task CheckLicenseAsync(JsonIniFileReader licFile)
	{
		// Expiry and project binding are checked only when the reader validated the license;
		// otherwise values are still initialised and validated below.
		if (this.Result == LicenseResult.Ok)
		{
			DateTime expirationDate;
			if (licFile.TryGetExpirationDate(out expirationDate))
			{
				ProjectManager.TraceSource.TraceInformation(ProjectManagerTraceGroups.License, "License valid until '" + expirationDate.ToString("D", System.Globalization.CultureInfo.InvariantCulture) + "'.");

				// Compared with local time. Expiry is thrown as a LicenseException, which
				// InitializeAsync reports as InvalidLicense.
				if (DateTime.Now > expirationDate)
				{
					throw new LicenseException(typeof(JsonIniFileReader), licFile, "License expired at '" + expirationDate.ToString("D", System.Globalization.CultureInfo.InvariantCulture) + "'!");
				}
			}

			if (this.LicenseType != LicenseType.Oem)
			{
				ProjectManager.TraceSource.TraceInformation(ProjectManagerTraceGroups.License, string.Format("License type '{0}' {1}", this.LicenseType, licFile.Source));
			}
			else
			{
				ProjectManager.TraceSource.TraceInformation(ProjectManagerTraceGroups.License, "Validated with oem license.");
			}

			if (licFile.Source == LicenseSource.ProjectFile ||
				licFile.Source == LicenseSource.ProjectKey)
			{
				// A null result, meaning no licensee data anywhere, passes. WrongHardware is
				// recorded before throwing so that Result reflects the failure.
				if (CheckProjectLicense(licFile) == false)
				{
					this.licenseCheckResult = LicenseResult.WrongHardware;
					throw new LicenseException(typeof(JsonIniFileReader), licFile, "Invalid Project License! The project license key must fit to the licensee.");
				}
			}
		}

		InitialiseLicenseValues(reader: licFile);

		// Validation is started for every value flagged RequiresInitialValidation and awaited as a
		// group; each value logs its own success or error.
		var results = this.values.Where(v => v.RequiresInitialValidation).Select(async v =>
		{
			var result = await v.ValidateValueAsync().ConfigureAwait(false);

			if (result == LicenseResult.Ok)
			{
				var tuple = v.GetLicenseInformationToTrace();
				ProjectManager.TraceSource.WriteLine(tuple.Item2, ProjectManagerTraceGroups.License, tuple.Item1);
			}
			else
			{
				ProjectManager.TraceSource.TraceError(ProjectManagerTraceGroups.License, v.GetLicenseErrorToTrace());
			}

			return result;
		}).WhenAll().ConfigureAwait(false);

		foreach (var val in await results)
		{
			// The first non-Ok result seen while Result is still Ok is recorded. With results Ok,
			// Invalid, WrongHardware, the second sets Invalid and the third then throws below. A
			// lone WrongHardware is recorded here and thrown after the loop.
			if (this.Result == LicenseResult.Ok && val != LicenseResult.Ok)
			{
				this.licenseCheckResult = val;
			}

			if (this.Result == LicenseResult.Invalid && val == LicenseResult.WrongHardware)
			{
				this.licenseCheckResult = val;
				throw new LicenseException(typeof(JsonIniFileReader), licFile, "Wrong license! Project configuration does not fit to license restrictions.");
			}
		}

		if (this.Result == LicenseResult.WrongHardware)
		{
			throw new LicenseException(typeof(JsonIniFileReader), licFile, "Wrong hardware!");
		}
	}

	internal void RegisterCallback(string name, ILicenseValueCallback licValCb)
	{
		if (licValCb == null || string.IsNullOrEmpty(name))
		{
			return;
		}

		// Modules name the web client seats by the licence file's [RaldeRen] key; the runtime's value is MaxWebClients.
		var result = this.values.GetValue(name == "RaldeRen.WebClients" ? $"{LicenseSection.PROJECT}.{LicenseKey.MaxWebClients}" : name);
		// Names that match no value, or are not of the form Section.Key, register nothing.
		result?.AddCallback(licValCb);
	}

	public void Exit()
	{
	}

	internal bool TryGetValue(LicenseSection section, LicenseKey key, out ILicenseValue value)
	{
		return this.values.TryGetValue(section, key, out value);
	}

	Task<JsonLicense> IProjectLicense.GetLicenseAsync()
	{
		// The runtime keeps the checked values, not the licence text itself.
		return Task.FromResult(new JsonLicense
		{
			Validation = this.iniFileReader?.Validation ?? ValidationResult.NoLicense,
			Source = this.iniFileReader?.Source ?? LicenseSource.None
		});
	}

	Task<string[]> IProjectLicense.GetValueNamesAsync()
	{
		return Task.FromResult(this.iniFileReader.GetPropertyNames());
	}

	Task<LicenseValue> IProjectLicense.GetCurrentValueAsync(string valueName)
	{
		// Snapshots of all values are built and the first one whose Name matches is returned, or
		// null when none matches.
		return Task.FromResult<LicenseValue>(this.values.Select(v => v.GetLicenseValue())
				   .FirstOrDefault(lv => lv.Name == valueName));
	}

	Task<LicenseValuesResult> IProjectLicense.GetCurrentValuesAsync(string[] valueNames)
	{
		// Source and validation come from the reader; LicenseValues holds a snapshot of every
		// registered value.
		return Task.FromResult(new LicenseValuesResult()
		{
			Source = this.iniFileReader.Source,
			Validation = this.iniFileReader.Validation,
			LicenseValues = this.values.Select(v => v.GetLicenseValue()).ToArray()
		});
	}

	/// <summary>
	/// Keyed by each value's Id, so adding a second value with the same Id throws.
	/// </summary>
	internal class LicenseValueCollection : KeyedCollection<Guid, ILicenseValue>
	{
		protected override Guid GetKeyForItem(ILicenseValue item)
		{
			return item.Id;
		}

		public ILicenseValue GetValue(string name)
		{
			// Only names with exactly one dot are searched: "PROJECT.MaxWebClients" splits into
			// section and key, while "A.B.C" returns null.
			string[] names = name.Split('.');
			if (names.Length == 2)
			{
				// SingleOrDefault throws if two values claim the same section and key.
				return this.Items.SingleOrDefault(itm => itm.Is(names[0], names[1]));
			}

			return null;
		}

		internal bool TryGetValue(LicenseSection section, LicenseKey key, out ILicenseValue value)
		{
			string sectionName = section.ToString();
			string keyName = key.ToString();
			value = this.Items.SingleOrDefault(itm => itm.Is(sectionName, keyName));

			return value != null;
		}
	}
}
