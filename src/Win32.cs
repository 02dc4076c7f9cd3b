/*
 * Exposes user32's SetWindowPos with the constants needed to pin a window above others or release
 * it, keeping its size and position.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows
{
	public class Win32
	{
		public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
		public static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
		public const uint SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_SHOWWINDOW = 0x0040;

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
	}
}
