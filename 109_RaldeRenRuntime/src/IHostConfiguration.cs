using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface will be used to configure a raldeRen host.
	/// </summary>
	public interface IHostConfiguration
	{
		/// <summary>
		/// Sets a <see cref="ISqlClientFactory"/> to the <see cref="IHostConfiguration"/>.
		/// </summary>
		/// <typeparam name="T">The type of <see cref="ISqlClientFactory"/> which should be set.</typeparam>
		/// <returns>The configuration object.</returns>
		IHostConfiguration UsingSqlClientFactory<T>()
			where T : ISqlClientFactory, new();

		/// <summary>
		/// Sets a <see cref="IRaldeRenDriver"/> to the <see cref="IHostConfiguration"/>.
		/// </summary>
		/// <typeparam name="T">The type of <see cref="IRaldeRenDriver"/> which should be set.</typeparam>
		/// <returns>The configuration object.</returns>
		IHostConfiguration UsingDriver<T>()
			where T : IRaldeRenDriver, new();

		/// <summary>
		/// Adds additional <see cref="RuntimeComponent"/>s for the <see cref="IServerModule"/>s which are loaded by the <see cref="RuntimeRepositoryServerModule"/>.
		/// </summary>
		/// <param name="configureServerModules">The action which configures the server module components.</param>
		/// <returns>The configuration object.</returns>
		IHostConfiguration UsingServerModules(Action<RuntimeComponentCollection> configureServerModules);

		/// <summary>
		/// Gets the values collection for usage in file paths.
		/// </summary>
		IDictionary GetPathValues();

		/// <summary>
		/// Gets the instance id of the host.
		/// </summary>
		Guid InstanceId { get; }

		/// <summary>
		/// Gets or sets a flag indicating if powerfail is enabled or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if powerfail is enabled on this host; otherwise false.
		/// </value>
		bool PowerFailEnabled { get; set; }

		/// <summary>
		/// Gets or sets a flag forcing the instance to be always in demo mode.
		/// </summary>
		bool ForceDemo { get; set; }

		/// <summary>
		/// Gets the instance configurations of this host.
		/// </summary>
		RemConfigEntry[] InstanceConfigs { get; }

		/// <summary>
		/// Resolves a special folder of the host to a directory path.
		/// </summary>
		string GetDirectory(DirectoryUtil.SpecialFolder specialFolderName);
		/// <summary>
		/// Returns the server data directory for the given project system.
		/// </summary>
		string GetServerDataDirectory(ProjectSystem projectSystem);
		/// <summary>
		/// Builds an absolute path from a directory format for the project system. The storage
		/// handler name is optional and defaults to null.
		/// </summary>
		string GetAbsoluteDirectoryPath(ProjectSystem projectSystem, string directoryFormat, string storageHandlerName = null);

		/// <summary>
		/// Gets all runtime components.
		/// </summary>
		IEnumerable<IRuntimeComponent> RuntimeComponents { get; }

		/// <summary>
		/// A replaceable delegate that takes three strings and asynchronously returns the loaded
		/// project file object. It can be set or read.
		/// </summary>
		Func<string, string, string, Task<object>> LoadProjectFileAsyncFunc { get; set; }
		/// <summary>
		/// A replaceable delegate that takes a string and returns a string, a long and a string
		/// array.
		/// </summary>
		Func<string, (string, long, string[])> GetDrivesInfoFunc { get; set; }
	}
}
