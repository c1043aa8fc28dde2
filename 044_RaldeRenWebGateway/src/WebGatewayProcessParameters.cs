/*
 * Parses and writes the gateway's command-line arguments by overriding ProcessParameters. Argument
 * names are matched against the constants below without regard to case, and each value is parsed
 * into a typed property. OnAddArgumentsToList writes part of the state back as name=value strings.
 * OnSetDefaultValues supplies only the timeout, mode and port.
 */
using System;
using System.Collections.Generic;
using RaldeRen.Runtime;
using RaldeRen.CFInteroperability;
using RaldeRen.Diagnostics;
using RaldeRen.WebGatewayArgumentsExtensions;

namespace RaldeRen.WebGateway
{
	public class WebGatewayProcessParameters : ProcessParameters
	{
		const string VerboseArgument = "/verbose";
		const string VWServerNameArgument = "/vwservername";
		const string ServerManagerPortArgument = "/servermanagerport";
		const string ModeArgument = "/mode";
		const string PortArgument = "/port";
		const string CommunicationTimeoutTimeSpanArgument = "/communicationtimeouttimespan";
		const string MaxPingPongTimeDiffArgument = "/maxpingpongtimediff";
		const string UseRaldeRenCommandRightsArgument = "/useralderencommandrights";
		public const int DefaultCommunicationTimeoutArgumentValue = 15;
		public const int DefaultMaxPingPongTimeDiffArumentValue = 1;
		public const int DefaultPortArgumentValue = 2016;
		public const WebGatewayMode DefaultModeArgumentValue = WebGatewayMode.WebProjectionGateway;

		public bool Verbose { get; private set; }
		public string VWServerName { get; set; }
		public int? ServerManagerPort { get; set; }
		public WebGatewayMode Mode { get; set; }
		public int Port { get; set; }
		public bool UseRaldeRenCommandRights { get; set; }

		/// <summary>
		/// Gives the timeout in seconds over CommunicationTimeoutTimeSpan, and the getter
		/// truncates, so 90.5 seconds reads as 90.
		/// </summary>
		[Obsolete("Use CommunicationTimeoutTimeSpan instead.", true)]
		public int CommunicationTimeout
		{
			get
			{
				return (int)CommunicationTimeoutTimeSpan.TotalSeconds;
			}

			set
			{
				CommunicationTimeoutTimeSpan = TimeSpan.FromSeconds(value);
			}
		}
		public TimeSpan CommunicationTimeoutTimeSpan { get; set; }
		public int MaxPingPongTimeDiff { get; set; }

		[Obsolete("", true)]
		public int HttpPort { get; set; }
		[Obsolete("", true)]
		public string HttpDirectory { get; set; }
		[Obsolete("", true)]
		public string ServiceBusNamespace { get; set; }
		[Obsolete("", true)]
		public string ServiceBusSharedAccessKeyName { get; set; }
		[Obsolete("", true)]
		public string ServiceBusSharedAccessKey { get; set; }
		[Obsolete("", true)]
		public DebugTraceLevel DebugTraceLevel { get; set; }
		[Obsolete("", true)]
		public bool SslEnabled { get; set; }		

		public WebGatewayProcessParameters()
		{
		}

		public WebGatewayProcessParameters(string[] args) : base(args)
		{
		}


		/// <summary>
		/// MaxPingPongTimeDiff, ServerManagerPort and VWServerName are not set here, so on a new
		/// instance they keep 0 and null.
		/// </summary>
		protected override void OnSetDefaultValues()
		{
			CommunicationTimeoutTimeSpan = TimeSpan.FromSeconds(DefaultCommunicationTimeoutArgumentValue);
			Mode = DefaultModeArgumentValue;
			Port = DefaultPortArgumentValue;
		}

		protected override bool OnSetPropertyFromArgument(string argument, string value)
		{
			// Lowercasing the name makes "/PORT" match "/port", while the value is passed to each
			// parser unchanged.
			switch (argument.ToLowerInvariant())
			{
				case VerboseArgument:
					Verbose = true;
					break;
				case VWServerNameArgument:
					VWServerName = value;
					break;
				case ServerManagerPortArgument:
					// int.Parse, bool.Parse and TimeSpan.Parse throw on malformed or null values,
					// and that exception leaves this method.
					ServerManagerPort = int.Parse(value);
					break;
				case ModeArgument:
					Mode = ParseHelper.EnumParse<WebGatewayMode>(value);
					break;
				case PortArgument:
					Port = int.Parse(value);
					break;
				case CommunicationTimeoutTimeSpanArgument:
					// The value must be a TimeSpan string such as 00:00:30, not a number of
					// seconds.
					CommunicationTimeoutTimeSpan = TimeSpan.Parse(value);
					break;
				case UseRaldeRenCommandRightsArgument:
					UseRaldeRenCommandRights = bool.Parse(value);
					break;
				case MaxPingPongTimeDiffArgument:
					MaxPingPongTimeDiff = int.Parse(value);
					break;
				// An unrecognized name returns false instead of throwing, and "/verbose" ignores
				// its value.
				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// Writes port, timeout and the optional flags only, and Mode, Verbose and VWServerName are
		/// not added.
		/// </summary>
		protected override void OnAddArgumentsToList(System.Collections.Generic.IList<string> arguments)
		{
			// A port of 0 or below is rejected before anything is added, and "/port" is given as
			// the parameter name.
			if (Port <= 0)
			{
				throw new ArgumentException("Invalid Port value", PortArgument);
			}

			arguments.Add(PortArgument.FormatValue(Port));
			// string.Format writes the default as "/communicationtimeouttimespan=00:00:15", which
			// TimeSpan.Parse reads back.
			arguments.Add(CommunicationTimeoutTimeSpanArgument.FormatValue(CommunicationTimeoutTimeSpan));
			if (UseRaldeRenCommandRights)
            {
				// Written only when true, as "=True", which bool.Parse accepts, so false is
				// expressed by leaving the argument out.
				arguments.Add(UseRaldeRenCommandRightsArgument.FormatValue(true));
			}
			// A zero or negative value is left out, so parsing the list does not set
			// MaxPingPongTimeDiff.
			if (MaxPingPongTimeDiff > 0)
			{
				arguments.Add(MaxPingPongTimeDiffArgument.FormatValue(MaxPingPongTimeDiff));
			}
			if (ServerManagerPort != null)
            {
				arguments.Add(ServerManagerPortArgument.FormatValue(ServerManagerPort.Value));
            }
		}
	}
}
