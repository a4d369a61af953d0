using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Zone at a form edge where a drop makes a new board of the given style.
    /// </summary>
    public class BoardDropZone : DropZone
    {
        public BoardDropZone(DockingManager dm, ManagedDockStyle mds, Control ctrl, Rectangle rect, ViewRectStyle vrs)
            : base(dm, ctrl, ctrl, rect, vrs)
        {
            m_style = mds;
        }
    }
}
