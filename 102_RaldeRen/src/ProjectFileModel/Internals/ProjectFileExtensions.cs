/*
 * Provides project-file helpers for text IDs and for checking the stored database version.
 * IsConversionRequired reads the version from the project system's global config, compares it with
 * ProjectFile.Version and may write to that config. It throws through ThrowOnUnsupportedDbVersion
 * when the stored version is newer than the current one.
 */
using System;

namespace RaldeRen.ProjectFileModel.Internals
{
	public static class ProjectFileExtensions
	{
		public static string GetServerTextId(this ProjectFile projectFile, string localizableText)
		{
			var system = projectFile?.GetSystemOrDefault<LanguageSystem>();
			return system == null
				? localizableText
				: String.Format("@${0}", system.GetTextId(localizableText));
		}

		public static void ThrowOnUnsupportedDbVersion(this Version dbVersion)
		{
			var fileVersionR = new Version(dbVersion.Major, dbVersion.Minor, dbVersion.Build);
			var currentVersionR = new Version(ProjectFile.Version.Major, ProjectFile.Version.Minor, ProjectFile.Version.Build);

			if (fileVersionR > currentVersionR)
			{
				throw new NotSupportedException($"The file version ({dbVersion}) is higher than the expected version ({ProjectFile.Version})");
			}
		}

		public static bool IsConversionRequired(this ProjectFile projectFile, out Version dbVersion)
		{
			var config = projectFile.GetSystemOrDefault<ProjectSystem>()?.GlobalConfig;
			if (config == null)
			{
				dbVersion = null;
				return false;
			}

			// A missing or unparsable version is overwritten with the current one and treated as
			// needing no conversion.
			if (String.IsNullOrEmpty(config.DBVersion) || !Version.TryParse(config.DBVersion, out dbVersion))
			{
				config.DBVersion = ProjectFile.Version.ToString();
				dbVersion = ProjectFile.Version;
				return false;
			}

			if (dbVersion < ProjectFile.Version)
			{
				// Files older than DBVersion.Version7_3_1 also get StoreLanguagesExplicit cleared
				// before conversion.
				if (dbVersion < DBVersion.Version7_3_1)
				{
					config.StoreLanguagesExplicit = false;
				}
				return true;
			}

			dbVersion.ThrowOnUnsupportedDbVersion();

			return false;
		}
	}
}
