using System;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Enumerates the possible copy states.
    /// </summary>
    [Flags]
    public enum CopyState
	{
		/// <summary>
		/// CopiedToLeft and CopiedToRight are separate bits, so a node copied both ways holds 3.
		/// NotCopied is 0, so HasFlag(NotCopied) is always true; test it by equality instead.
		/// </summary>
		NotCopied = 0,
		CopiedToLeft = 1,
		CopiedToRight = 2
    }
}
