/*
 * Computes the rectangles used for docking layout: strips along an edge for drop zones,
 * conversions between client and screen space, the client area not taken by docked children, and
 * preview rectangles for each ViewRectStyle. Coordinate carries one edge value plus a Valid flag,
 * and edge arrays always use slot 0 for top, 1 for left, 2 for bottom and 3 for right.
 * NonControlCoordinates fills slots from docked children, FullNonControlCoordinates fills the rest
 * from the client rectangle, and CoordinatesToRectangle turns the four edges into a Rectangle;
 * FullNonControlRectangle chains the three.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WindowStyles
{
	#region Structures
	public struct Coordinate 
	{
		/// <summary>
		/// Has Valid false and Value 0, so a slot seeded from it counts as unset until code stores
		/// a value and sets Valid.
		/// </summary>
		public static readonly Coordinate Empty;

		public bool		Valid;
		public int		Value;	
		public	bool	Front;	// Is the	value currently closet to the front of a collection
		public	bool	Back;	// Is the value currently closet to the back of a collection

		static Coordinate()
		{
			Empty = new Coordinate(false);
		}

		/// <summary>
		/// Any Coordinate built through this constructor is Valid.
		/// </summary>
		public Coordinate(int Value, bool Front, bool Back)
		{
			this.Value = Value;
			this.Front = Front;
			this.Back = Back;
			this.Valid = true;
		}

		private Coordinate(bool Valid)
		{
			this.Valid = Valid;
			this.Value = 0;
			this.Front = false;
			this.Back = false;
		}
	}
	#endregion

	public class RectHelper
	{
		#region Drop Zone 
		/// <summary>
		/// Same strip with no inward offset.
		/// </summary>
		public static Rectangle DropZoneRect(Rectangle rect, DockStyle zone, int indent )
		{
			return RectHelper.DropZoneRect(rect, zone, 0, indent);
		}

		/// <summary>
		/// Returns a strip `indent` thick against the chosen edge, moved inward by dzOffset.
		/// Example: rect (0,0,200,100), Right, offset 10, indent 20 gives X = 200-20-10 = 170,
		/// width 20, full height. Fill and None reach the final return and get rect unchanged.
		/// </summary>
		public static Rectangle DropZoneRect(Rectangle rect, DockStyle zone, int dzOffset, int indent )
		{                  
			switch (zone)
			{
				case DockStyle.Top:
					return new Rectangle(rect.X, rect.Y + dzOffset, rect.Width, indent);

				case DockStyle.Left:
					return new Rectangle(rect.X + dzOffset, rect.Y, indent, rect.Height);

				case DockStyle.Right:
					return new Rectangle(rect.Right - indent - dzOffset, rect.Y, indent, rect.Height);

				case DockStyle.Bottom:
					return new Rectangle(rect.X, rect.Bottom - indent - dzOffset, rect.Width, indent);
			}

			return rect;
		}
		#endregion

		#region Converting Coordinate Spaces
		public static Rectangle[] RectanglesToScreen(Control ctrlFrom, Rectangle[] rects)
		{
			// The clone supplies a result array of the same length, so the caller's array is left
			// as it was while each element is replaced.
			Rectangle[] copy = (Rectangle[])rects.Clone();

			for(int i=0; i<rects.Length; i++)
			{
				copy[i] = ctrlFrom.RectangleToScreen(rects[i]);
			}

			return copy;
		}

		/// <summary>
		/// Goes through screen space because the two controls may have unrelated parents.
		/// </summary>
		public static Rectangle ClientToClient(Control ctrlFrom, Rectangle rectFrom, Control ctrlTo)
		{
			// Convert from one controls client space to anothers
			Rectangle rectScreen = ctrlFrom.RectangleToScreen(rectFrom);
			return ctrlTo.RectangleToClient(rectScreen);
		}

		public static Point ClientToClient(Control ctrlFrom, Point pointFrom, Control ctrlTo)
		{
			// Convert from one controls client space to anothers
			Point pointScreen = ctrlFrom.PointToScreen(pointFrom);
			return ctrlTo.PointToClient(pointScreen);
		}
		#endregion

		#region Extracting desktop areas
		/// <summary>
		/// Walks children idFrom to idTo inclusive in ascending index order; for each edge the
		/// first docked child met sets the slot, Top giving its Bottom, Left its Right, Bottom its
		/// Top and Right its Left. Fill and None children are ignored. Example: child 0 docked Top
		/// with Bottom 30, then child 1 docked Top with Bottom 60, leaves slot 0 at 30. The loop
		/// ends early once all four slots are set.
		/// </summary>
		public static Coordinate[] NonControlCoordinates(Control.ControlCollection ctrlCol, int idFrom, int idTo)
		{
			// Subtract rectangle space occupied by controls in idFrom>=Index>=idTo [backwards loop]
			Coordinate[] coordsOut = new Coordinate[]{Coordinate.Empty, Coordinate.Empty, Coordinate.Empty, Coordinate.Empty};

			// Index through controls in collection
			for(int i=idFrom; i<=idTo; i++)
			{
				Control target = ctrlCol[i];

				switch(target.Dock)
				{
					case DockStyle.Top:
						// Only use value that is closer to the front
						if (!coordsOut[0].Valid)
						{
							coordsOut[0].Value = target.Bottom;
							coordsOut[0].Valid = true;
						}
						break;
					case DockStyle.Left:
						// Only use value that is closer to the front
						if (!coordsOut[1].Valid)
						{
							coordsOut[1].Value = target.Right;
							coordsOut[1].Valid = true;
						}
						break;
					case DockStyle.Bottom:
						// Only use value that is closer to the front
						if (!coordsOut[2].Valid)
						{
							coordsOut[2].Value = target.Top;
							coordsOut[2].Valid = true;
						}
						break;
					case DockStyle.Right:
						// Only use value that is closer to the front
						if (!coordsOut[3].Valid)
						{
							coordsOut[3].Value = target.Left;
							coordsOut[3].Valid = true;
						}
						break;
				}

				// Have we all of our sizes? When all are not empty
				if (coordsOut[0].Valid && coordsOut[1].Valid && 
					coordsOut[2].Valid && coordsOut[3].Valid)
					break;
			}

			return coordsOut;
		}

		/// <summary>
		/// Any edge that no docked child claimed falls back to the matching client rectangle edge,
		/// so every returned slot is Valid.
		/// </summary>
		public static Coordinate[] FullNonControlCoordinates(Control ctrl, int idFrom, int idTo)
		{
			// Get the reduce clear area coordinates
			Coordinate[] coords = NonControlCoordinates(ctrl.Controls, idFrom, idTo);

			// Top
			if (!coords[0].Valid)
			{
				coords[0].Value = ctrl.ClientRectangle.Top;
				coords[0].Valid = true;
			}

			// Left
			if (!coords[1].Valid)
			{
				coords[1].Value = ctrl.ClientRectangle.Left;
				coords[1].Valid = true;
			}

			// Bottom
			if (!coords[2].Valid)
			{
				coords[2].Value = ctrl.ClientRectangle.Bottom;
				coords[2].Valid = true;
			}

			// Right
			if (!coords[3].Valid)
			{
				coords[3].Value = ctrl.ClientRectangle.Right;
				coords[3].Valid = true;
			}

			return coords;
		}

		/// <summary>
		/// Slot 1 gives X, slot 0 gives Y, and width and height are right minus left and bottom
		/// minus top; Valid flags are not checked. Example: top 30, left 40, bottom 200, right 300
		/// gives (40, 30, 260, 170).
		/// </summary>
		public static Rectangle CoordinatesToRectangle(Coordinate[] inCoords)
		{
			if (inCoords.Length != 4)
				throw new ArgumentException("Array must have lenght equal 4","inCoords");

			return new Rectangle(inCoords[1].Value,
							inCoords[0].Value,
							inCoords[3].Value - inCoords[1].Value,
							inCoords[2].Value - inCoords[0].Value);
		}

		public static Rectangle FullNonControlRectangle(Control ctrl, int idFrom, int idTo)
		{
			// Get the reduce clear area coordinates
			Coordinate[] coords = RectHelper.FullNonControlCoordinates(ctrl, idFrom, idTo);

			// Convert to rectangle
			return RectHelper.CoordinatesToRectangle(coords);
		}
		#endregion

		#region Drop Zone Mouse Selection
		/// <summary>
		/// Uses 150 as the strip thickness.
		/// </summary>
		public static Rectangle[] ViewRectsFromStyle(Rectangle dzRect, ViewRectStyle vrs)
		{
			// Default indent value
			return ViewRectsFromStyle(dzRect, vrs, 150);
		}

		/// <summary>
		/// Starts as a one-element array holding Rectangle.Empty, which is what an unmatched style
		/// returns. Most styles take a strip `indent` thick along one edge of dzRect, and the PO
		/// and NO variants shift that strip 3 pixels one way or the other.
		/// </summary>
		public static Rectangle[] ViewRectsFromStyle(Rectangle dzRect, ViewRectStyle vrs, int indent)
		{
			Rectangle[] rects = new Rectangle[]{Rectangle.Empty};

			switch(vrs)
			{
				case ViewRectStyle.Bottom:
				case ViewRectStyle.MidXBottom:
				case ViewRectStyle.Top3D:
				case ViewRectStyle.TopBack3D:
				{
					rects[0] = new Rectangle(dzRect.X,
						dzRect.Y,
						dzRect.Width,
						indent);
				}
				break;
				// Returns four rectangles: the top strip, a 45 by 25 tab placed 9 pixels in and
				// overlapping the strip's bottom by 3 pixels, and 3 by 3 squares at the tab's two
				// top corners. With dzRect at (0,0) and indent 150 the tab sits at (9,147).
				case ViewRectStyle.BottomTabbed:
				{
					Rectangle appRect = new Rectangle(dzRect.X,
						dzRect.Y,
						dzRect.Width,
						indent);

					Rectangle tabRect = new Rectangle(appRect.X+9,
						appRect.Bottom - 3,
						45,
						25);

					rects = new Rectangle[]{appRect, tabRect, 
											   new Rectangle(tabRect.X, tabRect.Y, 3, 3),
											   new Rectangle(tabRect.Right - 3, tabRect.Y, 3, 3)};
				}
				break;
				case ViewRectStyle.BottomPO:
				{
					rects[0] = new Rectangle(dzRect.X,
						dzRect.Y+3,
						dzRect.Width,
						indent);
				}
				break;
				case ViewRectStyle.BottomNO:
				{
					rects[0] = new Rectangle(dzRect.X,
						dzRect.Y-3,
						dzRect.Width,
						indent);
				}
				break;
				case ViewRectStyle.Top:
				case ViewRectStyle.MidXTop:
				case ViewRectStyle.Bottom3D:
				case ViewRectStyle.BottomBack3D:
				{
					rects[0] = new Rectangle(dzRect.X,
						dzRect.Bottom - indent,
						dzRect.Width,
						indent);
				}
				break;
				case ViewRectStyle.TopPO:
				{
					rects[0] = new Rectangle(dzRect.X,
						dzRect.Bottom - indent-3,
						dzRect.Width,
						indent);
				}
				break;
				case ViewRectStyle.TopNO:
				{
					rects[0] = new Rectangle(dzRect.X,
						dzRect.Bottom - indent+3,
						dzRect.Width,
						indent);
				}
				break;
				case ViewRectStyle.Left:
				case ViewRectStyle.MidYLeft:
				case ViewRectStyle.Right3D:
				case ViewRectStyle.RightBack3D:
				{
					rects[0] = new Rectangle(dzRect.Right - indent,
						dzRect.Y,
						indent,
						dzRect.Height);
				}
				break;
				case ViewRectStyle.LeftPO:
				{
					rects[0] = new Rectangle(dzRect.Right - indent-3,
						dzRect.Y,
						indent,
						dzRect.Height);
				}
				break;
				case ViewRectStyle.LeftNO:
				{
					rects[0] = new Rectangle(dzRect.Right - indent+3,
						dzRect.Y,
						indent,
						dzRect.Height);
				}
				break;
				case ViewRectStyle.Right:
				case ViewRectStyle.MidYRight:
				case ViewRectStyle.Left3D:
				case ViewRectStyle.LeftBack3D:
				{
					rects[0] = new Rectangle(dzRect.X,
						dzRect.Y,
						indent,
						dzRect.Height);
				}
				break;
				case ViewRectStyle.RightPO:
				{
					rects[0] = new Rectangle(dzRect.X+3,
						dzRect.Y,
						indent,
						dzRect.Height);
				}
				break;
				case ViewRectStyle.RightNO:
				{
					rects[0] = new Rectangle(dzRect.X-3,
						dzRect.Y,
						indent,
						dzRect.Height);
				}
				break;
				// Centres a strip `indent` wide over dzRect horizontally. Example: X 100, Width
				// 40, indent 150 gives X = 100 - (75 - 20) = 45, spanning 45 to 195 around centre
				// 120; integer division can drop a pixel for odd sizes.
				case ViewRectStyle.MidX:
				{
					rects[0] = new Rectangle(dzRect.X-((indent/2)-(dzRect.Width/2)),
						dzRect.Y,
						indent,
						dzRect.Height);
				}
				break;
				// The vertical counterpart of MidX, centring a strip `indent` tall over dzRect.
				case ViewRectStyle.MidY:
				{
					rects[0] = new Rectangle(dzRect.X,
						dzRect.Y-((indent/2)-(dzRect.Height/2)),
						dzRect.Width,
						indent);
				}
				break;
			}

			return rects;
		}
		#endregion
	}
}
