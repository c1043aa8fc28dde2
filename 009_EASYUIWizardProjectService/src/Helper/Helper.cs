/*
 * Reads one named value from a key under HKEY_LOCAL_MACHINE\SOFTWARE.
 */
using Microsoft.Win32;
using System;

namespace EASY.UI.Wizard.ProjectService.Helper
{
	public static class Helper
	{
		#region private
		private static string RegKeyEASYUI = @"SOFTWARE\";
		private static string RegKeyEASYUIBit64 = @"SOFTWARE\Wow6432Node\";
		#endregion
		#region public
		public static string GetEASYUIDesignerInstallationFolder(string RegPath, string RegValueEASYUIDict)
		{
			RegistryKey register;
			// True in a 64-bit process, or in a 32-bit process under WOW64, where Windows sets
			// PROCESSOR_ARCHITEW6432; either way the Wow6432Node branch is opened.
			if (IntPtr.Size == 8 || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
			{
				register = Registry.LocalMachine.OpenSubKey(RegKeyEASYUIBit64 + RegPath, false);
			}
			else
			{
				register = Registry.LocalMachine.OpenSubKey(RegKeyEASYUI + RegPath, false);
			}
			if (register != null)
			{
				// A missing value yields an empty string; a missing key yields null.
				return (register.GetValue(RegValueEASYUIDict, "")).ToString();
			}
			return null;
		}
		#endregion

	}
}
