/*
 * Draws the docking compass from bitmaps that the static constructor loads once, and tells which
 * dock side a screen point falls on. Style picks the base picture: None shows the diamond with
 * five hot spots, and every other value shows a single side panel. HitTest turns a point into a
 * side by looking up colours in two hot-spot bitmaps. Status swaps in the highlighted picture for
 * a side, and GrayOutInactiveHotSpots dims chosen hot spots on a copy of the current picture. The
 * static constructor also builds an outline path of the diamond and the grey colour attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace WindowStyles
{
    /// <summary>
    /// DropImage is a helper control that draws the interactive
    /// docking compass.
    /// </summary>
    internal class DropImage : PictureBox
    {
        private static Bitmap _bitmapPaneDiamond;
        private static Bitmap _bitmapPaneDiamondLeft;
        private static Bitmap _bitmapPaneDiamondRight;
        private static Bitmap _bitmapPaneDiamondTop;
        private static Bitmap _bitmapPaneDiamondBottom;
        private static Bitmap _bitmapPaneDiamondFill;
        private static Bitmap _bitmapPaneDiamondHotSpot;
        private static Bitmap _bitmapPaneDiamondHotSpotIndex;
        private static Bitmap _bitmapPanelLeft;
        private static Bitmap _bitmapPanelLeftActive;
        private static Bitmap _bitmapPanelRight;
        private static Bitmap _bitmapPanelRightActive;
        private static Bitmap _bitmapPanelTop;
        private static Bitmap _bitmapPanelTopActive;
        private static Bitmap _bitmapPanelBottom;
        private static Bitmap _bitmapPanelBottomActive;
        private static Bitmap _bitmapPanelFill;
        private static Bitmap _bitmapPanelFillActive;

        /// <summary>
        /// Each entry names a pixel in the hot-spot index bitmap. That pixel's colour is the colour
        /// its region has in the hot-spot bitmap, so one colour comparison maps a region to a dock
        /// side. If two colours were equal, the earlier entry would win in HitTest.
        /// </summary>
        private static HotSpotIndex[] _hotSpots = new HotSpotIndex[]{
			new HotSpotIndex(1, 0, DockStyle.Top),
			new HotSpotIndex(0, 1, DockStyle.Left),
			new HotSpotIndex(1, 1, DockStyle.Fill),
			new HotSpotIndex(2, 1, DockStyle.Right),
			new HotSpotIndex(1, 2, DockStyle.Bottom)};

        /// <summary>
        /// Pairs a pixel position in the index bitmap with a dock side; its values are fixed at
        /// construction.
        /// </summary>
        private struct HotSpotIndex
        {
            private int m_x;
            private int m_y;
            private DockStyle m_dockStyle;

            public HotSpotIndex(int x, int y, DockStyle dockStyle)
            {
                m_x = x;
                m_y = y;
                m_dockStyle = dockStyle;
            }

            public int X
            {
                get { return m_x; }
            }

            public int Y
            {
                get { return m_y; }
            }

            public DockStyle DockStyle
            {
                get { return m_dockStyle; }
            }
        }

        private static GraphicsPath _diamondGraphicsPath;

        private static GraphicsPath CalculateGraphicsPathFromBitmap(Bitmap bitmap)
        {
            return CalculateGraphicsPathFromBitmap(bitmap, Color.Empty);
        }

        /// <summary>
        /// Builds a shape out of one-pixel-high rectangles, one for each horizontal run of pixels
        /// that differ from the transparent colour. When that colour is Color.Empty, the top-left
        /// pixel's colour is used instead.
        /// </summary>
        private static GraphicsPath CalculateGraphicsPathFromBitmap(Bitmap bitmap, Color colorTransparent)
        {
            GraphicsPath graphicsPath = new GraphicsPath();

            if (colorTransparent == Color.Empty)
                colorTransparent = bitmap.GetPixel(0, 0);

            for (int i = 0; i < bitmap.Height; i++)
            {
                int j = 0;
                while (j < bitmap.Width)
                {
                    if (bitmap.GetPixel(j, i) != colorTransparent)
                    {
                        // In a row T T X X X T the run starts at 2 and endX stops at 5, so a
                        // 3-pixel rectangle is added and j moves to 5 and then 6. Pixel endX is
                        // transparent or past the edge, so skipping it loses nothing.
                        int startX = j;
                        int endX = startX;
                        for (; endX < bitmap.Width; endX++)
                        {
                            if (bitmap.GetPixel(endX, i) == colorTransparent)
                                break;
                        }
                        graphicsPath.AddRectangle(new Rectangle(startX, i, endX - startX, 1));
                        j = endX;
                    }
                    j++;
                }
            }
            return graphicsPath;
        }

        /// <summary>
        /// Built once in the static constructor from the plain diamond picture.
        /// </summary>
        public static GraphicsPath DiamondGraphicsPath
        {
            get { return _diamondGraphicsPath; }
        }

        private DockStyle m_style;

        public DockStyle Style
        {
            get { return m_style; }
            // Shows the plain picture of the new style. m_status keeps its old value, so the
            // picture no longer reflects Status until Status is set again.
            set
            {
                m_style = value;
                switch (m_style)
                {
                    case DockStyle.None:
                        Image = _bitmapPaneDiamond;
                        break;
                    case DockStyle.Bottom:
                        Image = _bitmapPanelBottom;
                        break;
                    case DockStyle.Fill:
                        Image = _bitmapPanelFill;
                        break;
                    case DockStyle.Left:
                        Image = _bitmapPanelLeft;
                        break;
                    case DockStyle.Right:
                        Image = _bitmapPanelRight;
                        break;
                    case DockStyle.Top:
                        Image = _bitmapPanelTop;
                        break;
                }

                // Sized here too, as not every runtime's AutoSize shrinks the control
                Size = Image.Size;
            }
        }

        public DropImage()
        {
            // AutoSize is set before Style, so the control starts as the plain diamond at the size
            // of that picture.
            SizeMode = PictureBoxSizeMode.AutoSize;
            Style = DockStyle.None;
        }

        public DockStyle HitTest(Point pt)
        {
            // HitTest takes screen coordinates.
            pt = this.PointToClient(pt);

            switch (m_style)
            {
                case DockStyle.None:
                    // A hidden control or a point outside it gives None. The containment check
                    // also keeps the GetPixel calls below inside the control's client area.
                    if (!Visible)
                        return DockStyle.None;
                    if (!ClientRectangle.Contains(pt))
                        return DockStyle.None;
                    // The hot-spot bitmap's colour at the point is compared with each index colour
                    // in turn. The first equal one gives the side, and a colour that matches none
                    // of them yields None.
                    for (int i = _hotSpots.GetLowerBound(0); i <= _hotSpots.GetUpperBound(0); i++)
                    {
                        if (_bitmapPaneDiamondHotSpot.GetPixel(pt.X, pt.Y) == _bitmapPaneDiamondHotSpotIndex.GetPixel(_hotSpots[i].X, _hotSpots[i].Y))
                            return _hotSpots[i].DockStyle;
                    }
                    return DockStyle.None;
                default:
                    // A side panel has only one target, so any point inside a visible panel
                    // returns the panel's own style.
                    if ((Visible) && (ClientRectangle.Contains(pt)))
                        return m_style;
                    else
                        return DockStyle.None;
            }
        }

        private DockStyle m_status;
        /// <summary>
        /// Highlights a side. In diamond mode every side and None has its own picture. In panel
        /// mode only None and the panel's own side change the picture; any other value is stored
        /// but keeps the current picture. Setting Status replaces any greyed picture made by
        /// GrayOutInactiveHotSpots.
        /// </summary>
        public DockStyle Status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                switch (m_style)
                {
                    case DockStyle.None:
                        if (m_status == DockStyle.None)
                            Image = _bitmapPaneDiamond;
                        else if (m_status == DockStyle.Left)
                            Image = _bitmapPaneDiamondLeft;
                        else if (m_status == DockStyle.Right)
                            Image = _bitmapPaneDiamondRight;
                        else if (m_status == DockStyle.Top)
                            Image = _bitmapPaneDiamondTop;
                        else if (m_status == DockStyle.Bottom)
                            Image = _bitmapPaneDiamondBottom;
                        else if (m_status == DockStyle.Fill)
                            Image = _bitmapPaneDiamondFill;
                        break;
                    case DockStyle.Bottom:
                        if (m_status == DockStyle.None)
                            Image = _bitmapPanelBottom;
                        else if (m_status == DockStyle.Bottom)
                            Image = _bitmapPanelBottomActive;
                        break;
                    case DockStyle.Fill:
                        if (m_status == DockStyle.None)
                            Image = _bitmapPanelFill;
                        else if (m_status == DockStyle.Fill)
                            Image = _bitmapPanelFillActive;
                        break;
                    case DockStyle.Left:
                        if (m_status == DockStyle.None)
                            Image = _bitmapPanelLeft;
                        else if (m_status == DockStyle.Left)
                            Image = _bitmapPanelLeftActive;
                        break;
                    case DockStyle.Right:
                        if (m_status == DockStyle.None)
                            Image = _bitmapPanelRight;
                        else if (m_status == DockStyle.Right)
                            Image = _bitmapPanelRightActive;
                        break;
                    case DockStyle.Top:
                        if (m_status == DockStyle.None)
                            Image = _bitmapPanelTop;
                        else if (m_status == DockStyle.Top)
                            Image = _bitmapPanelTopActive;
                        break;
                }
            }
        }

        /// <summary>
        /// Acts only in diamond mode. For each requested side it gets that region's colour and
        /// takes the bounding box of every pixel with that colour in the hot-spot bitmap. It then
        /// repaints that box on a clone through the grey attributes. The source is the picture as
        /// it was before the call, so listing a side twice gives the same result.
        /// </summary>
        public void GrayOutInactiveHotSpots(List<DockStyle> hotSpots)
        {
            if (m_style != DockStyle.None)
                return;

            // Cloning whatever picture is current means a second call, with no Style or Status
            // change in between, greys on top of the first result.
            Bitmap bitmap = (Bitmap)Image.Clone();

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                foreach (DockStyle ds in hotSpots)
                {
                    foreach (HotSpotIndex hsi in _hotSpots)
                    {
                        if (hsi.DockStyle != ds)
                            continue;

                        Color c = _bitmapPaneDiamondHotSpotIndex.GetPixel(hsi.X, hsi.Y);
                        // The minimums start at the bitmap size and the maximums at 0, so the
                        // first matching pixel sets all four bounds.
                        int xMin = bitmap.Width;
                        int yMin = bitmap.Height;
                        int xMax = 0;
                        int yMax = 0;
                        for (int x = 0; x < _bitmapPaneDiamondHotSpot.Width; x++)
                            for (int y = 0; y < _bitmapPaneDiamondHotSpot.Height; y++)
                            {
                                if (_bitmapPaneDiamondHotSpot.GetPixel(x, y) != c)
                                    continue;
                                xMin = Math.Min(xMin, x);
                                yMin = Math.Min(yMin, y);
                                xMax = Math.Max(xMax, x);
                                yMax = Math.Max(yMax, y);
                            }

                        // Draws the current picture onto the copy through the grey matrix, over
                        // the same rectangle, so only that box changes.
                        g.DrawImage(Image,
                            new Rectangle(xMin, yMin, xMax - xMin + 1, yMax - yMin + 1), xMin, yMin, xMax - xMin + 1, yMax - yMin + 1,
                            GraphicsUnit.Pixel, _disabledImAttr);
                    }
                }
            }
            // The clone becomes the shown picture.
            Image = bitmap;

            // The copy made by the call before is no longer shown
            if (m_grayedOut != null)
                m_grayedOut.Dispose();
            m_grayedOut = bitmap;
        }

        private Bitmap m_grayedOut;

        private static ImageAttributes _disabledImAttr;

        /// <summary>
        /// Runs once before the class is first used, and every instance shares these pictures, the
        /// path and the attributes.
        /// </summary>
        static DropImage()
        {
            _bitmapPaneDiamond = global::WindowStyles.Resources.Resources.DockIndicator_PaneDiamond;
            _bitmapPaneDiamondLeft = global::WindowStyles.Resources.Resources.DockIndicator_PaneDiamond_Left;
            _bitmapPaneDiamondRight = global::WindowStyles.Resources.Resources.DockIndicator_PaneDiamond_Right;
            _bitmapPaneDiamondTop = global::WindowStyles.Resources.Resources.DockIndicator_PaneDiamond_Top;
            _bitmapPaneDiamondBottom = global::WindowStyles.Resources.Resources.DockIndicator_PaneDiamond_Bottom;
            _bitmapPaneDiamondFill = global::WindowStyles.Resources.Resources.DockIndicator_PaneDiamond_Fill;
            _bitmapPaneDiamondHotSpot = global::WindowStyles.Resources.Resources.DockIndicator_PaneDiamond_HotSpot;
            _bitmapPaneDiamondHotSpotIndex = global::WindowStyles.Resources.Resources.DockIndicator_PaneDiamond_HotSpotIndex;
            _bitmapPanelLeft = global::WindowStyles.Resources.Resources.DockIndicator_PanelLeft;
            _bitmapPanelLeftActive = global::WindowStyles.Resources.Resources.DockIndicator_PanelLeft_Active;
            _bitmapPanelRight = global::WindowStyles.Resources.Resources.DockIndicator_PanelRight;
            _bitmapPanelRightActive = global::WindowStyles.Resources.Resources.DockIndicator_PanelRight_Active;
            _bitmapPanelTop = global::WindowStyles.Resources.Resources.DockIndicator_PanelTop;
            _bitmapPanelTopActive = global::WindowStyles.Resources.Resources.DockIndicator_PanelTop_Active;
            _bitmapPanelBottom = global::WindowStyles.Resources.Resources.DockIndicator_PanelBottom;
            _bitmapPanelBottomActive = global::WindowStyles.Resources.Resources.DockIndicator_PanelBottom_Active;
            _bitmapPanelFill = global::WindowStyles.Resources.Resources.DockIndicator_PanelFill;
            _bitmapPanelFillActive = global::WindowStyles.Resources.Resources.DockIndicator_PanelFill_Active;

            // The transparent colour is taken from the diamond's top-left pixel.
            _diamondGraphicsPath = CalculateGraphicsPathFromBitmap(_bitmapPaneDiamond);

            // Each colour channel becomes 0.2125 R + 0.2577 G + 0.0361 B + 0.38 on a 0 to 1 scale,
            // and alpha stays unchanged. White becomes about 0.886 and black becomes 0.38, so
            // colours fall into a narrow, light grey range.
            float[][] matrixItems = {
									new float[] {0.2125f, 0.2125f, 0.2125f, 0, 0},
									new float[] {0.2577f, 0.2577f, 0.2577f, 0, 0},
									new float[] {0.0361f, 0.0361f, 0.0361f, 0, 0},
									new float[] {0,       0,       0,       1, 0},
									new float[] {0.38f,  0.38f,  0.38f,  0, 1}};
            ColorMatrix colorMatrix = new ColorMatrix(matrixItems);
            _disabledImAttr = new ImageAttributes();
            // Set for bitmap drawing, which is what DrawImage in GrayOutInactiveHotSpots paints.
            _disabledImAttr.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

        }
    }
}
