/*
 * Drop placement values: front, middle or back, each with a side variant, or None.
 */
namespace WindowStyles
{
	public enum TargetZoneInfo
	{
		Front,
		FrontSide,
		Middle,
		MiddleSide,
		Back,
		BackSide,
		None
	}
}
