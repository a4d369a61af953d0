/*
 * Byte-sized Win32 alpha-blend constants for the BlendOp and AlphaFormat bytes of BLENDFUNCTION.
 */
namespace WindowStyles.Win32
{
	public enum AlphaFlags : byte
	{
		AC_SRC_OVER  = 0x00,
		AC_SRC_ALPHA = 0x01
	}
}
