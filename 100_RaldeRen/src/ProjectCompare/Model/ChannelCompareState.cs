/*
 * Ranks how alike two channels are; Identical's 3 equals SameType 1 combined with SameDriver 2.
 */
namespace RaldeRen.ProjectCompare.Model
{
	internal enum ChannelCompareState
	{
		Different = 0x00000000,
		SameType = 0x00000001,
		SameDriver = 0x00000002,
		Identical = 0x00000003
	}
}
