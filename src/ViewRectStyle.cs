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
		BottomTabbed,

		// Side bands of boards, and bands where a new board goes between a board and the front
		Left3D,
		LeftBack3D,
		Right3D,
		RightBack3D,
		Top3D,
		TopBack3D,
		Bottom3D,
		BottomBack3D,
		MidXTop,
		MidXBottom,
		MidYLeft,
		MidYRight
	}  
}
