using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Drags a window to a new place. A press and then a move past the system's drag size starts
    /// the drag; the zone under the pointer shows its hint, or else an outline follows the
    /// pointer; the release drops. Mouse events come in the client coordinates of the dragged
    /// control; the drag itself works in screen points.
    /// </summary>
    public class Redocker : IDisposable
    {
        protected DockingManager m_manager;
        protected Window m_relatedWindow;
        protected Control m_dragCtrl;
        /// <summary>
        /// From the pointer to the top-left corner of the dragged control.
        /// </summary>
        protected Point m_distance;
        /// <summary>
        /// Where the outline was last drawn from, or Point.Empty.
        /// </summary>
        protected Point m_prevPoint = Point.Empty;
        protected DropZone m_dropzone;
        protected Point m_downPoint;
        protected bool m_mouseDown;
        protected bool m_dragging;

        public event EventHandler DraggingStarted;

        public Redocker(DockingManager dm, Window relatedWindow, Control dragCtrl)
        {
            m_manager = dm;
            m_relatedWindow = relatedWindow;
            m_dragCtrl = dragCtrl;
        }

        public virtual void Dispose()
        {
            QuitDraggingMode();
        }

        /// <summary>
        /// Setting a zone shows its hint in place of the outline.
        /// </summary>
        public DropZone RedockerDropZone
        {
            get { return m_dropzone; }
            set
            {
                m_dropzone = value;
                if (m_dropzone != null)
                {
                    m_prevPoint = Point.Empty;
                    DrawHelper.Instance.DrawDragRectangles(m_dropzone.HintRects, 3);
                }
            }
        }

        public void UpdateRelatedWindow(Window wnd)
        {
            m_relatedWindow = wnd;
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            // The second press of a double click starts no drag
            if ((e.Button == MouseButtons.Left) && (e.Clicks < 2) && (m_manager != null) && (m_relatedWindow != null))
            {
                m_mouseDown = true;
                m_dragging = false;
                m_downPoint = new Point(e.X, e.Y);
                MouseDownPreDrag(e);
            }
        }

        /// <summary>
        /// Measures the distance from the pointer to the dragged control's top-left corner, which
        /// for a form is its own location.
        /// </summary>
        protected virtual void MouseDownPreDrag(MouseEventArgs e)
        {
            Point screen = m_dragCtrl.PointToScreen(m_downPoint);
            Point corner = (m_dragCtrl.Parent == null) ? m_dragCtrl.Location : m_dragCtrl.Parent.PointToScreen(m_dragCtrl.Location);
            m_distance = new Point(corner.X - screen.X, corner.Y - screen.Y);
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
            if (!m_mouseDown)
                return;

            if (!m_dragging)
            {
                // Small moves after the press are not a drag yet
                Size ds = SystemInformation.DragSize;
                Rectangle still = new Rectangle(m_downPoint.X - ds.Width / 2, m_downPoint.Y - ds.Height / 2, ds.Width, ds.Height);
                if (still.Contains(e.X, e.Y))
                    return;

                m_dragging = true;
                OnDraggingStarted(EventArgs.Empty);

                // Zones are made once, for the window being dragged
                ((IDropZone)m_manager).CreateDropZones(m_relatedWindow);
            }

            Dragging(m_dragCtrl.PointToScreen(new Point(e.X, e.Y)));
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
            if (m_dragging)
            {
                Point p = m_dragCtrl.PointToScreen(new Point(e.X, e.Y));
                m_mouseDown = false;
                m_dragging = false;
                DropDraggedObject(p);
            }

            // A press with no drag changes nothing
            QuitDraggingMode();
        }

        protected virtual void OnDraggingStarted(EventArgs e)
        {
            if (DraggingStarted != null)
                DraggingStarted(this, e);
        }

        protected virtual void Dragging(Point p)
        {
            RedockerDropZone = m_manager.DropZones.HitTest(p);
            if (m_dropzone == null)
                DrawNullDraggingZone(p);
        }

        /// <summary>
        /// Subclasses draw the outline at p and then call this to remember p.
        /// </summary>
        protected virtual void DrawNullDraggingZone(Point p)
        {
            m_prevPoint = p;
        }

        /// <summary>
        /// Takes the visuals away; subclasses then drop onto m_dropzone or float at p.
        /// </summary>
        protected virtual void DropDraggedObject(Point p)
        {
            HideDragVisuals();
        }

        public void QuitDraggingMode()
        {
            if (m_dragging || (m_dropzone != null) || (m_prevPoint != Point.Empty))
                HideDragVisuals();

            m_mouseDown = false;
            m_dragging = false;
            m_dropzone = null;
            m_prevPoint = Point.Empty;
        }

        private void HideDragVisuals()
        {
            DrawHelper.Instance.ClearDrawDragRectangle(Rectangle.Empty, 3);
            DropZoneCollection.HideDropTools(new List<DockStyle>());
        }
    }
}
