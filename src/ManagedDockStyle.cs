/*
 * Docking modes that pair each edge and Fill with a Most variant, plus Floating and None.
 */
namespace WindowStyles
{
	public enum ManagedDockStyle
	{
		Fill = 0,
		FillMost = 1,
		Top = 2,
		TopMost = 3,
		Left = 4,
		LeftMost = 5,
		Right = 6,
		RightMost = 7,
		Bottom = 8,
		BottomMost = 9,
		Floating = 10,
		None = 11
	}
}
