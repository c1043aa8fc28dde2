using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;
using lz = RaldeRen.Localization;


namespace RaldeRen.ProjectCompare.ViewModel
{
	internal class AboutViewModel: ViewModelBase, IAboutViewModel
	{
		private readonly object[] attributes;

		public AboutViewModel()
		{
			// false leaves out inherited attributes; every property getter searches this array
			// again.
			this.attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(false);
		}

		public System.Type ModelType { get { return null; } }

		public IModel Model { set { } }

		public async Task SetParameters(IParameters parameters)
		{
		  await Task.CompletedTask;
		}

		public string ProductName
		{
			get { return lz.TextRes.GetText("Product"); }
		}

		public string Version
		{
			get
			{
				// The version string is passed as an argument to the localized "Version" text; if
				// the attribute is missing, null is passed.
				var versionInfoAttribute = this.attributes.FirstOrDefault(attr => attr is AssemblyFileVersionAttribute) as AssemblyFileVersionAttribute;
				return lz.TextRes.GetText("Version", versionInfoAttribute?.Version);
			}
		}

		public string Build
		{
			get
			{
				var buildInfoAttribute = this.attributes.FirstOrDefault(attr => attr is AssemblyConfigurationAttribute) as AssemblyConfigurationAttribute;
				return lz.TextRes.GetText("Build", buildInfoAttribute?.Configuration);
			}
		}

		public string Copyright
		{
			get
			{
				var copyrightAttribute = this.attributes.FirstOrDefault(attr => attr is AssemblyCopyrightAttribute) as AssemblyCopyrightAttribute;
				return copyrightAttribute.Copyright;
			}
		}

		public string Company
		{
			get
			{
				var companyAttribute = this.attributes.FirstOrDefault(attr => attr is AssemblyCompanyAttribute) as AssemblyCompanyAttribute;
				return companyAttribute.Company;
			}
		}

		public string Description
		{
			get { return lz.TextRes.GetText("Description"); }
		}
	}
}
