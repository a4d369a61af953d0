/*
 * Checks the static helper classes against fixed inputs. Embedded icons, bitmaps and bitmap strips
 * are loaded by resource name, and rectangles for drop zones, view bands and free client space are
 * worked out from given bounds. Dock styles are mapped between the two enums, and children are
 * removed from a control collection on a live form. Each test builds its own inputs and shares no
 * state with the others.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WindowStyles;
using Xunit;

namespace WindowStyles.Tests
{
    public class HelperTests
    {
        [Fact]
        public void ResourceHelperLoadsIconsBitmapsAndStrips()
        {
            // The icon is looked up in the test assembly through its type, while the docking
            // bitmaps below are looked up in the library assembly through DockingManager.
            Icon icon = ResourceHelper.LoadIcon(typeof(HelperTests), "WindowStyles.Tests.Test.ico");
            Assert.Equal(new Size(16, 16), icon.Size);

            Bitmap index = ResourceHelper.LoadBitmap(typeof(DockingManager), "WindowStyles.Resources.DockIndicator_PaneDiamond_HotSpotIndex.png");
            Assert.Equal(new Size(3, 3), index.Size);
            Bitmap panel = ResourceHelper.LoadBitmap(typeof(DockingManager), "WindowStyles.Resources.DockIndicator_PanelLeft.png", new Point(0, 0));
            Assert.Equal(new Size(32, 32), panel.Size);

            // Slicing the strip into 12 by 11 frames yields a single image here, so the bitmap
            // holds exactly one frame of that size.
            ImageList strip = ResourceHelper.LoadBitmapStrip(typeof(DockingManager), "WindowStyles.Resources.ImagesCaptionIDE.bmp", new Size(12, 11));
            Assert.Single(strip.Images);
            Assert.Equal(new Size(12, 11), strip.ImageSize);

            // An unknown resource name must fail with ArgumentException or a subclass of it.
            Assert.ThrowsAny<ArgumentException>(() => ResourceHelper.LoadBitmap(typeof(DockingManager), "missing.bmp"));
        }

        [Fact]
        public void RectHelperMeasuresZonesBandsAndFreeSpace()
        {
            Rectangle r = new Rectangle(0, 0, 200, 100);
            // The expected zone is 20 wide and ends 10 short of the right edge, so x = 200 - 10 -
            // 20 = 170. For Bottom with 3 the band is 3 high at y = 100 - 3 = 97, and Fill gives
            // back the whole rectangle.
            Assert.Equal(new Rectangle(170, 0, 20, 100), RectHelper.DropZoneRect(r, DockStyle.Right, 10, 20));
            Assert.Equal(new Rectangle(0, 97, 200, 3), RectHelper.DropZoneRect(r, DockStyle.Bottom, 3));
            Assert.Equal(r, RectHelper.DropZoneRect(r, DockStyle.Fill, 3));

            // A board's side zone shows a band inside the board
            Rectangle left = new Rectangle(10, 0, 3, 100);
            // The 150-wide band starts at the zone's left edge 10 for LeftBack3D. Left ends it at
            // the zone's right edge 13, so x = 13 - 150 = -137. MidX centres it on the zone's
            // middle 120, so x = 120 - 75 = 45.
            Assert.Equal(new Rectangle(10, 0, 150, 100), RectHelper.ViewRectsFromStyle(left, ViewRectStyle.LeftBack3D)[0]);
            Assert.Equal(new Rectangle(-137, 0, 150, 100), RectHelper.ViewRectsFromStyle(left, ViewRectStyle.Left)[0]);
            Assert.Equal(4, RectHelper.ViewRectsFromStyle(r, ViewRectStyle.BottomTabbed, 50).Length);
            Assert.Equal(new Rectangle(45, 0, 150, 100), RectHelper.ViewRectsFromStyle(new Rectangle(100, 0, 40, 100), ViewRectStyle.MidX)[0]);

            Coordinate[] coords = { new Coordinate(30, true, false), new Coordinate(50, true, false), new Coordinate(400, true, false), new Coordinate(600, true, false) };
            // The first and third coordinates act as top and bottom, and the second and fourth as
            // left and right. That gives x = 50, y = 30, width = 600 - 50 = 550 and height = 400 -
            // 30 = 370. An array of three throws.
            Assert.Equal(new Rectangle(50, 30, 550, 370), RectHelper.CoordinatesToRectangle(coords));
            Assert.Throws<ArgumentException>(() => RectHelper.CoordinatesToRectangle(new Coordinate[3]));

            Control host = new Control();
            host.Size = new Size(300, 200);
            host.Controls.Add(new Control { Dock = DockStyle.Top, Height = 20 });
            host.Controls.Add(new Control { Dock = DockStyle.Left, Width = 40 });
            // The free space is what the docked children leave of 300 by 200: 40 off the left and
            // 20 off the top leave 260 by 180.
            Assert.Equal(new Rectangle(40, 20, 260, 180), RectHelper.FullNonControlRectangle(host, 0, 1));
        }

        [Fact]
        public void ConvertHelperMapsDockStylesBothWays()
        {
            // LeftMost collapses to Left, and Floating has no DockStyle counterpart, so it maps to
            // None.
            Assert.Equal(DockStyle.Left, ConvertHelper.ConvertMDS2DS(ManagedDockStyle.LeftMost));
            Assert.Equal(DockStyle.None, ConvertHelper.ConvertMDS2DS(ManagedDockStyle.Floating));
            Assert.Equal(ManagedDockStyle.Bottom, ConvertHelper.ConvertDS2MDS(DockStyle.Bottom));
            Assert.Equal(ManagedDockStyle.None, ConvertHelper.ConvertDS2MDS(DockStyle.None));
        }

        [Fact]
        public void ControlHelperRemovesChildrenOfAForm()
        {
            Ui.Run(ui =>
            {
                Panel panel = new Panel();
                TextBox a = new TextBox(), b = new TextBox();
                panel.Controls.Add(a);
                panel.Controls.Add(b);
                ui.Form.Controls.Add(panel);
                ui.Form.ActiveControl = a;

                // a is the form's active control when it is removed, and afterwards it has no
                // parent.
                ControlHelper.Remove(panel.Controls, a);
                Assert.Null(a.Parent);
                // An index past the end does not throw and leaves the one remaining child in
                // place.
                ControlHelper.RemoveAt(panel.Controls, 5);
                Assert.Single(panel.Controls);
                ControlHelper.RemoveAll(panel);
                Assert.Empty(panel.Controls);
                Assert.DoesNotContain(ui.Form.Controls.Cast<Control>(), c => c is Button);
            });
        }
    }
}
