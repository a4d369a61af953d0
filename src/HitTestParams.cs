/*
 * Two named hit-test results: Drop is zero and Widget is one.
 */
namespace WindowStyles
{
	public enum HitTestParams
	{
		Drop = 0,
		Widget = 1
	}
}
