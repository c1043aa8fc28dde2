/*
 * Bit flags that select which trace output groups are enabled for the project server adapter and
 * its alarm, kernel, recipe and redundancy parts. Each member is a single bit, so groups combine
 * with bitwise OR and are tested with a mask or HasFlag; for example AlarmFunctions | AlarmEvents
 * gives 0x6.
 */
using System;

namespace RaldeRen.Runtime.Internals {
	[Flags]
	public enum ProjectServerAdapterTraceGroups: uint {
		ServiceFunctions = 0x00000001u,
		AlarmFunctions = 0x00000002u,
		AlarmEvents = 0x00000004u,
		TrendingFunctions = 0x00000008u,
		TrendingEvents = 0x00000010u,
		RecipeFunctions = 0x00000020u,
		RecipeEvents = 0x00000040u,
		TextFunctions = 0x00000080u,
		TextEvents = 0x00000100u,
		KernelFunctions = 0x00000200u,
		KernelEvents = 0x00000400u,
		UnitFunctions = 0x00000800u,
		UnitEvents = 0x00001000u,
		UserFunctions = 0x00002000u,
		UserEvents = 0x00004000u,
		LoggingFunctions = 0x00008000u,
		LoggingEvents = 0x00010000u,
		OPCFunctions = 0x00020000u
	}

	[Flags]
	public enum ProjectServerAlarmServerTraceGroups: uint {
		Initialization = 0x00000001u,
		NewValues = 0x00000002u,
		SendNewAlarms = 0x00000004u,
		SendChangedAlarms = 0x00000008u,
		AlarmstateChanges = 0x00000010u,
		GroupstateChanges = 0x00000020u,
		ChangeAlarmActivation = 0x00000040u,
		AlarmTicker = 0x00000080u,
		FunctionCalls = 0x00000100u,
		LockStates = 0x00000200u,
	}

	/// <summary>
	/// Bits 0x20 through 0x80 are unassigned here and the communication groups start at 0x100, so
	/// masks built from these members leave those bits clear.
	/// </summary>
	[Flags]
	public enum ProjectServerKernelTraceGroups : uint {
		Initialization = 0x00000001u,
		FunctionCalls = 0x00000002u,
		LockStates = 0x00000004u,
		OPCLockStates = 0x00000008u,
		ClientLockStates = 0x00000010u,
		CommunicationActivation = 0x00000100u,
		CommunicationRead = 0x00000200u,
		CommunicationWrite = 0x00000400u,
		CommunicationChanges = 0x00000800U,
	}
	[Flags]
	public enum ProjectServerRecipeServerTraceGroups : uint {
		Orders = 0x00000001u,
		OrderMembers = 0x00000002u,
		LockStates = 0x00000004u,
		FunctionCalls = 0x00000008u,
		CyclicFunctionCalls = 0x00000010u,
		Errors = 0x00000020u,
	}
	[Flags]
	public enum ProjectServerRedundancyTraceGroups : uint {
		RedundantVariables = 0x00000001u,
		RedundantAlarms = 0x00000002u,
		/// <summary>
		/// Written with fewer hex digits than its neighbours, but 0x0000004u is the same value 4 as
		/// 0x00000004u.
		/// </summary>
		SystemStateVariable = 0x0000004u,
		RedSystemStateVariable = 0x0000008u,
		AutomationStates = 0x00000010u,
		TriggerStates = 0x00000020u,
		MasterServerVariable = 0x00000040u,
		FunctionCalls = 0x00000080u,
		CyclicFunctionCalls = 0x00000100u,
	}
}
