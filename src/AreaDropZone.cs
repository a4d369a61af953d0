using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Zone over part of a window, with rect in that window's client coordinates.
    /// </summary>
    public class AreaDropZone : DropZone
    {
        public AreaDropZone(Window owner, Form form, Rectangle rect, ViewRectStyle vrs)
            : base((IDropZoneTarget)owner, owner, owner, rect, vrs)
        {
        }
    }
}
