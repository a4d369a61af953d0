/*
 * Win32 BLENDFUNCTION layout for interop. Pack=1 keeps its four byte fields contiguous.
 */
using System.Runtime.InteropServices;
 
namespace WindowStyles.Win32
{
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct BLENDFUNCTION 
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}
}
