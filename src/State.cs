/*
 * One floating state plus one docked state per window edge, numbered zero to four.
 */
namespace WindowStyles
{
	public enum State
	{
		Floating = 0,
		DockTop = 1,
		DockBottom = 2,
		DockLeft = 3,
		DockRight = 4
	}
}
