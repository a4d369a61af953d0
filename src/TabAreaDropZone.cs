using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Zone over a tab area's caption; a drop there joins the tab area as tabs.
    /// </summary>
    public class TabAreaDropZone : DropZone
    {
        public TabAreaDropZone(WindowTabArea owner, Form form, Rectangle rect)
            : base(owner, owner, owner, rect, ViewRectStyle.BottomTabbed)
        {
        }

        /// <summary>
        /// The whole tab area, with a tab below it.
        /// </summary>
        public override Rectangle[] HintRects
        {
            get
            {
                Control ctrl = (Control)m_owner;
                Rectangle r = ctrl.RectangleToScreen(ctrl.ClientRectangle);
                return RectHelper.ViewRectsFromStyle(r, m_viewRectStyle, r.Height - 22);
            }
        }
    }
}
