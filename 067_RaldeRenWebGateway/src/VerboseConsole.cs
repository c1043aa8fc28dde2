/*
 * Writes lines to the console only while the static Enabled flag is set; otherwise calls do
 * nothing.
 */
using System;

namespace RaldeRen.WebGateway
{
	[Obsolete]
	static public class VerboseConsole
	{
		static public bool Enabled { get; set; }

		static public void WriteLine(string value)
		{
			if (Enabled)
				Console.WriteLine(value);
		}

		static public void WriteLine(string value, params Object[] args)
		{
			if (Enabled)
				Console.WriteLine(value, args);
		}
	}


}
