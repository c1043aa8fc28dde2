/*
 * Keeps one ISharedLicenseValue per licensed shared property for a single project server, keyed by
 * the property's full name, and routes request and release calls from a project host and server to
 * the matching entry. An unknown name releases nothing and yields an invalid LicenseValue on
 * request. Exceptions from the entries are written to the trace source instead of reaching the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RaldeRen.Diagnostics;
using RaldeRen.License;
using RaldeRen.LicenseManagement;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Licensing
{
	internal class SharedLicenseValues
	{
		private readonly KnownProjectServer psId;
		private readonly Dictionary<string, ISharedLicenseValue> sharedLicenseValues;

		/// <summary>
		/// Gets the <see cref="ServerManagerTraceSource"/> instance.
		/// </summary>
		/// <value>The <see cref="ServerManagerTraceSource"/> instance.</value>
		public ServerManagerTraceSource TraceSource { get; }

		internal SharedLicenseValues(KnownProjectServer psId, ServerManagerTraceSource traceSource)
		{
			TraceSource = traceSource;
			this.psId = psId;
			// ToDictionary throws if two entries share a PropertyFullName, so each value produced
			// by GetValues must have a distinct full name.
			sharedLicenseValues = GetValues(psId, traceSource).ToDictionary(x => x.PropertyFullName);
		}

		public string ProjectServerVersion => psId.ToKey();

		public string[] GetPropertyFullNames() => sharedLicenseValues.Values.Select(x => x.PropertyFullName).ToArray();

		public void ReleaseValue(IProjectHost projectHost, IProjectServer projectServer, string valuePropertyName)
		{
			try
			{
				if (sharedLicenseValues.TryGetValue(valuePropertyName, out ISharedLicenseValue slv))
				{
					slv.ReleaseValue(projectHost, projectServer);
				}
			}
			catch (Exception ex)
			{
				TraceSource.Write(ex);
			}
		}

		public void ReleaseValues(IProjectHost projectHost, IProjectServer projectServer)
		{
			try
			{
				// An exception from one entry ends the loop, so entries after it are not released
				// in that call; the exception is only traced.
				foreach (ISharedLicenseValue slv in sharedLicenseValues.Values)
				{
					slv.ReleaseValue(projectHost, projectServer);
				}
			}
			catch (Exception ex)
			{
				TraceSource.Write(ex);
			}
		}

		public LicenseValue RequestValue(IProjectHost projectHost, IProjectServer projectServer, string valuePropertyName, object requestedValue)
		{
			try
			{
				if (sharedLicenseValues.TryGetValue(valuePropertyName, out ISharedLicenseValue slv))
				{
					return slv.RequestValue(projectHost, projectServer, requestedValue);
				}
			}
			catch (Exception ex)
			{
				TraceSource.Write(ex);
			}
			// Reached when the name is not registered or when the entry threw, with Valid false
			// and no current value or license.
			return new LicenseValue()
			{
				Valid = false,
				Current = null,
				License = null
			};
		}

		/// <summary>
		/// Yields five entries: a nullable int tracking the MaxCount option and four int client
		/// limits for the modern and web UIs and their viewers, each reading its field through the
		/// selector lambda.
		/// </summary>
		private static IEnumerable<ISharedLicenseValue> GetValues(KnownProjectServer psId, ServerManagerTraceSource traceSource)
		{
			yield return new SharedLicenseNullableIntValue(psId, x => x.Variables.Options.MaxCount, traceSource);
			yield return new SharedLicenseIntValue(psId, x => x.MaxClients.ModernUI, traceSource);
			yield return new SharedLicenseIntValue(psId, x => x.MaxClients.ModernUIViewer, traceSource);
			yield return new SharedLicenseIntValue(psId, x => x.MaxClients.WebUI, traceSource);
			yield return new SharedLicenseIntValue(psId, x => x.MaxClients.WebUIViewer, traceSource);
		}
	}
}
