/*
 * Checks tab behaviour within one tab area. The strip hides while a single area is shown, and
 * clicks or ctrl+Next and ctrl+Prior select tabs with wrap-around. Dragging a tab along the strip
 * reorders both the area list and the tab pages unless Ctrl is held, and ctrl+shift+Next and
 * ctrl+shift+Prior move focus between tab areas. Tabbed builds the shared three-tab setup, and
 * TabX finds where to press on a given tab.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComCtrlsNet;
using WindowStyles;
using Xunit;

namespace WindowStyles.Tests
{
    public class TabTests
    {
        /// <summary>
        /// Three areas, a, b and c, as tabs of one tab area; c is selected.
        /// </summary>
        static WindowArea[] Tabbed(Ui ui, out TabControlContainer tabs)
        {
            WindowArea a = ui.Show("a");
            WindowArea b = ui.Show("b");
            WindowArea c = ui.Show("c");
            Ui.Join(a, b);
            Ui.Join(a, c);
            ui.Pump();
            tabs = Ui.Tabs(a.ParentTabArea);
            return new[] { a, b, c };
        }

        static string Ids(System.Collections.Generic.IEnumerable<WindowArea> areas)
        {
            return string.Join(",", areas.Select(wa => wa.AreaId));
        }

        /// <summary>
        /// The middle of a tab: tabs start 2 pixels in, each as wide as its text, an icon and a margin.
        /// </summary>
        static int TabX(TabControlContainer tabs, int index)
        {
            // Worked example: if every tab text measures 7 pixels, tab 2 is pressed at 2 + 35 + 35
            // + 10 = 82.
            int x = 2;
            for (int i = 0; i < index; i++)
                x += TextRenderer.MeasureText(tabs.TabItems[i].Text, tabs.Font).Width + 28;
            return x + 10;
        }

        [Fact]
        public void TabStripShowsForTwoOrMoreAreas()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                TabControlContainer tabs = Ui.Tabs(a.ParentTabArea);
                // With one area the strip is hidden. It shows once a second area joins and hides
                // again when that area is hidden.
                Assert.True(tabs.Hidden);

                WindowArea b = ui.Show("b");
                Ui.Join(a, b);
                Assert.False(tabs.Hidden);

                b.HideArea();
                Assert.True(tabs.Hidden);
            });
        }

        [Fact]
        public void ClickAndCtrlPageKeysSelectTabs()
        {
            Ui.Run(ui =>
            {
                WindowArea[] w = Tabbed(ui, out TabControlContainer tabs);
                WindowTabArea wta = w[0].ParentTabArea;

                // Clicking 10 pixels into the strip selects the first tab, a.
                ui.Xdo("mousemove " + Ui.TopOf(tabs, 10).X + " " + Ui.TopOf(tabs, 10).Y + " click 1");
                Assert.Same(w[0], wta.SelectedArea);

                // From a, ctrl+Next selects b. Two ctrl+Prior presses then go from b to a, and
                // from a wrap round to the last tab, c.
                ui.Key(((WindowAreaControl)w[0]).AreaControl.Control, "ctrl+Next");
                Assert.Same(w[1], wta.SelectedArea);
                ui.Key(((WindowAreaControl)w[1]).AreaControl.Control, "ctrl+Prior");
                ui.Key(((WindowAreaControl)w[0]).AreaControl.Control, "ctrl+Prior");
                Assert.Same(w[2], wta.SelectedArea);
            });
        }

        [Fact]
        public void DraggingATabAlongTheStripReordersUnlessCtrlIsHeld()
        {
            Ui.Run(ui =>
            {
                WindowArea[] w = Tabbed(ui, out TabControlContainer tabs);
                WindowTabArea wta = w[0].ParentTabArea;

                // Dragging the third tab onto the first puts c first in both the tab area's Areas
                // and the strip's TabPages, and c stays in the same tab area.
                ui.Drag(Ui.TopOf(tabs, TabX(tabs, 2)), Ui.TopOf(tabs, TabX(tabs, 0)));
                Assert.Equal("c,a,b", Ids(wta.Areas.Cast<WindowArea>()));
                Assert.Equal("c,a,b", Ids(tabs.TabPages.Cast<WindowArea>()));
                Assert.Same(wta, w[2].ParentTabArea);

                // With Ctrl held, the same kind of drag leaves the order unchanged.
                ui.Xdo("keydown ctrl");
                ui.Drag(Ui.TopOf(tabs, TabX(tabs, 0)), Ui.TopOf(tabs, TabX(tabs, 2)));
                ui.Xdo("keyup ctrl");
                Assert.Equal("c,a,b", Ids(wta.Areas.Cast<WindowArea>()));
            });
        }

        [Fact]
        public void CtrlShiftPageKeysMoveBetweenTabAreasAndBoards()
        {
            Ui.Run(ui =>
            {
                WindowArea a = ui.Show("a");
                WindowArea b = ui.Show("b");
                WindowArea c = ui.Show("c");
                // b joins a's board as a second tab area
                ui.Stack(a, b);

                // Each ctrl+shift+Next moves focus onward: from a's tab area to b's, then on to c.
                ui.Key(((WindowAreaControl)a).AreaControl.Control, "ctrl+shift+Next");
                Assert.True(b.ContainsFocus);
                ui.Key(((WindowAreaControl)b).AreaControl.Control, "ctrl+shift+Next");
                Assert.True(c.ContainsFocus);
                // Past the last board it wraps to the first
                ui.Key(((WindowAreaControl)c).AreaControl.Control, "ctrl+shift+Next");
                Assert.True(a.ContainsFocus);
                // ctrl+shift+Prior steps back from a round to c.
                ui.Key(((WindowAreaControl)a).AreaControl.Control, "ctrl+shift+Prior");
                Assert.True(c.ContainsFocus);
            });
        }
    }
}
