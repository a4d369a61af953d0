/*
 * Drives a real DockingManager on a form through the Ui helper and checks boards and splitters,
 * hide and show placement, focus events, renaming, board order between front and back controls,
 * unique ids and disposal. Each test runs inside Ui.Run; the static helpers at the end walk
 * control trees, detach areas and pick board drop zones.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowStyles;
using Xunit;

namespace WindowStyles.Tests
{
    public class DockingTests
    {
        [Fact]
        public void ShownAreasDockInLeftBoardsWithSplitters()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");

                // Each ui.Show here leaves its area alone in a new board, docked left.
                Assert.Equal(2, ui.Manager.Boards.Count);
                Assert.All(ui.Manager.Boards.Cast<WindowBoard>(), wb => Assert.Equal(DockStyle.Left, wb.Dock));
                Assert.Same(a, a.ParentBoard.TabAreas[0].Areas[0]);
                Assert.Same(ui.Form, a.ParentForm);
                // Only the form's direct children are counted; the test expects one splitter per
                // board.
                Assert.Equal(2, ui.Form.Controls.OfType<SplitterEx>().Count());
                // The later board sits nearer the front control
                Assert.True(b.ParentBoard.ControlIndex < a.ParentBoard.ControlIndex);
                Assert.True(a.ParentBoard.Width > 0 && a.Height > 0 && a.Visible);

                // A new AreaControl takes the place of the old one's control
                Control old = ((WindowAreaControl)a).AreaControl.Control;
                ((WindowAreaControl)a).AreaControl = new AreaControl("a", "a", new ListBox());
                // Setting AreaControl must take the old control out of the area, leaving it with
                // no parent.
                Assert.Null(old.Parent);
            });
        }

        [Fact]
        public void CloseButtonHidesAndShowAreaPutsItBack()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                WindowArea c = ui.Show("c");
                int closed = 0;
                b.AreaClosed += delegate { closed++; };

                // The title's close button is the NFButton inside b
                Control close = AllControls(b).OfType<NFButton>().Single();
                // Moves the pointer 5 pixels inside the button's top-left corner, in screen
                // coordinates, then clicks button 1.
                ui.Xdo("mousemove " + close.PointToScreen(new Point(5, 5)).X + " " + close.PointToScreen(new Point(5, 5)).Y + " click 1");

                Assert.Equal(1, closed);
                Assert.False(b.IsVisible);
                // Hiding b removes its board, leaving the boards of a and c.
                Assert.Equal(2, ui.Manager.Boards.Count);

                b.ShowArea();
                Assert.True(b.IsVisible);
                // Each board's first area, read in board order, shows b back between a and c.
                Assert.Equal(new[] { a, b, c }, ui.Manager.Boards.Cast<WindowBoard>().Select(wb => wb.TabAreas[0].Areas[0]).ToArray());

                b.HideArea();
                // Activating the hidden b is expected to show it in its old board, the second, and
                // select it.
                b.ActivateArea();
                Assert.Same(b, ui.Manager.Boards[1].TabAreas[0].SelectedArea);

                ui.Manager.HideAllAreas();
                Assert.Empty(ui.Manager.Boards);
                Assert.False(a.IsVisible || b.IsVisible || c.IsVisible);
            });
        }

        [Fact]
        public void HidingAnAreaKeepsItsPlaceAmongTabs()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                WindowArea c = ui.Show("c");
                WindowTabArea wta = a.ParentTabArea;
                // Join puts b and then c into a's tab area as tabs, giving the order a, b, c.
                Ui.Join(a, b);
                Ui.Join(a, c);

                b.HideArea();
                // Hiding drops b's tab; showing it must put it back between a and c, not at the
                // end.
                Assert.Equal(new[] { a, c }, wta.Areas.Cast<WindowArea>().ToArray());
                b.ShowArea();
                Assert.Equal(new[] { a, b, c }, wta.Areas.Cast<WindowArea>().ToArray());
                // The tab that was selected when b was hidden is selected again
                Assert.Same(c, wta.SelectedArea);
            });
        }

        [Fact]
        public void ShownAreaSkipsASiblingThatLeftItsBoard()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b"), c = ui.Show("c"), d = ui.Show("d");
                WindowBoard board = a.ParentBoard;
                // Stack places b, c and d in a's board, each in a tab area of its own.
                ui.Stack(a, b);
                ui.Stack(a, c);
                ui.Stack(a, d);

                // c was after b; b then moves to a board of its own
                c.HideArea();
                b.HideArea();
                ((IDropZoneTarget)ui.Manager).DropObject(MostZone(ui, ManagedDockStyle.Right), b);
                // c's nearest earlier sibling b has left the board, so c must go after a instead.
                c.ShowArea();

                Assert.Equal(new[] { a, c, d }, board.TabAreas.Cast<WindowTabArea>().Select(wta => wta.Areas[0]).ToArray());
            });
        }

        [Fact]
        public void FocusHighlightsTheAreaAndRaisesItsEvents()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                string log = "";
                a.AreaGotFocus += delegate { log += "a+"; };
                a.AreaLostFocus += delegate { log += "a-"; };
                b.AreaGotFocus += delegate { log += "b+"; };

                ((WindowAreaControl)a).AreaControl.Control.Focus();
                ui.Pump();
                Assert.Same(a, ui.Manager.LastActiveControl);
                ((WindowAreaControl)b).AreaControl.Control.Focus();
                ui.Pump();

                // a must lose focus before b gains it, and no event repeats.
                Assert.Equal("a+a-b+", log);
                Assert.Same(b, ui.Manager.LastActiveControl);

                // The active title's text takes the active text colour
                WindowPartTitle title = AllControls(b).OfType<WindowPartTitle>().Single();
                Bitmap shot = new Bitmap(title.Width, title.Height);
                title.DrawToBitmap(shot, new Rectangle(Point.Empty, title.Size));
                Color text = ui.Manager.ActiveTextColor;
                // Passes if any pixel outside the rightmost 20 columns is within 60 of the text
                // colour by summed channel differences: (255, 255, 255) against (230, 240, 250)
                // gives 25 + 15 + 5 = 45.
                Assert.Contains(Enumerable.Range(0, title.Width - 20).SelectMany(x => Enumerable.Range(0, title.Height).Select(y => shot.GetPixel(x, y))),
                    p => Math.Abs(p.R - text.R) + Math.Abs(p.G - text.G) + Math.Abs(p.B - text.B) < 60);
            });
        }

        [Fact]
        public void RenamingUpdatesTitleAndTab()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                Ui.Join(a, b);

                // AreaName is expected on the tab and AreaCaption on the title.
                b.AreaName = "Renamed";
                b.AreaCaption = "Caption";

                WindowPartTitle title = AllControls(b).OfType<WindowPartTitle>().Single();
                Assert.Equal("Caption", title.Text);
                ComCtrlsNet.TabControlContainer tabs = Ui.Tabs(a.ParentTabArea);
                Assert.Equal("Renamed", tabs.TabItems[1].Text);
            });
        }

        [Fact]
        public void BoardsGoBetweenFrontAndBackControls()
        {
            Ui.Run(ui =>
            {
                Panel back = new Panel();
                back.Dock = DockStyle.Bottom;
                ui.Form.Controls.Add(back);
                // Registers the bottom panel as back control; boards are expected to sit between
                // it and ui.Front.
                ui.Manager.BackControl = back;

                WindowArea a = ui.Show("a");
                ((IDropZoneTarget)ui.Manager).DropObject(ui.Manager.DropZones.Count == 0 ? MostZone(ui, ManagedDockStyle.Top) : null, Detach(a));
                WindowBoard top = a.ParentBoard;
                WindowArea b = ui.Show("b");

                Control.ControlCollection cc = ui.Form.Controls;
                // Front control first, then the plain board, then the outermost board, then the back control
                Assert.True(cc.GetChildIndex(ui.Front) < b.ParentBoard.ControlIndex);
                Assert.True(b.ParentBoard.ControlIndex < top.ControlIndex);
                Assert.True(top.ControlIndex < cc.GetChildIndex(back));
                Assert.Equal(DockStyle.Top, top.Dock);
            });
        }

        [Fact]
        public void UniqueIdsFindTheirWindows()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");

                Assert.NotEqual("", a.ParentBoard.WUID);
                Assert.NotEqual(a.ParentBoard.WUID, b.ParentBoard.WUID);
                Assert.Same(a.ParentBoard, ui.Manager.GetWindowFromWUID(a.ParentBoard.WUID));
                Assert.Same(b.ParentTabArea, ui.Manager.GetWindowFromWUID(b.ParentTabArea.WUID));
                Assert.Null(ui.Manager.GetWindowFromWUID(""));
                // Generated ids are expected to begin with a brace, the given prefix and a dash.
                Assert.StartsWith("{x-", ui.Manager.GenerateUniqueId("x"));
            });
        }

        [Fact]
        public void DisposingTheFormDisposesManagerAndAreas()
        {
            // Declared outside Ui.Run so the asserts run after it returns, once the form is
            // expected disposed.
            WindowArea a = null, hidden = null;
            DockingManager dm = null;
            bool disposed = false;
            Ui.Run(ui =>
            {
                dm = ui.Manager;
                dm.Disposed += delegate { disposed = true; };
                a = ui.Show("a");
                // h is added but never shown, so disposal must also reach areas with no place on
                // the form.
                hidden = ui.Manager.AddArea("h", "h", new TextBox());
            });
            Assert.True(disposed);
            Assert.True(a.IsDisposed);
            Assert.True(hidden.IsDisposed);
        }

        internal static System.Collections.Generic.IEnumerable<Control> AllControls(Control c)
        {
            // Depth-first: children A and B, with C inside A, come out A, C, B.
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control inner in AllControls(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Takes an area out of its tab area without hiding it, as a redock does.
        /// </summary>
        internal static WindowArea Detach(WindowArea wa)
        {
            // Only the tab area's list changes; the area is not hidden, so it can go straight to
            // DropObject.
            wa.ParentTabArea.Areas.Remove(wa);
            return wa;
        }

        /// <summary>
        /// Rebuilds the manager's drop zones, then picks the last-listed board zone with the
        /// asked-for style.
        /// </summary>
        internal static DropZone MostZone(Ui ui, ManagedDockStyle mds)
        {
            ((IDropZone)ui.Manager).CreateDropZones(null);
            return ui.Manager.DropZones.Cast<DropZone>().Last(dz => dz is BoardDropZone && dz.Style == mds);
        }
    }
}
