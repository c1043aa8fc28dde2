/*
 * Bit flags that select trace output, stored in a uint so that bit 31 fits. Values 1 through 16384
 * use bits 0 to 14 for per-handler groups, and bits 15 to 31 hold broader categories. General and
 * None both equal 0, so they add no bit to any combination.
 */
using System;

namespace RaldeRen.WebGateway.Diagnostics
{
	[Flags]	
	public enum WebGatewayTraceGroups : uint
	{		
		General = 0,
		MessageHandler = 1,
		AlarmHandler = 2,
		LanguageHandler = 4,
		ProjectHandler = 8,
		RecipeHandler = 16,
		TrendHandler = 32,
		UserManagementHandler = 64,
		VariableHandler = 128,
		ServerObjectHandler = 256,
		LogMessage = 512,
		CommandHandler = 1024,
		Performance = 2048,
		LoggingHandler = 4096,
		Session = 8192,
		StorageHandler = 16384,
		None = General,
		Normal = 1u << 15,
		Verbose2 = 1u << 16,
		Error = 1u << 17,
		WebPage = 1u << 18,
		DataSerialization = 1u << 19,
		Service = 1u << 20,
		Handler = 1u << 21,
		Processing = 1u << 22,
		CommandHandling = 1u << 23,
		Communication = 1u << 24,
		Logging = 1u << 25,
		Logic = 1u << 26,
		Trends = 1u << 27,
		Shared = 1u << 28,
		WebGateway = 1u << 29,
		E_Controls = 1u << 30,
		/// <summary>
		/// 1u &lt;&lt; 31 is 2147483648, which is above the int range and needs the uint underlying
		/// type.
		/// </summary>
		DEBUG = 1u << 31,
	}
}
