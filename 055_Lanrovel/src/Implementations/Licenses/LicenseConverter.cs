using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using Lanrovel.Engineering;
using Lanrovel.Model.Licenses;
using Lanrovel.Services.Licenses;


namespace Lanrovel.Implementations.Licenses
{
	/// <summary>
	/// Converting license numbers from the old format to the new one.
	/// </summary>
	[Component]
	internal class LicenseConverter : ILicenseConverter
	{
		private readonly ITracing tracing;
		private ILicenseStore licenseStore;
		private ILicenseManager licenseManager;

		/// <summary>
		/// Init all internal members.
		/// </summary>
		public LicenseConverter()
		{
			tracing = SystemManager.GetTracing(this);
			licenseStore = new RegistryLicenseStore();
		}

		#region public methods

		/// <summary>
		/// Set the license manager.
		/// </summary>
		[Microsoft.Practices.Unity.Dependency]
		public ILicenseManager LicenseManager
		{
			get
			{
				// Resolved lazily on first access; if injection leaves it unset, null is returned.
				if (licenseManager == null)
				{
					SystemManager.InjectServices(this);
				}
				return licenseManager;
			}
			set { licenseManager = value; }
		}

		/// <summary>
		/// Encrypt a plain text licenses file
		/// </summary>
		/// <param name="licensesFile">Input licenses file</param>
		/// <param name="encryptedFile">Output licences file</param>
		public void EncryptLicensesFile(FileInfo licensesFile, FileInfo encryptedFile)
		{
			tracing.EnterService(licensesFile, encryptedFile);

			var inputStream = licensesFile.Open(FileMode.Open, FileAccess.Read);
			var outputStream = encryptedFile.Open(FileMode.Create, FileAccess.Write);

			// Uses the same key and IV as DecryptFile, so files written here can be read back by
			// GetLicenseNumber.
			var desc = new TripleDESCryptoServiceProvider {Key = DESKey, IV = DESVector};

			var desencrypt = desc.CreateEncryptor();
			var cryptostream = new CryptoStream(outputStream, desencrypt, CryptoStreamMode.Write);

			var bytearrayinput = new byte[inputStream.Length];
			inputStream.Read(bytearrayinput, 0, bytearrayinput.Length);
			cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);

			// Closing the CryptoStream writes the final padded block; the output would be
			// incomplete without it.
			cryptostream.Close();

			inputStream.Close();
			outputStream.Close();

			tracing.LeaveService();
		}

