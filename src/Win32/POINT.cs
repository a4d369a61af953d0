/*
 * Native point: x then y as two ints in declared order.
 */
using System.Runtime.InteropServices;

namespace WindowStyles.Win32
{
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;
	}
}
