using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RaldeRen.Diagnostics;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.VariableServer
{
	/// <summary>
	/// For a concretion of IRaldeRenDriver the members should be added to the factory at runtime.
	/// This enables to access to IRaldeRenDriver without to load the assembly, and without a compile time binding.
	/// </summary>
	public static class DriverFactory
	{
		/// <summary>
		/// Drivers registered in code by name. They take priority over driver assemblies on disk.
		/// </summary>
		private static readonly ConcurrentDictionary<string, Func<IRaldeRenDriver>> factoryFuncs =
			new ConcurrentDictionary<string, Func<IRaldeRenDriver>>();

		private const string RaldeRenDriverFormat = "RaldeRen.{0}.Drv.dll";

		public static void AddDriverType<T>(string name) where T : IRaldeRenDriver, new()
		{
			// TryAdd keeps the first registration for a name, and later ones are ignored.
			factoryFuncs.TryAdd(name, () => new T());
		}

		/// <summary>
		/// Returns the driver assembly name depending on the given driver name.
		/// If the given name is already a assembly name, the given name will be returned.
		/// </summary>
		/// <param name="driverName">Gets the driver name like it is set in the project properties tab.</param>
		/// <returns>Returns the driver assembly name.</returns>
		private static string GetDriverAssemblyName(string driverName)
		{
			// The dll filename is always RaldeRen.<driverName/TypeName>.Drv.dll.
			if (driverName.StartsWith("RaldeRen"))
			{
				// Its already the filename in format: RaldeRen.<driverName/TypeName>.Drv.dll (but without .dll ).
				// Only to be sure here, extract the driverName from RaldeRen.<driverName/TypeName>.Drv.dll .
				var splitted = driverName.Split('.');
				// A name such as "RaldeRen.X.Drv" is reduced to "X". A name with two or fewer parts
				// is used whole.
				if (splitted.Length > 2)
					driverName = splitted[1];
			}
			return string.Format(RaldeRenDriverFormat, driverName);
		}


		/// <summary>
		/// Yields the search directories in priority order. The first directory that holds the file
		/// wins.
		/// </summary>
		private static IEnumerable<string> GetDriverAssemblySerachDirs(string driverName, string projectPath)
		{
			// Next to Project file?
			yield return projectPath;

			// wfs/Drivers/<DriverName> ?
			yield return Path.Combine(projectPath, "Drivers", driverName);

			// The common program files folder is searched only on non-Unix platforms.
			if (Environment.OSVersion.Platform != PlatformID.Unix)
				// Normal installation in the common program files folder?
				yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86), "TORREREL GmbH", "Drivers", "NET", driverName);

			// Next to executing assembly?
			yield return ProjectManager.AssemblyDirectory;

			// Next to executing assembly + "Drivers/DriverName".?
			yield return Path.Combine(ProjectManager.AssemblyDirectory, "Drivers", driverName);

			// Next to executing assembly + "../Drivers/DriverName".?
			yield return Path.Combine(ProjectManager.AssemblyDirectory, "..", "Drivers", driverName);
		}

		internal static string FindAssembly(string driverName, string projectPath)
		{
			// For a registered driver the returned path is not used to load anything, but callers
			// still need a non-null value.
			if (factoryFuncs.ContainsKey(driverName))
			{
				// Dummy. Only to not return null.
				return Assembly.GetCallingAssembly().Location;
			}

			string driverAssemblyName = GetDriverAssemblyName(driverName);

			foreach (var checkDir in GetDriverAssemblySerachDirs(driverName, projectPath))
			{
				var driverAssemblyPath = Path.Combine(checkDir, driverAssemblyName);
				RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Information,
					VariableServerTraceGroups.InitDriver, "Looking for driver assembly '{0}'", driverAssemblyPath);

				if (File.Exists(driverAssemblyPath))
				{
					return driverAssemblyPath;
				}
			}

			// Thrown only after every directory has been checked.
			throw new FileNotFoundException("Driver Assembly not found");
		}

		internal static IRaldeRenDriver CreateInstance(string driverName, string driverAssemblyPath)
		{
			if (factoryFuncs.TryGetValue(driverName, out Func<IRaldeRenDriver> func))
			{
				// A registered driver is built by its factory, and driverAssemblyPath is ignored.
				return func?.Invoke();
			}

			var driverAssembly = Assembly.LoadFrom(driverAssemblyPath);
			DebugTrace.WriteLine(DebugTraceLevel.Information, RuntimeTraceGroupNames.VariableSystem,
				VariableServerTraceGroups.LoadDriver, "Driver loaded from '{0}'", driverAssemblyPath);
			// The assembly must contain the type RaldeRen.Driver.Driver. If it does not,
			// CreateInstance returns null and the method returns null.
			var driver = (IRaldeRenDriver)driverAssembly.CreateInstance("RaldeRen.Driver.Driver");
			return driver;
		}
	}
}
