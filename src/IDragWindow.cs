/*
 * Contract for a window that exposes the rectangle to drag when it is moved in inactive mode.
 */
using System.Drawing;

namespace WindowStyles
{
	public interface IDragWindow
	{
		Rectangle InactiveDragRect {get;}
	}
}
