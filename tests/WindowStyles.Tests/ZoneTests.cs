/*
 * Each test builds a docking layout on the Ui thread, makes the manager create its drop zones, and
 * checks the zones it made, which zone a screen point hits, and where a drop puts the dropped
 * object. The first four tests call the zone and drop interfaces directly. The last one drives
 * real pointer drags through xdotool and checks that refused targets leave the layout unchanged.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WindowStyles;
using Xunit;

namespace WindowStyles.Tests
{
    public class ZoneTests
    {
        /// <summary>
        /// One Left board with tab areas [a] and [b], another with [c].
        /// </summary>
        static WindowArea[] TwoBoards(Ui ui)
        {
            WindowArea a = ui.Show("a"), b = ui.Show("b"), c = ui.Show("c");
            // Stack adds b's new tab area after a's on a's board, so c's board is left alone.
            ui.Stack(a, b);
            return new[] { a, b, c };
        }

        [Fact]
        public void CreateDropZonesMakesTheZonesOfEveryPlace()
        {
            Ui.Run(ui =>
            {
                WindowArea[] w = TwoBoards(ui);
                ((IDropZone)ui.Manager).CreateDropZones(w[2].ParentTabArea);
                DropZone[] zones = ui.Manager.DropZones.Cast<DropZone>().ToArray();

                // These counts hold for the two-board layout from TwoBoards; adding a board or tab
                // area changes them.
                Assert.Equal(8, zones.OfType<BoardDropZone>().Count());
                Assert.Equal(8, zones.OfType<AreaDropZone>().Count());
                Assert.Equal(3, zones.OfType<TabAreaDropZone>().Count());
                Assert.Single(zones.OfType<SplitterDropZone>());
                // Half of the eight board zones target Back.
                Assert.Equal(4, zones.OfType<BoardDropZone>().Count(dz => dz.TargetZone == TargetZoneInfo.Back));

                // A lone tab area is no target for itself, so it gets no indicator; another one is
                Assert.Equal(7, zones.OfType<WidgetDropZone>().Count());
                Assert.DoesNotContain(zones.OfType<WidgetDropZone>(), dz => dz.Owner == w[2].ParentTabArea);
                // The indicator over a's tab area maps its centre to a tab area zone, its bottom
                // to a splitter zone and its left to a BackSide zone.
                WidgetDropZone other = zones.OfType<WidgetDropZone>().Single(dz => dz.Owner == w[0].ParentTabArea);
                Assert.IsType<TabAreaDropZone>(other.Center);
                Assert.IsType<SplitterDropZone>(other.Bottom);
                Assert.Equal(TargetZoneInfo.BackSide, other.Left.TargetZone);
                // The last indicator zone is as large as the form's client area.
                Assert.Equal(ui.Form.ClientRectangle.Size, zones.OfType<WidgetDropZone>().Last().Rect.Size);
            });
        }

        [Fact]
        public void HitTestPrefersIndicatorSidesThenZoneRectangles()
        {
            Ui.Run(ui =>
            {
                WindowArea[] w = TwoBoards(ui);
                ((IDropZone)ui.Manager).CreateDropZones(w[2].ParentTabArea);
                DropZoneCollection zones = ui.Manager.DropZones;
                WidgetDropZone other = zones.Cast<DropZone>().OfType<WidgetDropZone>().Single(dz => dz.Owner == w[0].ParentTabArea);
                TabAreaDropZone caption = zones.Cast<DropZone>().OfType<TabAreaDropZone>().Single(dz => dz.Owner == w[0].ParentTabArea);

                Point mid = Ui.Center(w[0].ParentTabArea);
                // A point 30 pixels left of the centre lies inside a's tab area too, yet the
                // indicator's Left side wins, so indicator sides are checked before zone
                // rectangles.
                Assert.Same(other.Left, zones.HitTest(new Point(mid.X - 30, mid.Y)));
                Assert.Same(other.Center, zones.HitTest(mid));
                Rectangle r = caption.ScreenRect;
                // The caption zone's own centre hits that caption zone.
                Assert.Same(caption, zones.HitTest(new Point(r.X + r.Width / 2, r.Y + r.Height / 2)));
                // The own tab area's centre lies in no zone
                Assert.Null(zones.HitTest(Ui.Center(w[2].ParentTabArea)));
                // A point well outside the form lies in no zone.
                Assert.Null(zones.HitTest(new Point(ui.Form.Right + 300, ui.Form.Bottom + 100)));
                ui.Manager.DropZones.Clear();
            });
        }

        [Fact]
        public void BoardDropsPlaceTheAreaByTargetZone()
        {
            Ui.Run(ui =>
            {
                WindowArea[] w = TwoBoards(ui);
                WindowBoard board = w[0].ParentBoard;
                ((IDropZone)ui.Manager).CreateDropZones(null);
                DropZone[] zones = ui.Manager.DropZones.Cast<DropZone>().Where(dz => dz.Owner == board && !(dz is WidgetDropZone)).ToArray();

                // The five new areas are added but not shown, then dropped one per zone kind.
                WindowArea[] more = Enumerable.Range(0, 5).Select(i => ui.Manager.AddArea("n" + i, "n" + i, new TextBox())).ToArray();
                IDropZoneTarget target = board;
                target.DropObject(zones.First(dz => dz.TargetZone == TargetZoneInfo.Front), more[0]);
                target.DropObject(zones.First(dz => dz.TargetZone == TargetZoneInfo.Back), more[1]);
                target.DropObject(zones.OfType<SplitterDropZone>().Single(), more[2]);
                target.DropObject(zones.First(dz => dz.TargetZone == TargetZoneInfo.FrontSide), more[3]);
                target.DropObject(zones.First(dz => dz.TargetZone == TargetZoneInfo.BackSide), more[4]);

                // Trace from [a b]: Front puts n0 first, giving n0 a b. Back puts n1 last, giving
                // n0 a b n1. The splitter puts n2 between a and b, giving n0 a n2 b n1. FrontSide
                // and BackSide make new boards instead of tab areas.
                Assert.Equal("n0 a n2 b n1", string.Join(" ", board.TabAreas.Cast<WindowTabArea>().Select(t => t.Areas[0].AreaId)));
                int at = ui.Manager.Boards.IndexOf(board);
                // BackSide places its new board just before this one in Boards, and FrontSide
                // places it just after.
                Assert.Same(more[4].ParentBoard, ui.Manager.Boards[at - 1]);
                Assert.Same(more[3].ParentBoard, ui.Manager.Boards[at + 1]);
                // The new side board takes the Left dock of the board it was dropped beside.
                Assert.Equal(DockStyle.Left, more[3].ParentBoard.Dock);
            });
        }

        [Fact]
        public void TabAreaAndManagerDropsTakeWholeWindows()
        {
            Ui.Run(ui =>
            {
                WindowArea[] w = TwoBoards(ui);
                WindowBoard board = w[0].ParentBoard;
                WindowTabArea wtc = w[2].ParentTabArea;

                // A tab area takes every area of a dropped board
                board.TabAreas.Remove(w[1].ParentTabArea);
                ((IDropZoneTarget)wtc).DropObject(null, w[1].ParentTabArea);
                // c keeps its place and b's area is added after it.
                Assert.Equal("c b", string.Join(" ", wtc.Areas.Cast<WindowArea>().Select(wa => wa.AreaId)));

                // The manager makes a new board for a dropped board's tab areas, outermost for Back
                ((IDropZoneTarget)ui.Manager).DropObject(DockingTests.MostZone(ui, ManagedDockStyle.Bottom), wtc.ParentBoard);
                Assert.Equal(DockStyle.Bottom, wtc.ParentBoard.Dock);
                // Index 0 is the outermost board.
                Assert.Same(wtc.ParentBoard, ui.Manager.Boards[0]);
            });
        }

        [Fact]
        public void RefusedZonesAndPlainClicksChangeNothingInPlace()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                WindowBoard board = b.ParentBoard;

                // A press with no drag
                ui.Xdo("mousemove " + Ui.TopOf(b).X + " " + Ui.TopOf(b).Y + " click 1");
                // A plain click leaves b on its board.
                Assert.Same(board, b.ParentBoard);

                // A lone tab area is refused by its own board's edge and floats instead
                Point edge = board.PointToScreen(new Point(board.Width / 2, 1));
                ui.Drag(Ui.TopOf(b), edge);
                FloatingBoard fb = Assert.IsType<FloatingBoard>(b.ParentForm);

                // A floating board is refused by its own caption zone and just moves
                Point from = new Point(fb.Left + 40, fb.Top + 8);
                Point location = fb.Location;
                ui.Drag(from, Ui.TopOf(b, 40, 40));
                Assert.Same(fb, b.ParentForm);
                // The new location shows the window was moved rather than docked.
                Assert.NotEqual(location, fb.Location);
            });
        }
    }
}
