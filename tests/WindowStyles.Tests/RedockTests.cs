/*
 * Drives real mouse drags and double clicks over a shown form to check redocking. Drops on a
 * compass centre join a tab area, compass arms create boards or insert tab areas above or below,
 * and side indicators dock at the outermost edge. Releases away from any zone float a
 * FloatingBoard, and double clicks float and dock back. Offset shifts a screen point so a drop
 * lands on a compass arm instead of its centre. Pixel samples one screen pixel for the drop-zone
 * drawing test.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComCtrlsNet;
using WindowStyles;
using Xunit;

namespace WindowStyles.Tests
{
    public class RedockTests
    {
        static Point Offset(Point p, int dx, int dy)
        {
            return new Point(p.X + dx, p.Y + dy);
        }

        [Fact]
        public void DraggingATitleOntoTheCompassCentreJoinsTheTabArea()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");

                // Dropping b's title on the middle of a's tab area merges b into it and leaves one
                // board.
                ui.Drag(Ui.TopOf(b), Ui.Center(a.ParentTabArea));

                Assert.Same(a.ParentTabArea, b.ParentTabArea);
                Assert.Single(ui.Manager.Boards);
                Assert.True(b.IsVisible);
            });
        }

        [Fact]
        public void DraggingATabMovesThatAreaToANewBoardThroughTheFrontCompass()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                Ui.Join(a, b);
                TabControlContainer tabs = Ui.Tabs(a.ParentTabArea);

                // The front area's compass: its right arm docks a new board on the right
                ui.Drag(Ui.TopOf(tabs, 50), Offset(Ui.Center(ui.Front), 30, 0));

                Assert.Equal(2, ui.Manager.Boards.Count);
                Assert.Equal(DockStyle.Right, b.ParentBoard.Dock);
                Assert.Same(a, a.ParentTabArea.Areas.Cast<WindowArea>().Single());
            });
        }

        [Fact]
        public void SideIndicatorDocksAtTheOutermostEdge()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                // client is converted to screen coordinates so that it matches the points the drag
                // uses.
                Rectangle client = ui.Form.RectangleToScreen(ui.Form.ClientRectangle);

                // Sixteen pixels inside the client's left edge, at half height, is where the left
                // side indicator is hit.
                ui.Drag(Ui.TopOf(b), new Point(client.Left + 16, client.Top + client.Height / 2));

                Assert.Equal(DockStyle.Left, b.ParentBoard.Dock);
                // The new board becomes the back-most one and the first in the board list, so a's
                // board is no longer back-most.
                Assert.True(b.ParentBoard.IsBackMost);
                Assert.False(a.ParentBoard.IsBackMost);
                Assert.Same(b.ParentBoard, ui.Manager.Boards[0]);
            });
        }

        [Fact]
        public void CompassArmOverATabAreaDropsBetweenTabAreas()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                WindowArea c = ui.Show("c");
                WindowTabArea second = ui.Stack(a, b);

                // The top arm over a tab area docks above it, the bottom arm below it
                ui.Drag(Ui.TopOf(c), Offset(Ui.Center(a.ParentTabArea), 0, -30));

                Assert.Same(a.ParentBoard, c.ParentBoard);
                Assert.Equal(new[] { c.ParentTabArea, a.ParentTabArea, second }, a.ParentBoard.TabAreas.Cast<WindowTabArea>().ToArray());

                ui.Drag(Ui.TopOf(c), Offset(Ui.Center(a.ParentTabArea), 0, 30));

                Assert.Equal(new[] { a.ParentTabArea, c.ParentTabArea, second }, a.ParentBoard.TabAreas.Cast<WindowTabArea>().ToArray());
            });
        }

        [Fact]
        public void ReleasingElsewhereFloatsAToolWindowThatDocksBackOnDoubleClick()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                // A point 150 pixels right of the form is over no drop zone, so releasing there
                // floats b.
                Point drop = new Point(ui.Form.Right + 150, ui.Form.Top + 100);

                ui.Drag(Ui.TopOf(b), drop);

                FloatingBoard fb = Assert.IsType<FloatingBoard>(b.ParentForm);
                Assert.Equal(ManagedDockStyle.Floating, b.ParentBoard.ManagedDockStyle);
                Assert.Same(ui.Form, fb.Owner);
                Assert.Equal(FormBorderStyle.SizableToolWindow, fb.FormBorderStyle);
                // The floating window opens with its left edge at most 60 pixels left of the
                // release point.
                Assert.InRange(fb.Left, drop.X - 60, drop.X);

                // A double click on the caption puts it back where it was docked
                ui.DoubleClick(new Point(fb.Left + 40, fb.Top + 8));
                Assert.Same(ui.Form, b.ParentForm);
                // Docking back restores the board order: a's board first, then b's.
                Assert.Equal(new[] { a, b }, ui.Manager.Boards.Cast<WindowBoard>().Select(wb => wb.TabAreas[0].Areas[0]).ToArray());
                Assert.True(fb.IsDisposed);
            });
        }

        [Fact]
        public void DraggingAFloatingCaptionRedocksTheBoard()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                // The double click floats b first, so that a FloatingBoard caption exists to drag.
                ui.DoubleClick(Ui.TopOf(b));
                FloatingBoard fb = Assert.IsType<FloatingBoard>(b.ParentForm);

                ui.Drag(new Point(fb.Left + 40, fb.Top + 8), Ui.Center(a.ParentTabArea));

                Assert.Same(a.ParentTabArea, b.ParentTabArea);
                // Redocking the last area from the floating window disposes of that window.
                Assert.True(fb.IsDisposed);
            });
        }

        [Fact]
        public void DoubleClicksFloatAndDockTitlesAndTabs()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                WindowArea c = ui.Show("c");
                Ui.Join(a, b);
                WindowTabArea wta = a.ParentTabArea;
                TabControlContainer tabs = Ui.Tabs(wta);

                // A tab: only that area floats, and comes back into its tab area
                ui.DoubleClick(Ui.TopOf(tabs, 50));
                Assert.IsType<FloatingBoard>(b.ParentForm);
                Assert.Same(a, wta.Areas.Cast<WindowArea>().Single());
                ui.DoubleClick(Ui.TopOf(b));
                Assert.Same(wta, b.ParentTabArea);

                // A title over several tabs: the whole tab area floats, and docks back
                ui.DoubleClick(Ui.TopOf(a, 30, 30));
                Assert.IsType<FloatingBoard>(wta.ParentForm);
                Assert.Equal(2, wta.Areas.Count);
                ui.DoubleClick(Ui.TopOf(a, 30, 30));
                Assert.Same(ui.Form, wta.ParentForm);
                Assert.Same(wta.ParentBoard, ui.Manager.Boards[0]);
            });
        }

        [Fact]
        public void ClosingAFloatingWindowHidesItsAreas()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                int closed = 0;
                // The counter shows that AreaClosed fires exactly once when the window closes.
                a.AreaClosed += delegate { closed++; };
                ui.DoubleClick(Ui.TopOf(a));
                FloatingBoard fb = Assert.IsType<FloatingBoard>(a.ParentForm);

                fb.Close();
                ui.Pump();

                Assert.Equal(1, closed);
                Assert.False(a.IsVisible);
                // Closing the only floating window leaves no boards. ShowArea then brings a back
                // as floating, where it was last placed.
                Assert.Empty(ui.Manager.Boards);
                a.ShowArea();
                Assert.IsType<FloatingBoard>(a.ParentForm);
            });
        }

        [Fact]
        public void ShowDropZonesDrawsEveryZone()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                ((IDropZone)ui.Manager).CreateDropZones(null);
                // One zone alone, so no other frame crosses it
                DropZone zone = ui.Manager.DropZones.Cast<DropZone>().OfType<TabAreaDropZone>().Single();
                ui.Manager.DropZones.Clear();
                ui.Manager.DropZones.Add(zone);
                // Zone rectangles are in form client coordinates, so they are converted before
                // sampling the screen.
                Rectangle r = ui.Form.RectangleToScreen(zone.Rect);

                Color before = Pixel(r.Location);
                ui.Manager.ShowDropZones(true);
                ui.Pump();
                Color after = Pixel(r.Location);
                ui.Manager.ShowDropZones(true);

                // Drawing the zones must change the colour of the zone's top-left pixel.
                Assert.NotEqual(before, after);
            });
        }

        static Color Pixel(Point p)
        {
            // CopyFromScreen copies the 1 by 1 screen area at p to the bitmap's origin. The
            // Graphics is disposed before GetPixel reads the bitmap.
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(p, Point.Empty, new Size(1, 1));
                return bmp.GetPixel(0, 0);
            }
        }
    }
}
