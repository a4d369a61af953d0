using System;
using System.Runtime.InteropServices;

namespace WindowStyles.Win32
{
	public class Gdi32
	{
		/// <summary>
		/// Takes the right and bottom edges, not width and height.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool Rectangle(IntPtr hdc, int left, int top, int right, int bottom);
	}
}
