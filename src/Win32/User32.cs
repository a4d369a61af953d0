using System;
using System.Runtime.InteropServices;

namespace WindowStyles.Win32
{
	public class User32
	{
		public const int WM_NCHITTEST       = 0x0084;
		public const int WM_NCLBUTTONDOWN   = 0x00A1;
		public const int WM_NCLBUTTONDBLCLK = 0x00A3;
		public const int WM_NCMBUTTONDOWN   = 0x00A7;
		public const int WM_NCMBUTTONUP     = 0x00A8;
		public const int WM_MOUSEMOVE       = 0x0200;
		public const int WM_LBUTTONUP       = 0x0202;
		public const int WM_MBUTTONUP       = 0x0208;

		/// <summary>
		/// A null window handle gives a DC for the whole screen.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// wParam and lParam are 32-bit here: callers pass packed words (such as a screen point
		/// in lParam) and read small results such as hit-test codes.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern uint SendMessage(IntPtr hWnd, int msg, uint wParam, uint lParam);
	}
}
