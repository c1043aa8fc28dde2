namespace RaldeRen.Runtime.Diagnostic
{
	/// <summary>
	/// Debug output of the runtime: a line with its toggle, level and group, written to the
	/// debugger's output.
	/// </summary>
	internal static class CentralDebugLog
	{
		public enum Toggles
		{
			Default
		}

		[System.Diagnostics.Conditional("DEBUG")]
		public static void DebugPrint(Toggles toggle, int level, int group, string text)
		{
			System.Diagnostics.Debug.WriteLine(toggle + " " + level + "/" + group + ": " + text);
		}
	}
}
