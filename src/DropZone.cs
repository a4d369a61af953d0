using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// A place a dragged window can be dropped. Rect is kept in the client coordinates of the
    /// manager's form, whichever window it was measured on.
    /// </summary>
    public abstract class DropZone
    {
        protected IDropZoneTarget m_owner;
        protected Control m_ctrl;
        protected Form m_form;
        protected Rectangle m_rect;
        protected ViewRectStyle m_viewRectStyle;
        protected TargetZoneInfo m_targetZone = TargetZoneInfo.None;
        protected ManagedDockStyle m_style = ManagedDockStyle.None;

        /// <summary>
        /// rect is in the client coordinates of measuredOn.
        /// </summary>
        protected DropZone(IDropZoneTarget owner, Control ctrl, Control measuredOn, Rectangle rect, ViewRectStyle vrs)
        {
            m_owner = owner;
            m_ctrl = ctrl;
            m_viewRectStyle = vrs;

            DockingManager dm = owner as DockingManager;
            if (dm == null)
                dm = ((Window)owner).Manager;
            m_form = dm.ParentForm;
            m_rect = m_form.RectangleToClient(measuredOn.RectangleToScreen(rect));
        }

        public IDropZoneTarget Owner
        {
            get { return m_owner; }
        }

        public Control Ctrl
        {
            get { return m_ctrl; }
        }

        public Rectangle Rect
        {
            get { return m_rect; }
        }

        public TargetZoneInfo TargetZone
        {
            get { return m_targetZone; }
            set { m_targetZone = value; }
        }

        public ManagedDockStyle Style
        {
            get { return m_style; }
        }

        public Rectangle ScreenRect
        {
            get { return m_form.RectangleToScreen(m_rect); }
        }

        /// <summary>
        /// The rectangles, on the screen, that show where a drop here would go.
        /// </summary>
        public virtual Rectangle[] HintRects
        {
            get { return RectHelper.ViewRectsFromStyle(ScreenRect, m_viewRectStyle); }
        }

        /// <summary>
        /// Takes a screen point. Plain zones answer drop hits by their rectangle.
        /// </summary>
        public virtual DropZone HitTest(Point pt, HitTestParams htp)
        {
            if ((htp == HitTestParams.Drop) && ScreenRect.Contains(pt))
                return this;
            return null;
        }
    }
}
