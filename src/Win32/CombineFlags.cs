/*
 * Win32 CombineRgn modes, from RGN_AND through RGN_COPY, numbered one to five.
 */
namespace WindowStyles.Win32
{
	public enum CombineFlags
	{
		RGN_AND = 1,
		RGN_OR = 2,
		RGN_XOR = 3,
		RGN_DIFF = 4,
		RGN_COPY = 5
	}
}
