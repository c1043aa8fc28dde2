using System;

namespace RaldeRen.WebGateway.Diagnostics
{
	/// <summary>
	/// Flag values may be combined; General is 0, so it can never be tested as a set bit.
	/// </summary>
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
		StorageHandler = 16384
	}
}