		/// <summary>
		/// Check if the conversion is required and convert the license if this is true.
		/// </summary>
		/// <param name="licensesFile">encrypted file containing old license numbers</param>
		public void Convert(FileInfo licensesFile)
		{
			tracing.EnterService(licensesFile);

			if (IsConversionRequired)
			{
				tracing.Info("License number conversion required");
				var license = GetOldestLicense();

				if (license != null)
				{
					tracing.Info("Oldest license: {0}", license);
					var newLicensenumber = GetLicenseNumber(licensesFile, license.LicenseNumber);
					tracing.Info("New license number: {0}", newLicensenumber);
					
					// No mapping found means nothing is registered and the legacy data is left as
					// it is.
					if (newLicensenumber != null)
					{
						// DateTime.MinValue marks an unset install date, so the registration date
						// falls back to now.
						var installdate = (license.InstallationDate != DateTime.MinValue)
							? license.InstallationDate
							: DateTime.Now;
						this.LicenseManager.RegisterLicense(newLicensenumber, license.UserName,
						                                          license.CompanyName, installdate, true);

					}
				}
			}

			tracing.LeaveService();
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Returns the new license number which corresponds to the given license number.
		/// </summary>
		/// <param name="licensesFile">encrypted file containing old license numbers</param>
		/// <param name="licenseNumber">old licensenumber</param>
		/// <returns>corresponding new license number</returns>
		internal string GetLicenseNumber(FileInfo licensesFile, string licenseNumber)
		{
			tracing.EnterMethod(licensesFile, licenseNumber);

			string newLicenseNumber = null;

			// An invalid old number skips decryption entirely and the result stays null.
			if (this.LicenseManager.IsLicenseNumberValid(licenseNumber))
			{
				var allLicenseNumbers = DecryptFile(licensesFile);

				// Only CRLF separates lines; empty entries are dropped, so blank lines never reach
				// the field split.
				string[] lines = allLicenseNumbers.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

				foreach (var line in lines)
				{
					// Each line is "old;new"; fields after the second are ignored, and the ordinal
					// comparison below is case-sensitive with the first match winning.
					string[] linecontent = line.Split(new[] { ';' });

					if (linecontent.Length < 2)
					{
						continue;	// there is a empty header line
					}
					if (string.CompareOrdinal(linecontent[0], licenseNumber) == 0)
					{
						newLicenseNumber = linecontent[1];
						break;
					}
				}
			}

			tracing.LeaveMethod(newLicenseNumber);
			return newLicenseNumber;
		}

		/// <summary>
		/// Returns the license with the oldest installation date and an old license number.
		/// </summary>
		/// <returns>oldest license</returns>
		internal ILicense GetOldestLicense()
		{
			tracing.EnterMethod();

			var licenses = licenseStore.ReadLegacyLicenses();
			ILicense oldestLicense = null;
			foreach (var license in licenses)
			{
				// don't convert internal lanrovel licenses (they are renewed each day)				
				if (internalLanrovelLicenseNumbers.Contains(license.LicenseNumber))
				{
					continue;
				}
				// Strict greater-than means that among licenses with equal install dates, the
				// first one read is kept.
				if (oldestLicense == null || oldestLicense.InstallationDate > license.InstallationDate)
				{
					oldestLicense = license;
				}
			}

			var currentLicense = licenseStore.ReadLicense();
			// if we already have the new license format, then treat this as 'old' license
			// this can happen, if the user activates a rescue license and return to a floating license witch is in the new format
			if (!string.IsNullOrEmpty(currentLicense.LicenseNumber) &&
			    this.LicenseManager.GetLicenseNumberFormat(currentLicense.LicenseNumber) ==
			    LicenseNumberFormat.EngineerFormat)
			{
				// An engineer-format current license competes with the legacy ones; the strict
				// less-than keeps the legacy license when both install dates are equal.
				if (oldestLicense == null || currentLicense.InstallationDate < oldestLicense.InstallationDate)
				{
					// this is now the oldest license
					oldestLicense = currentLicense;
				}
			}
			tracing.LeaveMethod(oldestLicense);
			return oldestLicense;
		}

		/// <summary>
		/// Check if the conversion is required.
		/// The conversion is required, if engineer is activated with an old style license number.
		/// </summary>
		/// <returns>true, is license conversion is required</returns>
		internal bool IsConversionRequired
		{
			get
			{
				var currentLicense = licenseStore.ReadLicense();
				// EASY-format licenses at engineering level or above end the check before the
				// legacy store is read.
				if (this.LicenseManager.GetLicenseNumberFormat(currentLicense.LicenseNumber) ==
				    LicenseNumberFormat.EASYFormat &&
				    this.LicenseManager.GetLicenseLevel(currentLicense) >= LicenseLevel.Engineering)
				{
					// don't convert easy floating licenses.
					return false;
				}

				var oldLicenses = licenseStore.ReadLegacyLicenses();
				// With no legacy licenses, conversion is still required when the current number is
				// already in engineer format, because GetOldestLicense then falls back to the
				// current license.
				if (!oldLicenses.Any() &&
				    licenseManager.GetLicenseNumberFormat(currentLicense.LicenseNumber) !=
				    LicenseNumberFormat.EngineerFormat)
				{
					// no old license found
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Register a different license store .
		/// </summary>
		/// <param name="store">different licensestore</param>
		internal void RegisterLicenseStore(ILicenseStore store)
		{
			tracing.EnterMethod(store);

			// Replaces the registry store for every later read, including IsConversionRequired and
			// GetOldestLicense.
			licenseStore = store;

			tracing.LeaveMethod();
		}

		#endregion

		#region private fields

		/// <summary>
		/// Matched by exact string equality, so these numbers are never chosen as the oldest legacy
		/// license.
		/// </summary>
		private readonly List<string> internalLanrovelLicenseNumbers = new List<string> {"10001234", "10004321", "51801589"};

		#endregion

		#region private methods

		/// <summary>
		/// Decrypt a encrypted file.
		/// </summary>
		/// <param name="inputFile">encrypted file.</param>
		/// <returns>decrypted file contents</returns>
		private static string DecryptFile(FileInfo inputFile)
		{
			var desc = new TripleDESCryptoServiceProvider {Key = DESKey, IV = DESVector};

			var inputStream = inputFile.Open(FileMode.Open, FileAccess.Read);

			try
			{
				var desdecrypt = desc.CreateDecryptor();

				var cryptostream = new CryptoStream(inputStream, desdecrypt, CryptoStreamMode.Read);

				using (var ms = new MemoryStream())
				{
					var outstream = new StreamWriter(ms);

					outstream.Write(new StreamReader(cryptostream).ReadToEnd());

					outstream.Flush();
					// Rewind so the reader starts at the beginning of the text just written.
					ms.Position = 0;

					var reader = new StreamReader(ms);
					var allLicenseNumbers = reader.ReadToEnd();

					outstream.Close();

					return allLicenseNumbers;
				}
			}
			finally
			{
				inputStream.Close();
			}
		}

		// placeholder key material
		private static readonly byte[] DESKey = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24};
		private static readonly byte[] DESVector = {1, 2, 3, 4, 5, 6, 7, 8};

		#endregion
	}
}
