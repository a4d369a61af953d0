/*
 * Moves one tab of a tab area by dragging it. While dragging, zones owned by the area's own tab
 * area count as no zone, so an outline the size of the dragged control follows the pointer. On
 * release the area leaves its tab area and goes to the zone's owner. With no zone, it is put alone
 * in a new floating board where the outline was.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// Drags one area, the selected tab of a tab area, to a new place.
    /// </summary>
    public class AreaRedocker : Redocker
    {
        public AreaRedocker(DockingManager dm, WindowArea wa, Control dragCtrl)
            : base(dm, wa, dragCtrl)
        {
        }

        protected WindowArea Area
        {
            get { return (WindowArea)m_relatedWindow; }
        }

        /// <summary>
        /// Zones of the area's own tab area are refused: the area is there already.
        /// </summary>
        protected override void Dragging(Point p)
        {
            // Hit-testing also shows or hides the dock indicators, so it runs even when the zone
            // is then refused.
            DropZone dz = m_manager.DropZones.HitTest(p);
            if ((dz != null) && (dz.Owner != Area.ParentTabArea))
                base.Dragging(p);
            else
            {
                // With no zone, a release floats the area.
                RedockerDropZone = null;
                DrawNullDraggingZone(p);
            }
        }

        protected override void DrawNullDraggingZone(Point p)
        {
            // The outline's corner is the pointer plus m_distance: pointer (500,300) with distance
            // (-20,-10) draws at (480,290).
            if (p != Point.Empty)
                DrawHelper.Instance.DrawDragRectangle(new Rectangle(
                    p.X + m_distance.X,
                    p.Y + m_distance.Y,
                    m_dragCtrl.Width, m_dragCtrl.Height), 3);

            base.DrawNullDraggingZone(p);
        }

        protected override void DropDraggedObject(Point p)
        {
            base.DropDraggedObject(p);
            Form f = Area.ParentForm; f.SuspendLayout();
            // Taken before the area is removed, and used as the floating window's client size.
            Size size = m_dragCtrl.Size;
            if (m_dropzone != null) DropArea();
            else DropArea2FloatingBoard(p, size);
            f.ResumeLayout(true);
        }

        /// <summary>
        /// The area leaves its tab area before the target receives it.
        /// </summary>
        protected void DropArea()
        {
            // A drop on its own tab area does nothing, and the area stays where it was.
            if (m_dropzone.Owner != Area.ParentTabArea)
            {
                Area.ParentTabArea.Areas.Remove(Area);
                IDropZoneTarget target = m_dropzone.Owner;
                if (target != null)
                    target.DropObject(m_dropzone, Area);
            }
        }

        protected void DropArea2FloatingBoard(Point dropPoint, Size size)
        {
            Area.ParentTabArea.Areas.Remove(Area);
            WindowBoard wb = new WindowBoard(ManagedDockStyle.Floating);
            m_manager.Boards.Add(wb);
            FloatingBoard fw = (FloatingBoard)wb.ParentForm;
            // Uses the same offset as the outline, so the window opens where the outline was last
            // drawn.
            fw.Location = new Point(dropPoint.X + m_distance.X, dropPoint.Y + m_distance.Y);
            fw.ClientSize = size;
            WindowTabArea wta = new WindowTabArea();
            fw.InnerBoard.TabAreas.Add(wta);
            wta.Areas.Add(Area);
            fw.Show();
        }
    }
}
