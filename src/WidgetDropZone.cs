using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Shows a drop indicator over its rectangle: the compass for DockStyle.None, a side
    /// indicator otherwise. A hit on one of its sides answers with the zone for that side.
    /// </summary>
    public class WidgetDropZone : DropZone
    {
        protected DockStyle m_dockStyle;
        protected DropZone m_left;
        protected DropZone m_right;
        protected DropZone m_top;
        protected DropZone m_bottom;
        protected DropZone m_center;

        public WidgetDropZone(IDropZoneTarget owner, Control ctrl, Form form, DockStyle ds, Rectangle rect,
            DropZone left, DropZone right, DropZone top, DropZone bottom, DropZone center)
            : base(owner, ctrl, ctrl, rect, ViewRectStyle.MidX)
        {
            m_dockStyle = ds;
            m_left = left;
            m_right = right;
            m_top = top;
            m_bottom = bottom;
            m_center = center;
        }

        public DockStyle DockStyle
        {
            get { return m_dockStyle; }
        }

        public DropZone Left
        {
            get { return m_left; }
        }

        public DropZone Right
        {
            get { return m_right; }
        }

        public DropZone Top
        {
            get { return m_top; }
        }

        public DropZone Bottom
        {
            get { return m_bottom; }
        }

        public DropZone Center
        {
            get { return m_center; }
        }

        /// <summary>
        /// Widget hits only: the indicator is placed over the rectangle and asked which side is
        /// under the point. A greyed side has no zone and so no hit.
        /// </summary>
        public override DropZone HitTest(Point pt, HitTestParams htp)
        {
            if (htp != HitTestParams.Widget)
                return null;

            DrawHelper.Instance.DrawDropTool(this, ScreenRect, m_dockStyle);

            switch (DrawHelper.Instance.DropToolHitTest(this, pt, m_dockStyle))
            {
                case DockStyle.Left:
                    return m_left;
                case DockStyle.Right:
                    return m_right;
                case DockStyle.Top:
                    return m_top;
                case DockStyle.Bottom:
                    return m_bottom;
                case DockStyle.Fill:
                    return m_center;
                default:
                    return null;
            }
        }
    }
}
