namespace WindowStyles
{
	public enum ViewRectStyle
	{
		// In Widths
		Left,
		LeftPO,
		LeftNO,
		Right,
		RightPO,
		RightNO,
		MidX,

		// In Heights
		MidY,
		Top,
		TopPO,
		TopNO,
		Bottom,
		BottomPO,
		BottomNO,
		BottomTabbed
	}  
}
