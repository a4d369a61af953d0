namespace WindowStyles
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using WindowStyles.Win32;
    using System.Reflection.Emit;
    
    /// <summary>
    /// Splitter whose ClipControl and SplitterFromControl pair it with the control next to it that
    /// shares its Dock.
    /// </summary>
    public class SplitterEx : Splitter
    {
        public SplitterEx() : base() {}
        public SplitterEx(DockStyle ds)
        {
            Dock = ds;
        }

        public Control ClipControl
        {
            get
            {
                // With no parent there is nothing to pair with. This check also keeps ControlIndex
                // from running without a parent.
                if (Parent != null)
                {
                    // Looks only at higher child indexes, in order. The first control with the
                    // same Dock wins, and null comes back when there is none.
                    for (int n = ControlIndex + 1; n < Parent.Controls.Count; n++)
                    {
                        Control next;
                        if ((next = Parent.Controls[n]).Dock == Dock)
                            return next;
                    }
                }
                return null;
            }
        }

        public Int32 ControlIndex
        {
            // Needs a non-null Parent. Returns -1 instead of throwing if this splitter is not in
            // the parent's collection.
            get { return Parent.Controls.GetChildIndex(this, false); }
        }


        /// <summary>
        /// Reverse of ClipControl: finds the nearest splitter below ctrl in child order that has
        /// ctrl's Dock.
        /// </summary>
        public static Splitter SplitterFromControl(
            Control.ControlCollection CtrlCol, Control ctrl)
        {
            int i;
            // A ctrl outside CtrlCol gives -1 and so null. The loop starts one below ctrl, so ctrl
            // itself is never examined.
            if ((i = CtrlCol.GetChildIndex(ctrl, false)) != -1)
            {
                for (--i; i >= 0; --i)
                {
                    Splitter splitter;
                    if ((splitter = (CtrlCol[i] as Splitter)) != null
                        && splitter.Dock == ctrl.Dock)
                        return splitter;
                }
            }
            return null;
        }
    }


    #region class DrawHelper

    public abstract class DrawHelper : MarshalByRefObject
    {
        static DrawHelper m_Instance;

        /// <summary>
        /// Every caller of Instance shares this one VS2005-style helper.
        /// </summary>
        static DrawHelper()
        {
            m_Instance = new DrawHelperVS2005();
        }

        public override object InitializeLifetimeService()
        {
            // live forever
            return null;
        }

        public static DrawHelper Instance
        {
            get { return m_Instance; }
        }

        public void DrawRect(Rectangle newRect)
        {
            // A null window handle gives a DC for the whole screen. It must be released against
            // the same null handle.
            IntPtr hdc = User32.GetDC(IntPtr.Zero);
            // The GDI call takes right and bottom edges, not width and height.
            Gdi32.Rectangle(hdc, newRect.Left, newRect.Top, newRect.Right, newRect.Bottom);
            User32.ReleaseDC(IntPtr.Zero, hdc);
        }

        public virtual void DrawDragRectangle(Rectangle newRect, Int32 indent)
        {
            DrawDragRectangles(new Rectangle[]{newRect}, indent);
        }

        public virtual void ClearDrawDragRectangle(Rectangle newRect, Int32 indent)
        {
            ClearDrawDragRectangles(new Rectangle[]{newRect}, indent);
        }

        public abstract void DrawDragRectangles(Rectangle[] newRects, Int32 indent);

        public abstract void ClearDrawDragRectangles(Rectangle[] newRects, Int32 indent);

        /// <summary>
        /// By default there are no drop tools to show, and hit testing always reports None.
        /// </summary>
        public virtual void DrawDropTool(DropZone owner, Rectangle rect, DockStyle style)
        { }

        public virtual DockStyle DropToolHitTest(DropZone owner, Point location, DockStyle style)
        {
            return DockStyle.None;
        }
    }

    public class DrawHelperVS2005 : DrawHelper
    {
        /// <summary>
        /// One outline form shared by all drags, plus one indicator per side and one central
        /// indicator under DockStyle.None.
        /// </summary>
        DragForm m_form;
        
        DropTool m_toolDSN;
        DropTool m_toolDSL;
        DropTool m_toolDSR;
        DropTool m_toolDST;
        DropTool m_toolDSB;

        /// <summary>
        /// The zone that last positioned each indicator. Hit tests are answered only for that zone.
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
            // The outline is hidden only when the first rectangle is Empty. Any other call, or an
            // empty array, leaves it as it is.
            if (newRects.Length > 0 && newRects[0] == Rectangle.Empty)
            {
                m_form.SetForm(Rectangle.Empty, false);
            }
        }

        public override void DrawDragRectangles(Rectangle[] newRects, Int32 indent)
        {
            if (newRects.Length > 0)
            {
                // With two or more rectangles, only the first two count, shown as one tabbed
                // outline. For example, (0,0,100,50) and (0,40,30,20) give (0,0,100,60).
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
            switch (style)
            {
                case DockStyle.None:
                    // The owner is recorded even for an empty rect, so later hit tests go to
                    // whoever called last.
                    m_toolOwnerN = owner;
                    // An empty rect goes to SetForm unchanged, without being resized to the tool.
                    if (!rect.IsEmpty)
                    {
                        // rect is centerHotSpot of owner
                        rect = new Rectangle(
                            rect.Left + (rect.Width - m_toolDSN.Width) / 2,
                            rect.Top + (rect.Height - m_toolDSN.Height) / 2,
                            m_toolDSN.Width, m_toolDSN.Height);
                        // Hot spots are rebuilt only for WidgetDropZone owners, greying each side
                        // whose target is null. Other owners keep the list left by the previous
                        // call.
                        if (m_toolOwnerN is WidgetDropZone)
                        {
                            WidgetDropZone owner2 = (WidgetDropZone)m_toolOwnerN;
                            m_toolDSN.InactiveHotSpots.Clear();
                            if (owner2.Center == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Fill);
                            if (owner2.Left == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Left);
                            if (owner2.Top == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Top);
                            if (owner2.Right == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Right);
                            if (owner2.Bottom == null)
                                m_toolDSN.InactiveHotSpots.Add(DockStyle.Bottom);
                        }
                    }
                    m_toolDSN.SetForm(rect);
                    break;
                // Each side indicator sits flush against its own edge and is centred along it. For
                // example, the top tool, 40 wide, over a rect at x=100 and 200 wide lands at
                // x=180.
                case DockStyle.Top:
                    m_toolOwnerT = owner;
                    if (!rect.IsEmpty)
                    {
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
                    // A zone gets a result only from an indicator it positioned itself. Otherwise,
                    // and for styles such as Fill, the answer is None.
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
    
    internal class DropTool : DragForm
    {
        DropImage m_pane;
        List<DockStyle> m_inactiveHotSpots;

        public DropTool(DockStyle style)
            : base()
        {
            // The list must exist before Style is set, because the setter passes it to
            // GrayOutInactiveHotSpots through OnStyleChanged.
            m_inactiveHotSpots = new List<DockStyle>();
            Style = style;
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
            // Starts empty and adds the visible shape. The central tool is clipped to the diamond,
            // and side tools keep their whole client area.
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
            // The form is resized to the pane after every style change.
            Size = Pane.Size;
            Pane.GrayOutInactiveHotSpots(m_inactiveHotSpots);
        }

        public List<DockStyle> InactiveHotSpots
        {
            get { return m_inactiveHotSpots; }
        }

        public override void SetForm(Rectangle rect, Boolean tabbed)
        {
            // The current style is assigned again so the pane runs its style setter again. The
            // greying that follows then uses the list DrawDropTool has just filled.
            Pane.Style = Pane.Style;
            Pane.GrayOutInactiveHotSpots(m_inactiveHotSpots);
            base.SetForm(rect, tabbed);
        }
    }

    #endregion class DrawHelper
}
