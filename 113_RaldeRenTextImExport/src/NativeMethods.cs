using System;
using System.Runtime.InteropServices;

namespace RaldeRen.TextImExport
{
	/// <summary>
	/// The Win32 console and window-message calls. Off Windows the process already writes to its
	/// terminal and there are no windows to tell: the console calls succeed without work and no
	/// message is sent.
	/// </summary>
	static class NativeMethods
	{
		public static readonly IntPtr HWND_BROADCAST = new IntPtr(0xffff);

		static bool IsWindows
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
		}

		public static bool AttachConsole(int processId)
		{
			return !IsWindows || Win32.AttachConsole(processId);
		}

		public static bool AllocConsole()
		{
			return !IsWindows || Win32.AllocConsole();
		}

		public static bool FreeConsole()
		{
			return !IsWindows || Win32.FreeConsole();
		}

		public static uint RegisterWindowMessage(string message)
		{
			return IsWindows ? Win32.RegisterWindowMessage(message) : 0;
		}

		public static bool SendNotifyMessage(IntPtr hWnd, uint msg, int wParam, int lParam)
		{
			return IsWindows && Win32.SendNotifyMessage(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam));
		}

		static class Win32
		{
			[DllImport("kernel32.dll", SetLastError = true)]
			public static extern bool AttachConsole(int dwProcessId);

			[DllImport("kernel32.dll", SetLastError = true)]
			public static extern bool AllocConsole();

			[DllImport("kernel32.dll", SetLastError = true)]
			public static extern bool FreeConsole();

			[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
			public static extern uint RegisterWindowMessage(string lpString);

			[DllImport("user32.dll", SetLastError = true)]
			public static extern bool SendNotifyMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
		}
	}
}
