/*
 * Reads settings for the type T, either from an optional appsettings.json or from the legacy
 * application configuration. The constructor decides the source: if the JSON file exists, a
 * configuration is built and GetValue reads from a section named by typeof(T).GetName(); otherwise
 * GetValue falls back to ConfigurationManager.AppSettings. Each property passes its own name as
 * the key through CallerMemberName.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Configuration;
using RaldeRen.Xaml;

namespace RaldeRen.Runtime.Shared
{
	/// <summary>
	/// https://medium.com/net-core/c-tips-and-tricks-configuration-in-net-core-console-apps-3627e7605123
	/// https://learn.microsoft.com/de-de/aspnet/core/fundamentals/configuration/?view=aspnetcore-8.0&WT.mc_id=DT-MVP-5003978
	/// </summary>
	public class GlobalPropertyConfig<T>
	{
		const string AppSettingsJsonFileName = "appsettings.json";

		/// <summary>
		/// A static field, so there is one per closed GenericPropertyConfig type; each constructor
		/// call overwrites it with its own result.
		/// </summary>
		static bool? check = null;

		IConfiguration configuration;

		/// <summary>
		/// Builds a new instance on every access, so the file check and the JSON load are repeated
		/// each time.
		/// </summary>
		public static GlobalPropertyConfig<T>  Instance => new GlobalPropertyConfig<T>();

		public GlobalPropertyConfig()
		{
			// Existence is checked next to the executing assembly. The file is optional and
			// is read afresh by each new instance.
			var appConfig = Path.Combine(DirectoryUtil.GetDirectory(Assembly.GetExecutingAssembly()), AppSettingsJsonFileName);
			check = File.Exists(appConfig);
			if (check.Value)
			{
				// The file is marked optional and is not reloaded on change, so values are fixed
				// once this instance is built.
				configuration = new Microsoft.Extensions.Configuration.ConfigurationBuilder()
					.AddJsonFile(AppSettingsJsonFileName, true, false)
					.Build();
			}
		}

		/// <summary>
		/// With no argument, the caller's name becomes the key; for example, LocalTcpPort reads the
		/// key "LocalTcpPort".
		/// </summary>
		public string GetValue([CallerMemberName] string key = null)
		{
			// JSON config
			if (configuration != null)
			{
				return configuration.GetSection(typeof(T).GetName())[key];
			}
			// Old Application Config
			return System.Configuration.ConfigurationManager.AppSettings.GetValue<T>(key);
		}

		public bool UseNamedPipes => GetValue().AsBoolOrTrue();

		public int? LocalTcpPort => GetValue().AsIntOrNull();

		public TimeSpan? ConnectionTimeout => GetValue().AsTimeSpanOrNull();

		public TimeSpan? SendCommandTimeout => GetValue().AsTimeSpanOrNull();

		public int? MaxInitialConnects => GetValue().AsIntOrNull();

		public int? MaxReconnects => GetValue().AsIntOrNull();
	}
}
