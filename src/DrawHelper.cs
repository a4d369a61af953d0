/*
 * Draws on the screen during drags, through one shared instance chosen in the static constructor.
 * Redockers and drop zones call it to draw and clear outline rectangles and to show the dock
 * indicators. Subclasses supply the rectangle drawing and may override the indicator methods.
 */
namespace WindowStyles
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using WindowStyles.Win32;
    
    #region class DrawHelper

    public abstract class DrawHelper : MarshalByRefObject
    {
        static DrawHelper m_instance;

        static DrawHelper()
        {
            m_instance = new DrawHelperVS2005();
        }

        public override object InitializeLifetimeService()
        {
            // live forever
            return null;
        }

        public static DrawHelper Instance
        {
            get { return m_instance; }
        }

        public void DrawRect(Rectangle newRect)
        {
            // This is the DC of the whole screen, so the rectangle is drawn in screen coordinates
            // over every window.
            IntPtr hdc = User32.GetDC(IntPtr.Zero);
            Gdi32.Rectangle(hdc, newRect.Left, newRect.Top, newRect.Right, newRect.Bottom);
            User32.ReleaseDC(IntPtr.Zero, hdc);
        }

        public virtual void DrawDragRectangle(Rectangle newRect, Int32 indent)
        {
            // The single-rectangle forms wrap it in a one-element array for the abstract
            // overloads.
            DrawDragRectangles(new Rectangle[]{newRect}, indent);
        }

        public virtual void ClearDrawDragRectangle(Rectangle newRect, Int32 indent)
        {
            ClearDrawDragRectangles(new Rectangle[]{newRect}, indent);
        }

        public abstract void DrawDragRectangles(Rectangle[] newRects, Int32 indent);

        public abstract void ClearDrawDragRectangles(Rectangle[] newRects, Int32 indent);

        /// <summary>
        /// By default no indicator is shown, and every hit test answers DockStyle.None.
        /// </summary>
        public virtual void DrawDropTool(DropZone owner, Rectangle rect, DockStyle style)
        { }

        public virtual DockStyle DropToolHitTest(DropZone owner, Point location, DockStyle style)
        {
            return DockStyle.None;
        }
    }

    #endregion class DrawHelper
}
