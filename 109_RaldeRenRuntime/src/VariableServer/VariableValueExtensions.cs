/*
 * Bit tests and bit edits on long states, and conversion of server values into VariableValue.
 */
namespace RaldeRen.Runtime.VariableServer;

using RaldeRen.RemoteService;

public static class VariableValueExtensions
{
	internal static bool GetBit(this long state, int nBit)
	{
		// E.g. state 6 (binary 110), nBit 1: mask 2, result true; C# masks the shift count to six
		// bits, so nBit 64 tests bit 0.
		long mask = 1L << nBit;
		return (state & mask) == mask;
	}

	internal static long SetBit(this long value, int bitNo, bool bitState)
	{
		long mask = 1L << bitNo;
		if (bitState)
		{
			value |= mask;
		}
		else
		{
			value &= ~mask;
		}
		return value;
	}

	internal static VariableValue ToVariableValue(this RemVariableValue variableValue)
	{
		return new VariableValue
		{
			Quality = (DataQuality)variableValue.Quality,
			Timestamp = variableValue.Timestamp,
			Value = variableValue.Value,
			VariableHandle = variableValue.VariableHandle,
			Error = variableValue.ErrorCode
		};
	}
}
