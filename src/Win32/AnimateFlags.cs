/*
 * Win32 AnimateWindow flags. Each value is a separate bit, so direction and effect flags combine
 * with bitwise OR.
 */
namespace WindowStyles.Win32
{
	public enum AnimateFlags
	{
		AW_HOR_POSITIVE = 1,
		AW_HOR_NEGATIVE = 2,
		AW_VER_POSITIVE = 4,
		AW_VER_NEGATIVE = 8,
		AW_CENTER       = 16,
		AW_HIDE         = 65536,
		AW_ACTIVATE     = 131072,
		AW_SLIDE        = 262144,
		AW_BLEND        = 524288
	}
}
