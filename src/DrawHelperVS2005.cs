/*
 * Shows docking drag feedback with one shared DragForm for the preview outline and five DropTool
 * indicators, one for each of the None, Left, Right, Top and Bottom dock styles. DrawDropTool
 * places the indicator for a style inside a given rectangle and records which DropZone asked for
 * it. DropToolHitTest then answers only for that recorded zone, so a zone must draw its indicator
 * before its hit tests can return anything but None.
 */
namespace WindowStyles
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    
    public class DrawHelperVS2005 : DrawHelper
    {
        /// <summary>
        /// One preview form, reused for every drag outline drawn or cleared by this helper.
        /// </summary>
        DragForm m_form;
        
        /// <summary>
        /// Each indicator is created once in the constructor and repositioned on every DrawDropTool
        /// call for its style.
        /// </summary>
        DropTool m_toolDSN;
        DropTool m_toolDSL;
        DropTool m_toolDSR;
        DropTool m_toolDST;
        DropTool m_toolDSB;

        /// <summary>
        /// The zone that last drew each indicator, compared by reference in DropToolHitTest to
        /// decide whether a hit test may use that indicator.
        /// </summary>
        DropZone m_toolOwnerN;
        DropZone m_toolOwnerL;
        DropZone m_toolOwnerR;
        DropZone m_toolOwnerT;
        DropZone m_toolOwnerB;

        public DrawHelperVS2005() : base()
        {
            m_form = new DragForm();
            
            m_toolDSN = new DropTool(DockStyle.None);
            m_toolDSL = new DropTool(DockStyle.Left);
            m_toolDSR = new DropTool(DockStyle.Right);
            m_toolDST = new DropTool(DockStyle.Top);
            m_toolDSB = new DropTool(DockStyle.Bottom);
        }

        public override void ClearDrawDragRectangles(Rectangle[] newRects, Int32 indent)
        {
            // Acts only when the first rectangle is Rectangle.Empty; an empty array, or any other
            // first rectangle, leaves the form as it is. The indent argument is ignored here and
            // in DrawDragRectangles.
            if (newRects.Length > 0 && newRects[0] == Rectangle.Empty)
            {
                m_form.SetForm(Rectangle.Empty, false);
            }
        }

        public override void DrawDragRectangles(Rectangle[] newRects, Int32 indent)
        {
            if (newRects.Length > 0)
            {
                // With two or more rectangles only the first two are used, joined by their union
                // with the flag set to true; for example (0,0,10,10) and (20,0,10,10) give
                // (0,0,30,10).
                if (newRects.Length > 1)
                {
                    m_form.SetForm(Rectangle.Union(newRects[0],
                        newRects[1]), true);
                }
                else
                {
                    m_form.SetForm(newRects[0], false);
                }
            }
        }

        public override void DrawDropTool(
            DropZone owner, Rectangle rect, DockStyle style)
        {
            // Dock styles other than these five, such as Fill, change nothing.
            switch (style)
            {
                case DockStyle.None:
                    m_toolOwnerN = owner;
                    // An empty rect is passed to SetForm unchanged, so the indicator is given
                    // Rectangle.Empty.
                    if (!rect.IsEmpty)
                    {
                        // rect is centerHotSpot of owner
                        rect = new Rectangle(
                            rect.Left + (rect.Width - m_toolDSN.Width) / 2,
                            rect.Top + (rect.Height - m_toolDSN.Height) / 2,
                            m_toolDSN.Width, m_toolDSN.Height);
                        // The inactive hot spot list is rebuilt only for a WidgetDropZone owner;
                        // for other owners the list from the previous call is left in place.
                        if (m_toolOwnerN is WidgetDropZone)
                        {
                            WidgetDropZone widget = (WidgetDropZone)m_toolOwnerN;
                            m_toolDSN.InactiveHotSpots.Clear();
                            // A null side of the widget disables the matching hot spot, with
                            // Center mapped to DockStyle.Fill.
                            if (widget.Center == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Fill);
                            if (widget.Left == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Left);
                            if (widget.Top == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Top);
                            if (widget.Right == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Right);
                            if (widget.Bottom == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Bottom);
                        }
                    }
                    m_toolDSN.SetForm(rect);
                    break;
                case DockStyle.Top:
                    m_toolOwnerT = owner;
                    if (!rect.IsEmpty)
                    {
                        // Centred horizontally and flush with the top edge; for rect
                        // (100,100,200,100) and an indicator 40 wide, Left is 100 + 160 / 2 = 180.
                        rect = new Rectangle(
                            rect.Left + (rect.Width - m_toolDST.Width) / 2,
                            rect.Top,
                            m_toolDST.Width, m_toolDST.Height);
                    }
                    m_toolDST.SetForm(rect);
                    break;
                case DockStyle.Bottom:
                    m_toolOwnerB = owner;
                    if (!rect.IsEmpty)
                    {
                        // Centred horizontally and flush with the bottom edge, so Top is
                        // rect.Bottom minus the indicator height.
                        rect = new Rectangle(
                            rect.Left + (rect.Width - m_toolDSB.Width) / 2,
                            rect.Bottom - m_toolDSB.Height,
                            m_toolDSB.Width, m_toolDSB.Height);
                    }
                    m_toolDSB.SetForm(rect);
                    break;
                case DockStyle.Left:
                    m_toolOwnerL = owner;
                    if (!rect.IsEmpty)
                    {
                        // Flush with the left edge and centred vertically.
                        rect = new Rectangle(
                            rect.Left,
                            rect.Top + (rect.Height - m_toolDSL.Height) / 2,
                            m_toolDSL.Width, m_toolDSL.Height);
                    }
                    m_toolDSL.SetForm(rect);
                    break;
                case DockStyle.Right:
                    m_toolOwnerR = owner;
                    if (!rect.IsEmpty)
                    {
                        // Flush with the right edge and centred vertically.
                        rect = new Rectangle(
                            rect.Right - m_toolDSR.Width,
                            rect.Top + (rect.Height - m_toolDSR.Height) / 2,
                            m_toolDSR.Width, m_toolDSR.Height);
                    }
                    m_toolDSR.SetForm(rect);
                    break;
            }
        }

        public override DockStyle DropToolHitTest(
            DropZone owner, Point location, DockStyle style)
        {
            switch (style)
            {
                case DockStyle.None:
                    // If another zone has drawn this indicator since, the owner differs and the
                    // method falls through to None.
                    if (owner == m_toolOwnerN)
                        return m_toolDSN.HitTest(location);
                    break;
                case DockStyle.Left:
                    if (owner == m_toolOwnerL)
                        return m_toolDSL.HitTest(location);
                    break;
                case DockStyle.Right:
                    if (owner == m_toolOwnerR)
                        return m_toolDSR.HitTest(location);
                    break;
                case DockStyle.Top:
                    if (owner == m_toolOwnerT)
                        return m_toolDST.HitTest(location);
                    break;
                case DockStyle.Bottom:
                    if (owner == m_toolOwnerB)
                        return m_toolDSB.HitTest(location);
                    break;
            }
            return DockStyle.None;
        }
    }
}
