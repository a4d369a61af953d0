/*
 * Drags a whole WindowBoard. While the mouse moves, only drop zones outside the dragged board
 * reach the base Redocker, and for any other point this class draws its own board-sized outline.
 * On release the board goes to the zone's owner, or, with no zone, the floating window that hosts
 * the board is moved.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WindowStyles
{
    public class BoardRedocker : Redocker
    {
        public BoardRedocker(DockingManager dm, WindowBoard wb, Control dragCtrl)
            : base(dm, wb, dragCtrl)
        {
        }

        protected WindowBoard Board
        {
            get { return (WindowBoard)m_relatedWindow; }
        }

        protected override void Dragging(Point p)
        {
            DropZone dz = m_manager.DropZones.HitTest(p);
            // A zone is refused when the board itself owns it, or when it is a tab area zone whose
            // tab area sits on this board, so a board cannot be dropped into itself.
            if ((dz != null) && (dz.Owner != Board) &&
                ((!(dz is TabAreaDropZone)) || (((WindowTabArea)dz.Owner).ParentBoard != Board)))
                base.Dragging(p);
            else
            {
                RedockerDropZone = null;
                DrawNullDraggingZone(p);
            }
        }

        protected override void DrawNullDraggingZone(Point p)
        {
            // Point.Empty means there is no outline at that point. The old outline is erased at
            // the previous point and the new one is drawn at p shifted by m_distance, so p
            // (100,50) with distance (-10,-5) gives a rectangle at (90,45).
            if (m_prevPoint != Point.Empty)
                DrawHelper.Instance.ClearDrawDragRectangle(new Rectangle(
                    m_prevPoint.X + m_distance.X,
                    m_prevPoint.Y + m_distance.Y,
                    Board.Width, Board.Height), 3);

            if (p != Point.Empty)
                DrawHelper.Instance.DrawDragRectangle(new Rectangle(
                    p.X + m_distance.X,
                    p.Y + m_distance.Y,
                    Board.Width, Board.Height), 3);

            base.DrawNullDraggingZone(p);
        }

        protected override void DropDraggedObject(Point p)
        {
            base.DropDraggedObject(p);
            // The form is read before the drop, so layout resumes on the form that held the board.
            Form f = Board.ParentForm; f.SuspendLayout();
            if (m_dropzone != null) DropBoard();
            else DropBoard2FloatingBoard(p);
            f.ResumeLayout(true);
        }

        protected void DropBoard()
        {
            // Repeats the own-tab-area check from Dragging, since the drop zone is tested again
            // here at release.
            if ((!(m_dropzone.Owner is WindowTabArea)) || (((WindowTabArea)m_dropzone.Owner).ParentBoard != Board))
            {
                IDropZoneTarget target = m_dropzone.Owner;
                if (target != null)
                    target.DropObject(m_dropzone, Board);
                Board.TabAreas.Clear();
            }
        }

        protected void DropBoard2FloatingBoard(Point dropPoint)
        {
            // Only a FloatingBoard drag control is moved; for any other control a drop outside
            // every zone changes nothing.
            FloatingBoard fw = m_dragCtrl as FloatingBoard;
            if (fw != null)
            {
                // Passing Point.Empty only erases the last outline. The window then moves to the
                // same offset that the outline used.
                DrawNullDraggingZone(Point.Empty);
                fw.Location = new Point(dropPoint.X + m_distance.X, dropPoint.Y + m_distance.Y);
            }
        }
    }
}
