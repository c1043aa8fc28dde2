/*
 * Obsolete web server settings. The absolute directory is computed again on every read, from
 * RootDirectory and the current process environment variables.
 */
using System;

using RaldeRen.Runtime.Shared;

namespace RaldeRen.WebGateway.Services
{
	using E = System.Environment;

	[Obsolete]
	public class WebServerConfiguration
	{
		public int Port { get; set; }
		public string RootDirectory { get; set; }
		public bool DisableCache { get; set; }

		public string AbsolutHttpDirectory
		{
			get
			{
				return DirectoryUtil.GetAbsolutePath(E.GetEnvironmentVariables(), RootDirectory);
			}
		}
	}
}
