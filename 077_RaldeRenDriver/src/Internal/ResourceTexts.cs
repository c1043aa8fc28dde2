/*
 * Looks up localized texts by key from embedded .resources, choosing the source by LCID. For
 * German or US English, the text comes from the given application assembly under the key suffixed
 * with the LCID. For any other LCID, a satellite assembly under the install path's Localization
 * folder is tried first, with the application assembly as fallback. The nested ResourceTextHelper
 * caches assemblies and per-assembly MyResourceManager wrappers. These in turn cache one
 * ResourceManager per resource name, with null cached for anything missing so the lookup is not
 * repeated. LoadTexts applies the same lookup to a Windows Forms control tree, matching by control
 * name.
 */
namespace RaldeRen.Driver.Internal
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Resources;
	using System.Windows.Forms;

    /// <summary>
    /// Represents the ResourceTexts.
    /// </summary>
	public class ResourceTexts
	{
		/// <summary>
		/// Holds the active LCID and all caches. One helper serves every lookup of this instance,
		/// so the caches are shared across calls.
		/// </summary>
		private readonly ResourceTextHelper resourceTextHelper;
		private readonly Assembly assembly;
		/// <summary>
		/// Base name of the embedded resource searched in the assembly.
		/// </summary>
		private readonly string mcsGlobalTexts;

		#region CTOR

		/// <summary>
		/// Default overwritten by the constructor; GetText(name, LCID) restores the helper to this
		/// value afterwards.
		/// </summary>
		readonly int LCID = (int) cultureIdentifiers.UnitedStatesEnglish;
		/// <summary>
        /// CTOR
        /// </summary>
		/// <param name="systemLCID">Die zu verwendende LCID</param>
		public ResourceTexts(int systemLCID) 
			: this(systemLCID, Assembly.GetExecutingAssembly(), "RaldeRen.Driver.Internal.DriverCoreErrorTexts")
		{
		}

		/// <summary>
        /// Initializes a new instance of the <see cref="ResourceTexts"/> class.
        /// </summary>
		/// <param name="systemLCID">The LCID.</param>
		/// <param name="assembly">The assembly.</param>
		/// <param name="RecorceTexts">The recorce texts.</param>
		public ResourceTexts(int systemLCID, Assembly assembly, string RecorceTexts)
		{
			// Only German and US English are kept; any other LCID, such as 0x40C, becomes US
			// English. Because of this, the helper starts out on the application-resource path,
			// and only GetText(name, LCID) can set another culture.
			switch (systemLCID)
			{
				case (int) cultureIdentifiers.Germany:
				case (int) cultureIdentifiers.UnitedStatesEnglish:
					LCID = systemLCID;
					break;
				default:
					LCID = (int) cultureIdentifiers.UnitedStatesEnglish;
					break;
			}

			this.assembly = assembly;
			this.mcsGlobalTexts = RecorceTexts;
			this.resourceTextHelper = new ResourceTextHelper(LCID); 
		}
		#endregion

		#region GetText
		/// <summary>
        /// Returns the Localized Text
        /// </summary>
        /// <param name="name">Name des Controls oder der Errortext</param>
        /// <returns></returns>
		public string GetText(string name)
		{
			// A missing key returns "@" plus the key instead of null.
			return this.resourceTextHelper.GetText(this.assembly, this.mcsGlobalTexts, name, true);
		}

		/// <summary>
        /// GetText
        /// </summary>
		/// <param name="name">The name.</param>
		/// <param name="LCID">The LCID.</param>
		/// <returns></returns>
		public string GetText(string name, int LCID)
		{
			// The LCID is switched only for this call, and finally restores the constructor's
			// value even if the lookup throws. This is the only way a satellite culture reaches
			// the helper. The instance is not safe to use from several threads during the switch.
			try
			{
				this.resourceTextHelper.lcid = LCID;
				return this.resourceTextHelper.GetText(this.assembly, this.mcsGlobalTexts, name, true);
			}
			finally
			{
				this.resourceTextHelper.lcid = this.LCID;
			}
		}

		#endregion

		#region LoadTexts
		/// <summary>
        /// LoadTexts
        /// </summary>
		/// <param name="control">The control.</param>
		public void LoadTexts(Control control)
		{
			// Passes false, so a missing key yields null and leaves the control's text unchanged.
			string text = this.resourceTextHelper.GetText(this.assembly, this.mcsGlobalTexts, control.Name, false);
			if (text != null)
			{
				// A control whose Tag reads "NO" keeps its text, but its children are still
				// processed.
				if (control.Tag == null || control.Tag.ToString() != "NO")
				{
					control.Text = text;
				}
			}

			// Recurses through the whole child tree, depth first.
			foreach (Control innerControl in control.Controls)
			{
				this.LoadTexts(innerControl);
			}
		}


		/// <summary>
        /// LoadTexts
        /// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <param name="resourceName">Name of the resource.</param>
		/// <param name="control">The control.</param>
		public void LoadTexts(Assembly assembly, string resourceName, Control control)
		{
			// Same as the other overload, but reads from the given assembly and resource name
			// instead of this instance's own.
			string text = this.resourceTextHelper.GetText(assembly, resourceName, control.Name, false);
			if (text != null)
			{
				if (control.Tag == null || control.Tag.ToString() != "NO")
				{
					control.Text = text;
				}
			}

			foreach (Control innerControl in control.Controls)
			{
				this.LoadTexts(assembly, resourceName, innerControl);
			}
		}
		#endregion

		/// <summary>
		/// Resolves texts and owns the caches. It is private, so only ResourceTexts can change its
		/// lcid field.
		/// </summary>
		private class ResourceTextHelper
		{
			/// <summary>
			/// Satellite assemblies keyed by file path; null records a missing or unloadable file.
			/// </summary>
			private Dictionary<string, Assembly> dicSatelliteAssemblies = new Dictionary<string, Assembly>();
			/// <summary>
			/// Keyed by the requesting assembly only, so the first culture used for an assembly
			/// stays in the cache for it.
			/// </summary>
			private Dictionary<Assembly, MyResourceManager> dicSatelliteResourceManagers = new Dictionary<Assembly, MyResourceManager>();
			/// <summary>
			/// Application-side wrappers, created with culture 0 so resource names carry no culture
			/// suffix.
			/// </summary>
			private Dictionary<Assembly, MyResourceManager> dicApplicationResourceManagers = new Dictionary<Assembly, MyResourceManager>();
			private const string CulturesIdentifier = "Localization";

			public int lcid;

			private string installPath;

			// Not read; creating it makes the constructor throw for an invalid LCID.
			private CultureInfo cultureInfo;
			
			public ResourceTextHelper(int LCID)
			{
				this.lcid = LCID;
				this.cultureInfo = new CultureInfo(this.lcid);
			}
			
			public string GetText(Assembly assembly, string resourceName, string key, bool returnKeyIfNoExists)
			{
				string text; 
				// German and US English live in the application assembly; every other LCID goes
				// through a satellite first.
				if (!this.IsApplicationResource()) // Satellit
				{
					// The install path is the part of the assembly location before
					// "RaldeRen.Driver.Core.dll", so the location must contain that file name.
					int coreIndex = assembly.Location.IndexOf("RaldeRen.Driver.Core.dll");
					// The install path is recomputed on every satellite lookup. If the core DLL
					// name is not in the location, the assembly's own directory is used.
					this.installPath = coreIndex < 0 ? Path.GetDirectoryName(assembly.Location) : assembly.Location.Substring(0, coreIndex);
		
					// A null wrapper means no satellite file exists for this assembly, so the
					// application resources are used directly.
					MyResourceManager satelliteResourceManager = this.GetSatelliteResourceManager(assembly, this.lcid);
					if (satelliteResourceManager == null)
					{
						text = this.GetText(this.GetApplicationResourceManager(assembly).GetResourceManager(resourceName), key, this.lcid, returnKeyIfNoExists);
					}
					else
					{
						// Satellite resources are keyed by the bare key, without the LCID suffix
						// that application resources use.
						text = this.GetSatelitenText(satelliteResourceManager.GetResourceManager(resourceName), key);
						// Fallback wir holen uns den Text aus der Applikation
						if (text == null)
						{
							text = this.GetText(this.GetApplicationResourceManager(assembly).GetResourceManager(resourceName), key, this.lcid, returnKeyIfNoExists);
						}
					}
				}
				else
				{
					text = this.GetText(this.GetApplicationResourceManager(assembly).GetResourceManager(resourceName), key, this.lcid, returnKeyIfNoExists);
				}

				return text;
			}


			private bool IsApplicationResource()
			{
				// Falls die Sprache Englisch Amerika oder Deutsch ist, so ist die Resource
				// in der Applikation und nicht in einem Satellit.
				if (lcid == (int)cultureIdentifiers.Germany || lcid == (int)cultureIdentifiers.UnitedStatesEnglish)
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// Created lazily and kept for the life of the helper.
			/// </summary>
			private MyResourceManager GetApplicationResourceManager(Assembly assembly)
			{
				if (!this.dicApplicationResourceManagers.ContainsKey(assembly))
				{
					this.dicApplicationResourceManagers.Add(assembly, new MyResourceManager(assembly, 0));
				}

				return this.dicApplicationResourceManagers[assembly];
			}

			/// <summary>
			/// A missing satellite is cached as null, so the file-system check runs only once per
			/// assembly.
			/// </summary>
			private MyResourceManager GetSatelliteResourceManager(Assembly assembly, int lcid)
			{
				if (!dicSatelliteResourceManagers.ContainsKey(assembly))
				{
					Assembly satelliteAssembly = GetSatelliteAssembly(assembly);
					if (satelliteAssembly == null)
					{
						dicSatelliteResourceManagers.Add(assembly, null);
					}
					else
					{
						dicSatelliteResourceManagers.Add(assembly, new MyResourceManager(satelliteAssembly, lcid));
					}
				}

				return dicSatelliteResourceManagers[assembly];
			}

			private Assembly GetSatelliteAssembly(Assembly assembly)
			{
				string satellitenPath = GetSatellitenAssemblyPath(assembly);

				if (!this.dicSatelliteAssemblies.ContainsKey(satellitenPath))
				{
					if (File.Exists(satellitenPath)) 
					{
						try
						{
							// Load failures are cached as null as well, so a broken file is not
							// retried.
							this.dicSatelliteAssemblies.Add(satellitenPath, Assembly.LoadFile(satellitenPath)); 
						}
						catch (Exception)
						{
							this.dicSatelliteAssemblies.Add(satellitenPath, null);
						}
					}
					else
					{
						this.dicSatelliteAssemblies.Add(satellitenPath, null);
                        System.Diagnostics.Debug.WriteLine(string.Format("Laden von TextResourcen: Die folgende Sateliten Assembly '{0}' für die TextResourcen ist nicht vorhanden.", satellitenPath));
					}
				}
				
				return this.dicSatelliteAssemblies[satellitenPath];
			}

			/// <summary>
			/// For install path "C:\App", culture "fr-FR" and module "RaldeRen.Driver.Core.dll",
			/// this gives "C:\App\Localization\fr-FR\IDE\RaldeRen.Driver.Core.resources.dll". If
			/// building the name throws, only the culture folder path is returned.
			/// </summary>
			private string GetSatellitenAssemblyPath(Assembly assembly)
			{
				string localizationPath = GetLocalizationPath();

				try
				{
					string[] parts = assembly.ManifestModule.Name.Split('.');
					parts[parts.Length - 1] = "resources.dll";
					localizationPath = localizationPath + @"\IDE\" + string.Join(".", parts, 0, parts.Length);
				}
				catch {}

				return localizationPath;
			}

			/// <summary>
			/// Combines the Localization folder with the culture name, for example 0x407 gives
			/// "de-DE". Backslash checks avoid a doubled separator.
			/// </summary>
			private string GetLocalizationPath()
			{
				string localizationPathPart1 = this.GetLocalizationPathPart1();
				string cultureName = CultureInfo.GetCultureInfo(this.lcid).Name;

				if (!localizationPathPart1.EndsWith(@"\"))
				{
					return string.Format(@"{0}\{1}", localizationPathPart1, cultureName);
				}

				return string.Format(@"{0}{1}", localizationPathPart1, cultureName);
			}

			private string GetLocalizationPathPart1()
			{
				if (!this.installPath.EndsWith(@"\"))
				{
					return string.Format(@"{0}\{1}", this.installPath, CulturesIdentifier);
				}

				return string.Format(@"{0}{1}", this.installPath, CulturesIdentifier);
			}

			/// <summary>
			/// Application resources store one entry per culture, named key plus "." plus the
			/// decimal LCID. For example, "Driver.Global.NoError" under 0x407 is stored as
			/// "Driver.Global.NoError.1031".
			/// </summary>
			private string GetText(ResourceManager resourceManager, string key, int lcid, bool returnKeyIfNoExists)
			{
				string text = null;
				
				try
				{
					if (resourceManager != null)
					{
						text = resourceManager.GetString(key + "." + lcid.ToString());
						
						// Fallback, done if no Text for the satellitenLanguage
						if (text == null && lcid != this.lcid)
						{
							text = resourceManager.GetString(key + "." + this.lcid.ToString());
						}
					}
				}
				catch (Exception) {}
				
				// Missing text becomes "@" plus the key only when asked for, so a caller can show
				// something visibly untranslated.
				return text == null && returnKeyIfNoExists ? "@" + key : text;
			}

			private string GetSatelitenText(ResourceManager resourceManager, string key)
			{
				try
				{
					// Exceptions, including a null manager, end up as null, which the caller
					// treats as "use the application text".
					return resourceManager.GetString(key);
				}
				catch (Exception) {}
			
				return null;
			}
		}

		/// <summary>
        /// MyResourceManager
        /// </summary>
		private class MyResourceManager
		{
			/// <summary>
			/// One ResourceManager per full resource name; null marks a resource not present in the
			/// assembly.
			/// </summary>
			private Dictionary<string, ResourceManager> dicResourceManager = new Dictionary<string, ResourceManager>();
			private Assembly assembly;
			private string lcidSatelliteName;


			public MyResourceManager(Assembly assembly, int lcidSatellite)
			{
				this.assembly = assembly;
				// Culture 0 means no suffix, which is how the application-side wrappers are
				// created.
				this.lcidSatelliteName = lcidSatellite == 0 ? null : CultureInfo.GetCultureInfo(lcidSatellite).Name;
			}

			public ResourceManager GetResourceManager(string resourceName)
			{
				// For a satellite, the culture name is appended, for example
				// "RaldeRen.Driver.Internal.DriverCoreErrorTexts.fr-FR".
				string satelliteResourceName = this.lcidSatelliteName == null ? resourceName : resourceName + "." + this.lcidSatelliteName;
				if (!this.dicResourceManager.ContainsKey(satelliteResourceName))
				{
					// Probed once with a dummy key; only a manager whose resource set loads is
					// stored, otherwise null is stored.
					ResourceManager resourceManager = new ResourceManager(satelliteResourceName, this.assembly);
					try
					{
						// throws if the resource is missing in the assembly
						resourceManager.GetString("IsResourceExists");
						this.dicResourceManager.Add(satelliteResourceName, resourceManager);
					}
					catch (Exception)
					{
						this.dicResourceManager.Add(satelliteResourceName, null);
                        System.Diagnostics.Debug.WriteLine(string.Format("Laden von TextResourcen: In der folgenden Assembly '{0}' ist die folgende Resource '{1}' nicht vorhanden.", this.assembly.FullName, satelliteResourceName));
					}
				}

				return this.dicResourceManager[satelliteResourceName];
			}
		}

	#region enum
		/// <summary>
		/// Windows LCIDs of the two cultures bundled in the application assembly, de-DE and en-US.
		/// </summary>
		private enum cultureIdentifiers
		{
			Germany = 0x407,
			UnitedStatesEnglish = 0x409
		}

		#endregion 
	}
}
