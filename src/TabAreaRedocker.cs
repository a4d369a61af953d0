/*
 * Drags one WindowTabArea. At mouse down it records whether the tab area is alone on its board; in
 * that case, while dragging, it refuses zones owned by the tab area or by its board. On release it
 * takes the tab area off its board. It then either hands it to the zone's owner or puts it on a
 * new floating board at the drop point.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace WindowStyles
{
    public class TabAreaRedocker : Redocker
    {
        protected bool m_RestrictedDrop;
        public TabAreaRedocker(DockingManager dm, WindowTabArea wta, Control dragCtrl)
            : base(dm, wta, dragCtrl)
        {
        }

        protected WindowTabArea TabArea
        {
            get { return (WindowTabArea)m_relatedWindow; }
        }

        protected override void MouseDownPreDrag(MouseEventArgs e)
        {
            // The flag is worked out again for each drag, because the board's tab area count can
            // change between drags.
            if (TabArea.ParentBoard.TabAreas.Count == 1)
                m_RestrictedDrop = true;
            else
                m_RestrictedDrop = false;
            base.MouseDownPreDrag(e);
        }


        protected override void Dragging(Point p)
        {
            DropZone dz = m_manager.DropZones.HitTest(p);

            // With the flag set, a zone owned by the tab area or its board only gets the plain
            // outline; with the flag clear, every zone that was found passes to the base.
            if ((dz != null) && ((dz.Owner != TabArea) && (dz.Owner != TabArea.ParentBoard) || !m_RestrictedDrop))
                base.Dragging(p);
            else
            {
                RedockerDropZone = null;
                DrawNullDraggingZone(p);
            }
        }

        protected override void DrawNullDraggingZone(Point p)
        {
            // Point.Empty means there is no outline. The old outline is erased and the new one is
            // drawn at p plus m_distance, sized to the tab area.
            if (m_prevPoint != Point.Empty)
                DrawHelper.Instance.ClearDrawDragRectangle(new Rectangle(
                    m_prevPoint.X + m_distance.X,
                    m_prevPoint.Y + m_distance.Y,
                    TabArea.Width, TabArea.Height), 3);

            if (p != Point.Empty)
                DrawHelper.Instance.DrawDragRectangle(new Rectangle(
                    p.X + m_distance.X,
                    p.Y + m_distance.Y,
                    TabArea.Width, TabArea.Height), 3);

            base.DrawNullDraggingZone(p);
        }

        protected override void DropDraggedObject(Point p)
        {
            base.DropDraggedObject(p);
            // The form is read before the drop, so layout resumes on the form that held the tab
            // area.
            Form f = TabArea.ParentForm; f.SuspendLayout();
            if (m_dropzone != null) DropTabArea();
            else DropTabArea2FloatingBoard(p);
            f.ResumeLayout(true);
        }

        protected void RemoveTabAreaFromBoard()
        {
            WindowBoard wb = TabArea.ParentBoard;
            if (wb != null) wb.TabAreas.Remove(TabArea);
        }

        protected void DropTabArea()
        {
            // Removal comes before DropObject, so the tab area is on no board when the target
            // receives it.
            if (m_dropzone.Owner != TabArea)
            {
                RemoveTabAreaFromBoard();
                IDropZoneTarget target = m_dropzone.Owner;
                if (target != null)
                    target.DropObject(m_dropzone, TabArea);
            }
        }

        protected void DropTabArea2FloatingBoard(Point dropPoint)
        {
            RemoveTabAreaFromBoard();
            WindowBoard wb = new WindowBoard(ManagedDockStyle.Floating);
            m_manager.Boards.Add(wb);
            // The cast relies on the floating board, once added to the manager, having a
            // FloatingBoard as its parent form.
            FloatingBoard fw = (FloatingBoard)wb.ParentForm;
            // The window uses the same offset as the outline, so it appears where the outline was
            // drawn. Its client size copies the tab area's size before the tab area is added.
            fw.Location = new Point(dropPoint.X + m_distance.X, dropPoint.Y + m_distance.Y);
            fw.ClientSize = new Size(TabArea.Width, TabArea.Height);
            fw.InnerBoard.TabAreas.Add(TabArea);
            fw.Show();
        }
    }
}
