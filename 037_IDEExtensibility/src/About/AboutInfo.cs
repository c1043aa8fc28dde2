using IDE.Extensibility;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace IDE.Extensibility.About
{
	public class AboutInfo
	{
		public string InstallerVersion
		{
			get;
			set;
		}

		public string BuildVersion
		{
			get;
			set;
		}

		public string Copyright
		{
			get;
			set;
		}

		public LicenseTypes InstalledLicense
		{
			get;
			set;
		}

		/// <summary>
		/// The three licensed flags are independent and each starts false.
		/// </summary>
		public bool WinFormsLicensed
		{
			get;
			set;
		}

		public bool WpfLicensed
		{
			get;
			set;
		}

		public bool HtmlLicensed
		{
			get;
			set;
		}
	}
}
