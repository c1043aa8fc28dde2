/*
 * Holds the gateway's runtime settings and converts them between process parameters, the remote
 * configuration object and this class. The constructor fills in defaults first, so factory methods
 * that set only some properties keep those defaults for the rest. IsValid accepts only
 * WebProjectionGateway mode with a positive port. File loading and saving survive only as obsolete
 * members that return null or throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using RaldeRen.RuntimeManagement;
using Newtonsoft.Json;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime;

namespace RaldeRen.WebGateway.Services
{
	public class WebGatewayServiceConfig
	{
		const string TraceModuleName = "WebGateway";
		public const string DefaultVWServerHostName = "";
		public const string DefaultVWServerPort = "4000";

		[Obsolete("", true)]
		public string FilePath { get; set; }

		public WebGatewayMode Mode { get; set; }
		public int Port { get; set; }

		[Obsolete("", true)]
		public List<WebServerConfiguration> WebServerConfigurations { get; set; }

		[Obsolete("", true)]
		public string CertificateThumbprint { get; set; }

		public string RaldeRenServerName { get; set; }
		public string RaldeRenServerHostName { get; set; }
		public string RaldeRenServerPort { get; set; }

		public bool UseRaldeRenCommandRights { get; set; }

		public int CommunicationTimeout { get; set; }
		public int MaxPingPongTimeDiff { get; set; }

		[Obsolete("", true)]
		public string ServiceBusNamespace { get; set; }
		[Obsolete("", true)]
		public string ServiceBusSharedAccessKeyName { get; set; }
		[Obsolete("", true)]
		public string ServiceBusSharedAccessKey { get; set; }

		public string[] ServerObjectAssemblies { get; set; }

		/// <summary>
		/// This property is static, so one value is shared by every instance, and neither the
		/// constructor nor any factory here sets it.
		/// </summary>
		public static RemSpecialFolderValue[] EnvironmentDirectories { get; set; }

		public WebGatewayServiceConfig()
		{
			RaldeRenServerHostName = DefaultVWServerHostName;
			RaldeRenServerPort = DefaultVWServerPort;
			// These defaults come from WebGatewayProcessParameters, so both classes share one set
			// of values: 15, 1, WebProjectionGateway and 2016.
			CommunicationTimeout = WebGatewayProcessParameters.DefaultCommunicationTimeoutArgumentValue;
			MaxPingPongTimeDiff = WebGatewayProcessParameters.DefaultMaxPingPongTimeDiffArumentValue;
			Mode = WebGatewayProcessParameters.DefaultModeArgumentValue;
			Port = WebGatewayProcessParameters.DefaultPortArgumentValue;
		}

		public bool IsValid()
		{
			if (Mode != WebGatewayMode.WebProjectionGateway)
			{
				// Only this failure is traced, and a port of zero or below returns false without a
				// trace.
				DebugTrace.WriteLine(DebugTraceLevel.Error, TraceModuleName, "Invalid 'Mode' specified");
				return false;
			}

			if (Port <= 0)
				return false;
			
			return true;
		}

		[Obsolete("", true)]
		public static WebGatewayServiceConfig LoadFromFile()
		{
			return null;
		}

		[Obsolete("", true)]
		public static WebGatewayServiceConfig LoadFromFileAndDelete()
		{
			return null;
		}

		[Obsolete("", true)]
		public static void SaveToFile(WebGatewayServiceConfig config)
		{
			throw new NotSupportedException("obsolete");
		}

		[Obsolete("", true)]
		static void SaveToFile(WebGatewayServiceConfig config, string filePath)
		{
			throw new NotSupportedException("obsolete");
		}

		/// <summary>
		/// Host name and server port are not copied, so they keep the constructor's defaults. The
		/// timeout is cut to whole seconds, so 15.9 seconds becomes 15.
		/// </summary>
		public static WebGatewayServiceConfig FromProcessParameters(WebGatewayProcessParameters p)
		{
			return new WebGatewayServiceConfig
			{
				RaldeRenServerName = p.VWServerName,
				Mode = p.Mode,
				Port = p.Port,
				CommunicationTimeout = (int)p.CommunicationTimeoutTimeSpan.TotalSeconds,
				MaxPingPongTimeDiff = p.MaxPingPongTimeDiff,
				UseRaldeRenCommandRights = p.UseRaldeRenCommandRights
			};
		}

		/// <summary>
		/// RaldeRenServerName and UseRaldeRenCommandRights are not part of the remote form and stay
		/// at their defaults.
		/// </summary>
		public static WebGatewayServiceConfig FromRemote(RemWebGatewayConfiguration configuration)
		{
			return new WebGatewayServiceConfig
			{				
				Mode = configuration.Mode,
				Port = configuration.Port,
				CommunicationTimeout = configuration.CommunicationTimeout,
				MaxPingPongTimeDiff = configuration.MaxPingPongTimeDiff
			};
		}

		/// <summary>
		/// Only four fields go into the remote form. So FromRemote(config.ToRemConfiguration())
		/// leaves RaldeRenServerName null and UseRaldeRenCommandRights false, and it resets host
		/// name and server port to the constructor's defaults.
		/// </summary>
		public RemWebGatewayConfiguration ToRemConfiguration()
		{
			return new RemWebGatewayConfiguration
			{				
				Mode = Mode,
				Port = Port,
				CommunicationTimeout = CommunicationTimeout,
				MaxPingPongTimeDiff = MaxPingPongTimeDiff
			};
		}

		public override string ToString()
		{
			return string.Format("Mode:{0}, Port:{1}", Mode, Port);
		}
	}
}
