/*
 * Dock indicator window: a DragForm sized to its DropImage pane, which draws the indicator and
 * tells which side a point is on. A None style clips the window to the diamond shape, and other
 * styles keep the whole rectangle. Inactive hot spots in the list are greyed each time the style
 * is set or the form is placed.
 */
namespace WindowStyles
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    
    internal class DropTool : DragForm
    {
        DropImage m_pane;
        List<DockStyle> m_inactiveHotSpots;

        public DropTool(DockStyle style)
            : base()
        {
            // Made before Style is set, because the style change greys the listed hot spots.
            m_inactiveHotSpots = new List<DockStyle>();
            Style = style;
            // Replaces DragForm's half opacity, so the indicator is drawn solid.
            Opacity = 255;
            Controls.Add(Pane);
        }

        protected DropImage Pane
        {
            get
            {
                if (m_pane == null)
                    m_pane = new DropImage();
                return m_pane;
            }
        }

        protected override void UpdateRegion()
        {
            Region r = new Region(Rectangle.Empty);
            switch (Style)
            {
                case DockStyle.None:
                    r.Union(DropImage.DiamondGraphicsPath);
                    break;
                default:
                    r.Union(ClientRectangle);
                    break;
            }
            Region = r;
        }

        public DockStyle HitTest(Point pt)
        {
            return Pane.HitTest(pt);
        }

        public DockStyle Style
        {
            get { return Pane.Style; }
            set
            {
                Pane.Style = value;
                OnStyleChanged();
            }
        }

        protected virtual void OnStyleChanged()
        {
            // The window takes the pane's size for the new style.
            Size = Pane.Size;
            Pane.GrayOutInactiveHotSpots(m_inactiveHotSpots);
        }

        public List<DockStyle> InactiveHotSpots
        {
            get { return m_inactiveHotSpots; }
        }

        public override void SetForm(Rectangle rect, Boolean tabbed)
        {
            // Setting the style to itself reapplies it to the pane, and the greying then picks up
            // any changes made to InactiveHotSpots since.
            Pane.Style = Pane.Style;
            Pane.GrayOutInactiveHotSpots(m_inactiveHotSpots);
            base.SetForm(rect, tabbed);
        }
    }
}
