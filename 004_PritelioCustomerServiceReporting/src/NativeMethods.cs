/*
 * Declares the gdi32 calls used to read screen details: CreateDC opens a device context,
 * GetDeviceCaps reads one of its values and DeleteDC releases it. Each CreateDC must therefore be
 * paired with a DeleteDC.
 */
using System;
using System.Runtime.InteropServices;

namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// gdi32 calls for the report's screen details (Windows only).
	/// </summary>
	internal static class NativeMethods
	{
		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

		[DllImport("gdi32.dll")]
		internal static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool DeleteDC(IntPtr hdc);
	}
}
