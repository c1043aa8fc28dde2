/*
 * Names three places for an ellipsis: Start, Middle and End.
 */
namespace RaldeRen.ProjectCompare.Controls
{
	internal enum EllipsisPosition
	{
		Start,
		Middle,
		End
	}
}
