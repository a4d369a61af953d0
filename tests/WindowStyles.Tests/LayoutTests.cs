/*
 * Builds one fixed docking layout, renders it as a text summary, and saves it through a stream, a
 * file or an XmlNode. It then disturbs the windows, loads the saved layout back and expects the
 * same summary. Build and Describe are shared by the round-trip tests, and each test runs inside
 * its own Ui.Run. Further tests check that malformed layout XML is refused and that one area's
 * standalone layout restores its own placement. Others check that splitter drags, form resizes and
 * EnsureAreaVisible keep tab-area heights and board bounds as expected.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WindowStyles;
using Xunit;

namespace WindowStyles.Tests
{
    public class LayoutTests
    {
        /// <summary>
        /// Left board: tab areas [a c] (c selected) and [b]; a Right board with d; e floating;
        /// f hidden.
        /// </summary>
        static void Build(Ui ui)
        {
            WindowArea a = ui.Show("a"), b = ui.Show("b"), c = ui.Show("c");
            WindowArea d = ui.Show("d"), e = ui.Show("e");
            ui.Manager.AddArea("f", "f", new TextBox());
            // Join puts c into a's tab area, and Stack gives b a second tab area on the same
            // board.
            Ui.Join(a, c);
            ui.Stack(a, b);
            // d is hidden first, so the drop moves it off the Left board into a new outermost
            // Right board.
            d.HideArea();
            ((IDropZoneTarget)ui.Manager).DropObject(DockingTests.MostZone(ui, ManagedDockStyle.Right), d);
            d.ParentBoard.BoardWidth = 120;
            // The double click floats e, and the floating form is then moved so that its location
            // is a known value in the summary.
            ui.DoubleClick(Ui.TopOf(e));
            e.ParentForm.Location = new System.Drawing.Point(500, 300);
            ui.Pump();
        }

        /// <summary>
        /// Boards in order with their style, width and tab areas, then the hidden areas.
        /// </summary>
        static string Describe(Ui ui)
        {
            StringBuilder sb = new StringBuilder();
            // Boards are listed in the manager's order, which puts the Right board first in the
            // expected string.
            foreach (WindowBoard wb in ui.Manager.Boards)
            {
                sb.Append(wb.ManagedDockStyle).Append(' ');
                // Floating boards are described by form location instead of width, since Build
                // gives them a location but no width.
                if (wb.ManagedDockStyle == ManagedDockStyle.Floating)
                    sb.Append(wb.ParentForm.Location);
                else
                    sb.Append(wb.BoardWidth);
                foreach (WindowTabArea wta in wb.TabAreas)
                    sb.Append(" [").Append(string.Join(" ", wta.Areas.Cast<WindowArea>().Select(wa => wa.AreaId)))
                      .Append('/').Append(wta.SelectedArea.AreaId).Append('/').Append((int)(wta.AreaProportion * 100)).Append(']');
                sb.Append("; ");
            }
            // Hidden areas are drawn from AllAreas, which also holds areas never shown, such as f.
            sb.Append("hidden ").Append(string.Join(" ", ui.Manager.AllAreas.Cast<WindowArea>().Where(wa => !wa.IsVisible).Select(wa => wa.AreaId)));
            return sb.ToString();
        }

        [Fact]
        public void SavedLayoutLoadsBackTheSameBoards()
        {
            Ui.Run(ui =>
            {
                Build(ui);
                string saved = Describe(ui);
                Assert.Equal("Right 120 [d/d/100]; Left 150 [a c/c/50] [b/b/50]; Floating {X=500,Y=300} [e/e/100]; hidden f", saved);
                MemoryStream ms = new MemoryStream();
                ui.Manager.SaveLayoutToStream(ms, Encoding.UTF8, false);

                // The layout is changed before loading, so that a load doing nothing could not
                // pass: f is shown and a is hidden.
                ui.Manager.AllAreas["f"].ShowArea();
                ui.Manager.AllAreas["a"].HideArea();
                // Saving leaves the stream at its end, and rewinding lets the load read from the
                // first byte.
                ms.Position = 0;
                ui.Manager.LoadLayoutFromStream(ms);
                ui.Pump();

                Assert.Equal(saved, Describe(ui));
            });
        }

        [Fact]
        public void FileAndXmlNodeLayoutsLoadBack()
        {
            Ui.Run(ui =>
            {
                Build(ui);
                string saved = Describe(ui);
                string file = Path.GetTempFileName();
                ui.Manager.SaveLayoutToFile(file, Encoding.UTF8);
                System.Xml.XmlNode node = ui.Manager.SaveLayoutToXmlNode();
                Assert.Equal("DockingLayout", node.Name);
                // The three Board elements are the Right, Left and Floating boards; the hidden f
                // belongs to none of them.
                Assert.Equal(3, node.SelectNodes("Board").Count);

                // Hiding every area before each load means every placement in the summary must
                // come from the loaded layout.
                ui.Manager.HideAllAreas();
                ui.Manager.LoadLayoutFromFile(file);
                Assert.Equal(saved, Describe(ui));
                File.Delete(file);

                ui.Manager.HideAllAreas();
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                System.Xml.XmlElement wrapper = doc.CreateElement("Saved");
                // The loader accepts either a parent that holds the DockingLayout element or that
                // element itself, as the two loads below show.
                wrapper.AppendChild(doc.ImportNode(node, true));
                ui.Manager.LoadLayoutFromXmlNode(wrapper);
                Assert.Equal(saved, Describe(ui));

                // The node itself loads back too
                ui.Manager.HideAllAreas();
                ui.Manager.LoadLayoutFromXmlNode(node);
                Assert.Equal(saved, Describe(ui));
            });
        }

        /// <summary>
        /// Each input breaks a good layout in one way: a wrong root name, FormatVersion 1, a
        /// Restore whose Type is not a restore type, or a board with only a width Restore and no
        /// areas. ThrowsAny also accepts subclasses of ArgumentException.
        /// </summary>
        [Theory]
        [InlineData("<Layout FormatVersion=\"2\"/>")]
        [InlineData("<DockingLayout FormatVersion=\"1\"/>")]
        [InlineData("<DockingLayout FormatVersion=\"2\"><Board><Restore Type=\"System.String\" Child=\"False\"/></Board></DockingLayout>")]
        [InlineData("<DockingLayout FormatVersion=\"2\"><Board><Restore Type=\"WindowStyles.RestoreBoardWidth\" Child=\"False\"><Width Value=\"1\"/></Restore></Board></DockingLayout>")]
        public void BadLayoutsAreRefused(string xml)
        {
            Ui.Run(ui =>
            {
                ui.Show("a");
                Assert.ThrowsAny<ArgumentException>(() => ui.Manager.LoadLayoutFromStream(new MemoryStream(Encoding.UTF8.GetBytes(xml))));
            });
        }

        [Fact]
        public void StandaloneLayoutOfOneAreaLoadsBack()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                MemoryStream whole = new MemoryStream();
                // The whole layout is saved while b still sits on its first board, which the later
                // assertion shows to be a Left board.
                ui.Manager.SaveLayoutToStream(whole, Encoding.UTF8, false);
                b.HideArea();
                ((IDropZoneTarget)ui.Manager).DropObject(DockingTests.MostZone(ui, ManagedDockStyle.Top), b);
                MemoryStream ms = new MemoryStream();
                // b's standalone layout is saved only after b has moved to the new Top board.
                b.SaveStandaloneLayoutToStream(ms, Encoding.UTF8);

                // The whole layout takes b back to a Left board, its own layout to the Top one
                whole.Position = 0;
                ui.Manager.LoadLayoutFromStream(whole);
                Assert.Equal(DockStyle.Left, b.ParentBoard.Dock);
                // The load reads a fresh stream over the saved bytes, so ms's position plays no
                // part.
                b.LoadStandaloneLayoutFromStream(new MemoryStream(ms.ToArray()));

                Assert.True(b.IsVisible);
                Assert.Equal(DockStyle.Top, b.ParentBoard.Dock);
                // Plain Throws requires ArgumentException itself, here for a root element that is
                // not a standalone layout.
                Assert.Throws<ArgumentException>(() => b.LoadStandaloneLayoutFromStream(new MemoryStream(Encoding.UTF8.GetBytes("<Other/>"))));
            });
        }

        [Fact]
        public void SplittersAndResizesKeepProportionsAndTheFormBoundsBoards()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                WindowBoard board = a.ParentBoard;
                WindowTabArea second = ui.Stack(a, b);
                WindowTabArea first = a.ParentTabArea;
                // Single fails unless the board holds exactly one Splitter, the one between its
                // two tab areas.
                Splitter split = (Splitter)board.Controls.Cast<Control>().Single(ctl => ctl is Splitter);

                // Dragging the splitter between the tab areas down by 100 pixels
                System.Drawing.Point p = split.PointToScreen(new System.Drawing.Point(20, 1));
                // Dragging the splitter 100 pixels down must raise the first tab area's share to
                // between 60 and 75 percent.
                ui.Drag(p, new System.Drawing.Point(p.X, p.Y + 100));
                Assert.InRange(first.AreaProportion, 0.6, 0.75);

                // A taller board keeps the proportion
                double proportion = first.AreaProportion;
                ui.Form.Height += 200;
                ui.Pump();
                // The expected height is the board height less 3, times the proportion, within 2
                // pixels. For example, a 403-pixel board at 0.7 expects 280 plus or minus 2.
                Assert.InRange(first.Height, (int)((board.Height - 3) * proportion) - 2, (int)((board.Height - 3) * proportion) + 2);

                // A board wider than the narrowed form is brought back inside it
                board.BoardWidth = 700;
                ui.Form.Width = 500;
                ui.Pump();
                Assert.True(board.Right <= ui.Form.ClientSize.Width - 28);
            });
        }

        [Fact]
        public void EnsureAreaVisibleSharesTheWidestHeight()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                WindowBoard board = a.ParentBoard;
                WindowTabArea second = ui.Stack(a, b);
                // The first tab area takes almost the full board height, which leaves the second
                // squeezed.
                a.ParentTabArea.Height = board.Height - 3;
                ui.Pump();

                board.EnsureAreaVisible(second);

                // After the call the second tab area holds about half the board, within 3 pixels
                // of Height / 2.
                Assert.InRange(second.Height, board.Height / 2 - 3, board.Height / 2 + 3);
            });
        }
    }
}
