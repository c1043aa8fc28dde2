/*
 * Enforces a licensed limit on connected clients for the project section. The count is not read at
 * startup. Callers pass the current member count to ValidateClientValueAsync, which validates it
 * through the base class and turns the outcome into a start-server result. OnInit records whether
 * the license is a development type, which lets an over-limit count still pass.
 */
namespace RaldeRen.Runtime.Internals.License
{
	using RaldeRen.IniFile;
	using RaldeRen.RuntimeManagement;
	using System.Threading.Tasks;
	using System.ComponentModel;
	using Runtime.Internals.IniFile;
	using RaldeRen.License;

	internal class LicenseClientCountValue : LicenseValueBase<int>
	{
		private const int DemoLicenseCount = 1;
		private const int DevelopmentLicenseCount = 64;
		private bool isDevelopmentLicense;

		/// <summary>
		/// False keeps this value out of the initial validation pass, which is why
		/// OnGetCurrentValue can throw.
		/// </summary>
		public override bool RequiresInitialValidation => false;

		public LicenseClientCountValue(LicenseKey key)
			: base(LicenseSection.PROJECT, key, true)
		{
		}
		protected override int OnGetCurrentValue()
		{
			throw new System.NotSupportedException("LicenseClientCountValue does not have an initial current Value");
		}

		protected override bool OnCheckValue(int currentValue, int licenseValue)
		{
			// -1 means unlimited; otherwise a limit of 5 accepts 5 members and rejects 6.
			return licenseValue == -1 || currentValue <= licenseValue;
		}

		public async Task<(RemStartServerSuccess, bool)> ValidateClientValueAsync(int membersCount, RemClientInformation? clientInfo = null)
		{
			if (await ValidateCurrentValueAsync(membersCount, clientInfo).ConfigureAwait(false))
			{
				return (IsDemoLicense ? RemStartServerSuccess.Demo : RemStartServerSuccess.InProcNoTcpip, true);
			}
			else
			{
				if (isDevelopmentLicense)
				{
					// Development licences are always valid because it is only used for runtime projects and all parties involved support this
					return (RemStartServerSuccess.LicencedInProc, true);
				}
			}

			// Failure pairs a status cast from -1 with false.
			return ((RemStartServerSuccess)(-1), false);
		}


		protected override bool OnInit(JsonIniFileReader iniFileReader, string section, string key, RaldeRen.License.LicenseType licenseType, LicenseResult license)
		{
			isDevelopmentLicense = licenseType == RaldeRen.License.LicenseType.Development || licenseType == RaldeRen.License.LicenseType.DevelopmentRestricted;
			return true;
		}

		protected override async Task<bool> OnValidateValue(JsonIniFileReader jsonIniFileReader, int currentValue)
		{
			// When the property is an expression that yields an int, that int becomes the license
			// value and is compared directly, without the base validation.
			if (PropertyValue is IPropertyExpression<bool> propertyExpression && propertyExpression.TryGetIntValue(jsonIniFileReader, out var value))
			{
				SetLicenseValue(value, currentValue);
				return OnCheckValue(currentValue, value);
			}

			return await base.OnValidateValue(jsonIniFileReader, currentValue).ConfigureAwait(false);
		}

		protected override async Task OnReleaseValueAsync(JsonIniFileReader jsonIniFileReader, int currentValue)
		{
			if (PropertyValue is IPropertyExpression<int> expression)
			{
				await expression.RequestValueAsync(jsonIniFileReader, currentValue).ConfigureAwait(false);
				// After the expression has been given the released count, the stored license value
				// is refreshed from Value.
				SetLicenseValue(Value, currentValue);
				return;
			}

			await base.OnReleaseValueAsync(jsonIniFileReader, currentValue).ConfigureAwait(false);
		}
	}
}
